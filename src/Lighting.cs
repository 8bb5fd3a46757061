/*
 * Lightning strike that follows the player horizontally while charging, then shows the bolt and
 * enables its trigger collider, and after lightingTime invokes the callback and destroys itself.
 * All timing runs from the start time passed in, not from entry into each state, so with the
 * default 2 and 3 seconds the bolt is live from 2 to 3 seconds after the start. Damage lands at
 * most once per instance, on the first player contact. With no current player, the object destroys
 * itself at once.
 */
using UnityEngine;
public class Lighting : MonoBehaviour
{
    enum ActionState
    {
        None,
        Charging,
        Lighting,
        Destroy
    }

    [SerializeField] private ActionState currentActionState;
    [SerializeField] private GameObject charging;
    [SerializeField] private GameObject lighting;
    [SerializeField] private BoxCollider curCollider;
    [SerializeField] private float chargeTime = 2f;
    [SerializeField] private float lightingTime = 3f;
    private int damage;
    private float startTime;
    [SerializeField] private float posY;
    private System.Action onFinished;
    private bool damageIsDone;

    /// <summary>
    /// Fields are set directly on the new instance's component, and the state starts at Charging so
    /// the next Update begins tracking.
    /// </summary>
    public static GameObject ShowLighting(int _damage,float _startTime,System.Action _onFinished,float _posY)
    {
        GameObject lighting = NGUITools.AddChild(LevelManager.effectroot,
            Resources.Load<GameObject>("New/SceneObject/Lighting"));
        lighting.name = "Lighting";
        Lighting curLighting= lighting.GetComponent<Lighting>();
        curLighting.damage = _damage;
        curLighting.startTime = _startTime;
        curLighting.onFinished = _onFinished;
        curLighting.posY = _posY;
        curLighting.currentActionState = ActionState.Charging;
        return lighting;
    }

    private void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            switch (currentActionState)
            {
                case ActionState.None:
                    break;
                case ActionState.Charging:
                    // Local position is set from the player's world x and z, with height held at
                    // 3.3 above posY.
                    transform.localPosition = new Vector3(PlayerController.curPlayer.transform.position.x,posY+3.3f,PlayerController.curPlayer.transform.position.z);
                    if (!charging.activeSelf)
                    {
                        charging.SetActive(true);
                    }
                    if (Time.time - startTime >= chargeTime)
                    {
                        currentActionState = ActionState.Lighting;
                    }
                    break;
                case ActionState.Lighting:
                    if (!lighting.activeSelf)
                    {
                        lighting.SetActive(true);
                        // The collider is enabled only together with the bolt, on the first
                        // Lighting frame.
                        curCollider.enabled = true;
                    }
                    if (Time.time - startTime >= lightingTime)
                    {
                        // The callback runs before the state switch, and the object is destroyed
                        // on the following frame in the Destroy state.
                        onFinished.Invoke();
                        currentActionState = ActionState.Destroy;
                    }
                    break;
                case ActionState.Destroy:
                    Destroy(gameObject);
                    break;
            }
        }
        else
        {
            currentActionState = ActionState.Destroy;
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player")&&!damageIsDone)
        {
            // Disabling the collider and setting the flag together limit the strike to one hit.
            curCollider.enabled = false;
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }
}
