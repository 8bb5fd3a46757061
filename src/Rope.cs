/*
 * Drops a rope for an EnemyGroundAI. Build stores the enemy, tilts the rope according to its type
 * and replays the scale tween from the start. Update keeps the texture tiling in step with the
 * rope's stretch. RopeDownFinishCallBack tells the enemy to enter its spawn state.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    public enum RopeDownType
    {
        Nothing,
        RopeDownType1,
        RopeDownType2,
        RopeDownType3,
        RopeDownType4, //新增敌人位置30
        RopeDownType5, //新增敌人位置
        RopeDownType6,
    }

    [SerializeField] private TweenScale tweenScale;

    private EnemyGroundAI enemy;
    public MeshRenderer rope;

    private Material ropeMaterial;

    private void Start()
    {
        // Reading .material gives this renderer its own material instance, so changing the tiling
        // does not affect other ropes.
        ropeMaterial = rope.GetComponent<MeshRenderer>().material;
    }

    public void Build(RopeDownType _ropeDownType, EnemyGroundAI _enemy)
    {
        enemy = _enemy;
        // Types 2 to 5 tilt the rope about Z by 45, -45, 30 and -30 degrees, type 6 tilts it 30
        // degrees about X, and Nothing keeps the current rotation.
        switch (_ropeDownType)
        {
            case RopeDownType.RopeDownType1:
                transform.localEulerAngles = Vector3.zero;
                break;
            case RopeDownType.RopeDownType2:
                transform.localEulerAngles = Vector3.forward * 45;
                break;
            case RopeDownType.RopeDownType3:
                transform.localEulerAngles = Vector3.forward * -45;
                break;
            case RopeDownType.RopeDownType4:
                transform.localEulerAngles = Vector3.forward * 30;
                break;
            case RopeDownType.RopeDownType5:
                transform.localEulerAngles = Vector3.forward * -30;
                break;
            case RopeDownType.RopeDownType6:
                transform.localEulerAngles = Vector3.right * 30;
                break;
        }

        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }


    private void Update()
    {
        // Tiling follows the rope's length; for example, a localScale.y of 3 gives 6 repeats, so
        // the texture is not stretched.
        ropeMaterial.mainTextureScale = new Vector2(1, rope.transform.localScale.y * 2);
    }

    public void RopeDownFinishCallBack()
    {
        enemy.SetSpawnState();
    }

    private void OnDisable()
    {
        // Resets the first child to zero height so the rope starts collapsed when it is reused.
        transform.GetChild(0).localScale = new Vector3(8, 0, 8);
    }
}
