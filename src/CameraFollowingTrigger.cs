/*
 * When the player touches this collider, the shared camera height is set to a very large value.
 */
using UnityEngine;

public class CameraFollowingTrigger : MonoBehaviour
{
    //碰到这个触发器，摄像机就不跟随主角 根据设定的角度拍摄
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            CameraFollow.Instance.curCameraHeight = 100000000;
        }
    }
}
