/*
 * Returns its object to a spawn pool a fixed time after it is enabled or after StartAutoRelease
 * restarts the timer. Update checks the timer each frame, and AutoRelease sends the object back to
 * the player's pool if that pool spawned it, or to the level's enemy pool otherwise.
 */
using UnityEngine;

public class AutoRelaseSelf : MonoBehaviour
{
    public float lifeTime = 2f;
    private float startTime;
    private bool autoRelase;

    private void OnEnable()
    {
        startTime = Time.time;
        autoRelase = true;
    }

    private void OnDisable()
    {
        startTime = 0;
        autoRelase = false;
    }

    public void StartAutoRelease()
    {
        startTime = Time.time;
        autoRelase = true;
    }

    private void AutoRelease()
    {
        startTime = 0;
        autoRelase = false;
        if (PlayerController.playerSpawnPool.IsSpawned(transform))
        {
            PlayerController.playerSpawnPool.Despawn(transform);
        }
        else
        {
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }

    private void Update()
    {
        // With lifeTime 2 and a start at 10.0, the object is released on the first frame where
        // Time.time is 12.0 or later.
        if ((Time.time - startTime >= lifeTime) && (autoRelase == true))
        {
            AutoRelease();
        }
    }
}
