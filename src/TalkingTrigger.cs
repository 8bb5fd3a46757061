/*
 * Removes itself unless the map has talkings whose first entry has not been shown yet. When the
 * player enters, it opens the talking panel, and the panel's close callback unblocks input and
 * destroys the trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkingTrigger : SceneObjectScriptableBase
{
    [SerializeField]
    private BoxCollider trigger;
    private List<StTalking> stTalking;


    public override void Build(params string[] properties)
    {
        stTalking = LocalDataService.GetStTalkingsByMapIds(int.Parse(properties[0]), int.Parse(properties[1]));
        if (stTalking != null && stTalking.Count > 0)
        {
            // Only the first talking's record is checked; a missing record counts as not shown.
            if (LocalDataService.GetDyTalkingByStId(stTalking[0].id) == null || !LocalDataService.GetDyTalkingByStId(stTalking[0].id).shown)
            {
                return;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            StartTalking();
            // Turning off the collider stops a second entry from reopening the panel before this
            // object is destroyed.
            trigger.enabled = false;
        }
    }

    private void StartTalking()
    {
        TalkingUIManager.OpenTalkingPanel(stTalking, () =>
        {
            PlayerController.curPlayer.inputBlock = false;
            Destroy(gameObject);
        });
    }
}
