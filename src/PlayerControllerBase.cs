/*
 * Holds per-player state read by other player scripts: death flag, role state, facing direction,
 * explosion effect names, and weapon and projectile launch transforms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerControllerBase : MonoBehaviour
{
    public bool isDead;
    public RoleState roleState;
    public PlayerDirection curDirection;
    /// <summary>
    /// Static, so this flag is shared by every player instance.
    /// </summary>
    public static bool isShowByUI = true;
    public string normalBulletExplosionName;
    public string specialBulletExplosionName;
    public string skillBulletExplosionName;

    public Transform weapons; //武器父节点
    public Transform normalShootPos; //普通攻击发射子弹位置
    public Transform normalGrenadePos; //原地抛雷位置
    public Transform jumpingGrenadePos; //横跳抛雷位置
}
