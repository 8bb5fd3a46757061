/*
 * Slides the background along local X as the player crosses the level. Build caches the level
 * width and the left bound, and Update sets x = 7 - 10 * offset / width. That puts x at 7 at the
 * left bound and -3 at the right; halfway across a 100-wide level gives 2.
 */
using UnityEngine;

public class SceneBg : MonoBehaviour
{
    private float sceneDistance;
    private float curOffset;
    private float leftAirWallPosX;

    public void Build()
    {
        sceneDistance = Mathf.Abs(
            LevelManager.Instance.sceneManager.leftBound.position.x - LevelManager.Instance.sceneManager.rightBound
                .position.x);
        leftAirWallPosX = LevelManager.Instance.sceneManager.leftBound.position.x;
    }

    private void Update()
    {
        // Unity's object truth test skips any frame where either object is missing or destroyed.
        if (LevelManager.Instance && PlayerController.curPlayer)
        {
            curOffset = Mathf.Abs(PlayerController.curPlayer.transform.position.x - leftAirWallPosX);
            transform.localPosition = new Vector3(7 - (10 * curOffset) / sceneDistance, 1, 50);
        }
    }
}
