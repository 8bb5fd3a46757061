/*
 * On enable, puts the object at the boss, picks a target point within 5 units of the player's x at
 * the boss's height, and spawns an air warning above that x. Each frame it eases toward the
 * target. FireCallBack, when something calls it, shakes the camera and spawns an explosion that
 * deals the boss's attack damage just above explosionPos.
 */
using UnityEngine;

public class Boss4Skill3 : MonoBehaviour
{
    [SerializeField]
    private Transform bullet;
    [SerializeField]
    private Transform explosionPos;

    private Vector3 targetPos;

    private void OnEnable()
    {
        if (LevelManager.Instance && LevelManager.Instance.boss)
        {
            transform.position = LevelManager.Instance.boss.transform.position;
            // The target x is random around the player, so a player at x=10 gets a target anywhere
            // from x=5 to x=15. The y is the boss's y and z is 0.
            targetPos = new Vector3(PlayerController.curPlayer.transform.position.x + Random.Range(-5f, 5f), LevelManager.Instance.boss.transform.position.y, 0);
            LevelManager.Instance.enemySpawnPool.Spawn("BossSkillAirWarning").position = new Vector3(targetPos.x, transform.position.y, transform.position.z);
        }
    }

    private void Update()
    {
        // Lerp with deltaTime*3 closes a fixed share of the remaining gap each frame, about 5% at
        // 60 fps, so the object slows as it nears the target and never quite reaches it.
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 3);
    }

    public void FireCallBack()
    {
        LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
        Transform effect = LevelManager.Instance.enemySpawnPool.Spawn("Effect_Explosion");
        effect.GetComponent<ExplosionEffect>().Build(LevelManager.Instance.boss.Data.AttackDamage, 0.3f, false, 0f, false);
        effect.transform.position = explosionPos.position + Vector3.up * 0.25f;
    }

    private void OnDisable()
    {
        // Puts the bullet child back at its starting local offset, so the next enable begins from
        // the same place.
        bullet.transform.localPosition = new Vector3(0, 25.05f, 1.067f);
    }
}
