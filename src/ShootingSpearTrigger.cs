/*
 * On the first collision with the player it plays its own position tween and launches a spear
 * across the player. When the tween ends it turns off its collider and destroys itself half a
 * second later, and triggerIsDone stops any repeat.
 */
using UnityEngine;

public class ShootingSpearTrigger : MonoBehaviour
{
    [SerializeField]
    private TweenPosition tp;
    [SerializeField]
    private BoxCollider curCollider;

    private bool triggerIsDone = false;

    protected virtual void OnCollisionEnter(Collision collider)
    {
        if (collider.gameObject.tag.Equals("Player"))
        {
            if (!triggerIsDone)
            {
                tp.SetOnFinished(() =>
                {
                    curCollider.enabled = false;
                    Destroy(gameObject, 0.5f);
                });
                tp.PlayForward();
                triggerIsDone = true;
                Fire();
            }
        }
    }

    private void Fire()
    {
        GameObject shootingSpear = Instantiate(Resources.Load<GameObject>("New/SceneObject/ShootingSpear"));
        // The spear starts 10 units right of the player and 1 unit up and flies 20 units left,
        // e.g. player at x 5 gives x 15 to x -5.
        shootingSpear.transform.position = new Vector3(PlayerController.curPlayer.transform.position.x+10.0f, PlayerController.curPlayer.transform.position.y+1.0f, 0);
        TweenPosition tempTp= shootingSpear.GetComponent<TweenPosition>();
        tempTp.from= shootingSpear.transform.position;
        tempTp.to = shootingSpear.transform.position+Vector3.right*-20.0f;
        tempTp.PlayForward();
        tempTp.SetOnFinished(()=> { Destroy(shootingSpear); });
    }
}
