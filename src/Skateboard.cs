/*
 * Keeps the board under the player along x in FixedUpdate. On maps 17 and 23 it tilts the board 5
 * degrees one way, on all others 5 degrees the other way.
 */
using UnityEngine;

public class Skateboard : MonoBehaviour
{
    [SerializeField]
    private Transform board;
    void Start()
    {
        board.localEulerAngles = LevelManager.Instance.stMap.id == 17 || LevelManager.Instance.stMap.id == 23 ? new Vector3(5, 90, 0) : new Vector3(-5, 90, 0);

    }

    void FixedUpdate()
    {
        if (PlayerController.curPlayer!=null)
        {
            transform.position = new Vector3(PlayerController.curPlayer.transform.position.x, transform.position.y, transform.position.z); 
        }
    }
}
