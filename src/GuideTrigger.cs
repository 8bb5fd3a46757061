/*
 * A tutorial step trigger. Build drops it if the saved guide step already reaches its index. While
 * the player stands in it after the game begins, it closes any open guide, advances and saves the
 * step, then either plays a guide camera move to a sibling CameraPos or opens the guide panel. It
 * then adds a GuideSign under any sibling GuideSign and destroys itself.
 */
using UnityEngine;

public class GuideTrigger : SceneObjectScriptableBase
{
    [SerializeField]
    private BoxCollider trigger;
    [SerializeField]
    private int index;

    private Transform cameraFollowPos;
    private Transform guideSign;

    public GameObject arrow;

    #region Override
    public override void Build(params string[] properties)
    {
        index = int.Parse(properties[0]);
        // 已经触发的关卡直接删除
        if (UIManager.playerInfo.gameguidestep >= index)
        {
            trigger.enabled = false;
            Destroy(gameObject);
        }
        cameraFollowPos = transform.parent.Find("CameraPos");
        guideSign = transform.parent.Find("GuideSign");
        // The arrow is hidden only for step 1.
        arrow.SetActive(index != 1);
    }
    #endregion

    #region MonoBehaviour
    private void OnTriggerStay(Collider collider)
    {
        if (collider.tag.Equals("Player") && LevelManager.gameIsBegin)
        {
            if (GameGuideManager.instance)
            {
                GameGuideManager.instance.Close();
            }
            // The saved step is increased by one rather than set to index.
            UIManager.playerInfo.gameguidestep++;

            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

            if (cameraFollowPos)
            {
                GameGuideManager.isGuiding = true;
                LevelManager.Instance.guideObjectPos = cameraFollowPos;
                PlayerController.curPlayer.CameraFollowAnimByGuide(index);
            }
            else
            {
                GameGuideManager.OpenGuidePanel(index);
            }

            if (guideSign)
            {
                NGUITools.AddChild(guideSign.gameObject,
                    Resources.Load<GameObject>("New/SceneObject/GuideSign"));
            }

            // Disabling the collider stops further OnTriggerStay calls before the deferred
            // Destroy, so the step advances only once.
            trigger.enabled = false;
            Destroy(gameObject);
        }
    }
    #endregion
}
