/*
 * Groups several BulletBase children that are fired together and starts them all with the same
 * angle and explosion name.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletCtrl : MonoBehaviour
{
    [SerializeField]
    private List<BulletBase> bullets = new List<BulletBase>();

    public void Build(float angle, string explosionName)
    {
        foreach (BulletBase b in bullets)
        {
            b.transform.localPosition = Vector3.zero;
        }
        StartCoroutine(BuildDelay(angle, explosionName));
    }

    /// <summary>
    /// Waits until the end of the frame, hands itself and the pool's transform to
    /// MyTools.AddChild_ClearRot, and zeroes z through the Vector2 conversion. It then spawns
    /// Effect_PlayerFire and only after that initializes the bullets.
    /// </summary>
    System.Collections.IEnumerator BuildDelay(float angle, string explosionName)
    {
        yield return new WaitForEndOfFrame();
        MyTools.AddChild_ClearRot(transform, PlayerController.playerSpawnPool.transform, true);
        transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
        PlayerController.playerSpawnPool.Spawn("Effect_PlayerFire", transform.position, Quaternion.identity);
        foreach (BulletBase b in bullets)
        {
            b.Initialize(angle, explosionName);
        }
    }

    /// <summary>
    /// This charged path initializes the bullets at once, with no frame wait, reparenting or fire
    /// effect.
    /// </summary>
    public void Build(float angle, string explosionName, float time)
    {
        foreach (BulletBase b in bullets)
        {
            b.transform.localPosition = Vector3.zero;
            b.Initialize(angle, explosionName, time);
        }
    }
}
