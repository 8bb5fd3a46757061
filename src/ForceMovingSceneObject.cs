/*
 * Moves forced-scroll scene objects each frame by their set type. Air walls and triggers keep
 * their x and z but follow the player's y plus 5, while turret groups drift left and down at a
 * fixed rate. Nothing leaves them unmoved.
 */
using UnityEngine;

public class ForceMovingSceneObject : MonoBehaviour
{
    [SerializeField]
    private SceneObjectType sceneObjectType;

    private void Update()
    {
        switch(sceneObjectType)
        {
            case SceneObjectType.AirWall:
            case SceneObjectType.Trigger:
                transform.position = new Vector3(transform.position.x, PlayerController.curPlayer.transform.position.y + 5f, transform.position.z);
                break;
            case SceneObjectType.TurretGroup:
                // Translate works in local space, so an unrotated group moves 1 unit per second
                // left and 0.35 down.
                transform.Translate(new Vector3(-1,-0.35f,0) * Time.deltaTime);
                break;
        }
    }

    private enum SceneObjectType
    {
        Nothing,
        AirWall,
        Trigger,
        TurretGroup
    }
}
