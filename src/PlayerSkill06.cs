/*
 * A pooled skill-6 turret effect that follows a given root transform. It rises from one unit to
 * above three, then fires a straight bullet at a target every 0.2 seconds. The target is the
 * boss's first attackable position, or else the first eligible enemy within 7.5 units. OnSpawn
 * calls OnHide at once, so the effect lives a fixed 10 seconds, stops emitting, and returns to the
 * pool half a second later.
 */
using System.Collections;
using UnityEngine;

public class PlayerSkill06 : FxBase
{
    private Transform root;
    private Transform skillRoot;
    private ParticleSystem[] skillPs;
    private ParticleSystem.EmissionModule[] emissionModules;
    private float damageCDTime;

    public override void OnSpawn(params object[] param)
    {
        // param[0] must be a Transform. PlayerFx passes its own parent, so the effect follows the
        // player.
        root = (Transform) param[0];
        if (firstSpawned)
        {
            firstSpawned = false;
            skillRoot = transform.GetChild(0);
            skillPs = GetComponentsInChildren<ParticleSystem>();
            emissionModules = new ParticleSystem.EmissionModule[skillPs.Length];
            for (var i = 0; i < skillPs.Length; i++)
            {
                emissionModules[i] = skillPs[i].emission;
            }
        }
        // Starts one unit up. At 2 units per second it passes y = 3 in about one second.
        skillRoot.localPosition = Vector3.up;
        for (var i = 0; i < emissionModules.Length; i++)
        {
            emissionModules[i].enabled = true;
        }
        // Checked only after the rise ends, so the first shot comes 0.2 seconds after the turret
        // is up.
        damageCDTime = 0.2f;//避免刚出生的时候就生成子弹需要延迟一下时间
        // Starts the 10-second lifetime timer immediately.
        OnHide();
    }
    
    protected override void OnUpdate()
    {
        if (skillRoot.localPosition.y <= 3f)
            skillRoot.Translate(Vector3.up * Time.deltaTime * 2f);
        else
        {
            damageCDTime -= Time.deltaTime;
            if (damageCDTime <= 0f)
            {
                damageCDTime = 0.2f;
                FindTarget();
            }
        }

        // Copies the root's position every frame. If root is gone, the effect stays where it is.
        if(root) transform.position = root.position;//更新位置
        
    }

    public void FindTarget()
    {
        if (LevelManager.Instance.boss != null)
        {
            var boss = LevelManager.Instance.boss.GetComponent<BossAIBase>();
            if (boss.canBeAttackedPositions[0] != null)
            {
                if (boss)
                {
                    // A dead or showing-up boss means no shot this cycle, with no fallback to
                    // enemies.
                    if (boss.bossAIData.isDead || boss.isShowUp) return;
                }
                PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_06_bullet",skillRoot.position,Quaternion.identity).GetComponent<PlayerSkill06Bullet>().Build(boss.canBeAttackedPositions[0].transform);
                return;
            }
        }
        for (var i = 0; i < LevelManager.Instance.enemies.Count; i++)
        {
            var enemy = LevelManager.Instance.enemies[i];
            if (enemy.isDead || !enemy.gameObject.activeSelf || enemy.isIngoreTarget || enemy.distanceX > 8f || enemy.distanceY > 4f) continue;
            if(enemy == null) continue;
            // Beyond the 8 by 4 axis limits, an enemy must also be within 7.5 units of the turret
            // in 3D.
            if(Vector3.Distance(transform.position,enemy.transform.position) > 7.5f) continue;
            PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_06_bullet",skillRoot.position,Quaternion.identity).GetComponent<PlayerSkill06Bullet>().Build(enemy.center.transform);
            return;
        }
    }

    public override void OnHide()
    {
        StartCoroutine(HideDelay());
    }

    IEnumerator HideDelay()
    {
        yield return new WaitForSeconds(10f);
        for (var i = 0; i < emissionModules.Length; i++)
        {
            emissionModules[i].enabled = false;
        }
        yield return new WaitForSeconds(0.5f);
        PlayerController.playerSpawnPool.Despawn(transform);
    }
}
