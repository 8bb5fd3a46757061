/*
 * Keeps a wall collider trailing the player by xOffset on x and matching the player's y, except in
 * vertical game types. The wall only moves forward: it jumps to the player's x minus xOffset once
 * the player is at least xOffset ahead, and otherwise keeps its x. EnableFollowing and
 * DisableFollowing switch the collider and the follow flag together, and RePosition snaps the wall
 * directly behind the player.
 */
using UnityEngine;

public class FollowingWall : MonoBehaviour
{
    #region Fields
    public BoxCollider curCollider;

    [SerializeField]
    private bool followEnable;
    [SerializeField]
    private bool needFollow;
    [SerializeField]
    private float xOffset;

    // temp
    private float x;
    #endregion

    #region Methods
    private void Start()
    {
        curCollider = GetComponent<BoxCollider>();
    }

    private void Update()
    {
        if (LevelManager.Instance.GameType != Game_Type_Enum.Vertical && LevelManager.Instance.GameType != Game_Type_Enum.VerticalBoss)
        {
            // Both flags are needed: followEnable is the serialized setting, and needFollow is
            // switched at runtime.
            if (needFollow && followEnable)
            {
                // Example: with xOffset 5 and the wall at x 10, a player at 13 leaves the wall at
                // 10, while a player at 17 moves it to 12.
                x = PlayerController.curPlayer.transform.position.x >= transform.position.x && Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x) >= xOffset ?
                    PlayerController.curPlayer.transform.position.x - xOffset : transform.position.x;
                transform.position = new Vector3(x, PlayerController.curPlayer.transform.position.y, transform.position.z);
            }
        }
            
    }

    public void EnableFollowing()
    {
        curCollider.enabled = true;
        needFollow = true;
    }

    public void DisableFollowing()
    {
        curCollider.enabled = false;
        needFollow = false;
    }

    public void RePosition()
    {
        if (followEnable)
        {
            // ForceMoving is excluded here but not in Update, so in that mode the wall still
            // trails the player but is never snapped.
            if (LevelManager.Instance.GameType != Game_Type_Enum.ForceMoving)
            {
                if (LevelManager.Instance.GameType != Game_Type_Enum.Vertical && LevelManager.Instance.GameType != Game_Type_Enum.VerticalBoss)
                {
                    transform.position = new Vector3(PlayerController.curPlayer.transform.position.x - xOffset, PlayerController.curPlayer.transform.position.y, transform.position.z);
                }  
            }
        }
    }
    #endregion
}
