/*
 * Pooled effect that removes itself: Build turns particle emission on and starts a 0.75 second
 * countdown in FixedUpdate. Restore resets an unreleased countdown to 0.5 seconds, so repeated
 * calls keep it alive. When the countdown runs out, Release waits 0.5 seconds, stops emission,
 * waits another 0.5 seconds, then reparents to the player pool and despawns. ReleaseImmediate
 * skips the waits and cancels a running release.
 */
using System.Collections;
using UnityEngine;

public class Bullet4Explosion : MonoBehaviour
{
    /// <summary>
    /// Seconds left before Release runs; Build sets it to 0.75, and Restore sets it to 0.5 while
    /// not released.
    /// </summary>
    private float releaseTime = 0.75f;
    //是否已释放
    public bool isRelease;
    private ParticleSystem.EmissionModule[] emissionModule;
    private Coroutine releaseCoroutine;
    /// <summary>
    /// 初始化并开启粒子发射
    /// </summary>
    public void Build()
    {
        if (emissionModule == null)
        {
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
            emissionModule = new ParticleSystem.EmissionModule[particles.Length];
            for (int i = 0; i < particles.Length; i++)
            {
                emissionModule[i] = particles[i].emission;
            }
        }
        releaseTime = 0.75f;
        isRelease = false;
        for (int i = 0; i < emissionModule.Length; i++)
        {
            emissionModule[i].enabled = true;
        }
    }
    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
        releaseTime -= Time.deltaTime;
        if (releaseTime <= 0 && !isRelease)
        {
            Release();
        }
    }
    /// <summary>
    /// Has no effect once released, so a fade already under way is not cancelled.
    /// </summary>
    public void Restore()
    {
        if (!isRelease)
        {
            releaseTime = 0.5f;
        }
    }
    public void Release()
    {
        isRelease = true;
        releaseCoroutine = StartCoroutine(ReleaseDelay());
    }
    public IEnumerator ReleaseDelay()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < emissionModule.Length; i++)
        {
            emissionModule[i].enabled = false;
        }
        yield return new WaitForSeconds(0.5f);
        // Moves back under the pool with scale reset before despawning, so a later spawn does not
        // inherit a parent's transform.
        transform.SetParent(PlayerController.playerSpawnPool.transform, false);
        transform.localScale = Vector3.one;
        PlayerController.playerSpawnPool.Despawn(transform);
    }
    public void ReleaseImmediate()
    {
        // An inactive object is left alone.
        if (gameObject.activeSelf)
        {
            if (releaseCoroutine != null)
            {
                StopCoroutine(releaseCoroutine);
                releaseCoroutine = null;
            }
            transform.SetParent(PlayerController.playerSpawnPool.transform, false);
            transform.localScale = Vector3.one;
            PlayerController.playerSpawnPool.Despawn(transform);
        }

    }
}
