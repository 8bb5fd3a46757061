/*
 * One-shot player trigger that, depending on the type set by Build, does one of two things. It
 * either spawns a left-bound object under the parent's LeftBoundPos child and makes it the scene
 * manager's left bound, or removes that object and restores both bounds to the air walls. The
 * spawned bound is kept in a static field shared by all instances, so a Destroy-type trigger acts
 * on whatever a Create-type trigger stored last.
 */
using UnityEngine;
public class LeftBoundTrigger : SceneObjectScriptableBase
{
    enum LeftBoundTriggerType
    {
        Nothing,
        Create,
        Destroy
    }

    [SerializeField]
    private LeftBoundTriggerType leftBoundTriggerType;
    [SerializeField]
    private BoxCollider trigger;
    private static GameObject leftBound;
    private Transform leftBoundPos;

    public override void Build(params string[] properties)
    {
        // Only the exact string "Create" picks Create; any other first property picks Destroy, and
        // an empty array throws on properties[0].
        leftBoundTriggerType = properties[0].Equals("Create") ? LeftBoundTriggerType.Create : LeftBoundTriggerType.Destroy;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            switch (leftBoundTriggerType)
            {
                case LeftBoundTriggerType.Create:
                    CreateLeftBound();
                    break;
                case LeftBoundTriggerType.Destroy:
                    DestroyLeftBound();
                    break;
            }
            // Disabling the collider makes each trigger act on the first player contact only.
            trigger.enabled = false;
        }
    }


    private void CreateLeftBound()
    {
        leftBoundPos = transform.parent.Find("LeftBoundPos");
        leftBound = NGUITools.AddChild(leftBoundPos.gameObject, Resources.Load<GameObject>("New/SceneObject/LeftBound"));
        LevelManager.Instance.sceneManager.leftBound = leftBound.transform;
        // Following stays off while the spawned bound is in use; DestroyLeftBound turns it back
        // on.
        LevelManager.Instance.sceneManager.leftAirWall.DisableFollowing();
    }

    private void DestroyLeftBound()
    {
        // Destroys the bound made by the last Create-type trigger.
        Destroy(leftBound);
        LevelManager.Instance.sceneManager.leftBound = LevelManager.Instance.sceneManager.leftAirWall.transform;
        LevelManager.Instance.sceneManager.rightBound = LevelManager.Instance.sceneManager.rightAirWall.transform;
        LevelManager.Instance.sceneManager.leftAirWall.EnableFollowing();
    }
}
