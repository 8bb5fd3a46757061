/*
 * A bullet that stretches a chain toward the side it faces. Initialze turns it left or right, then
 * plays a position tween 5 units along world X and a scale tween. Update keeps the chain texture's
 * horizontal tiling equal to the chain's current X scale, so the texture repeats as the chain
 * grows instead of stretching. On touching the player it deals damage once and spawns an explosion
 * near the player's center.
 */
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public class Enemy11Bullet: EnemyBullet
{
    public MeshRenderer chain;

    private Material chainMaterial;

    public TweenPosition tp;

    public TweenScale ts;

    void Start()
    {
        // Reading .material gives this renderer its own material instance, so the tiling set in
        // Update changes only this chain.
        chainMaterial = chain.GetComponent<MeshRenderer>().material;
    }

    public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
    {
        m_Direction = direction;
        m_Damage = damage;
        explosion = _explosion;

        // Facing left turns the bullet 180 degrees about Y. Any other direction uses no rotation.
        transform.eulerAngles = m_Direction == Enemy_Direction.enemy_dir_left ? Vector3.up * 180f : Vector3.zero;
        damageIsDone = false;

        tp.from = transform.position;
        // The direction's integer value sets both the sign and the size of the 5-unit offset along
        // world X.
        tp.to = transform.position + Vector3.right * 5 * ((int)m_Direction);
        // Each tween is reset before PlayForward so that every Initialze restarts it from its
        // beginning rather than from where an earlier play ended.
        tp.ResetToBeginning();
        tp.PlayForward();
        ts.ResetToBeginning();
        ts.PlayForward();

    }

    void Update()
    {
        chainMaterial.mainTextureScale = new Vector2(chain.transform.localScale.x, 1);

    }

    protected override void OnColliderTakeDamage(Collider collider, float damage)
    {
        // damageIsDone limits hits to one per Initialze, which clears it. An invincible player
        // takes nothing and leaves the flag unset.
        if (collider.gameObject.tag == "Player" && !damageIsDone && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(m_Damage, DAMAGE_TYPE_ENUM.damage_type_normal);
            damageIsDone = true;
            Explosion();
        }
    }

    protected override void Explosion()
    {
        SpawnPool spawnPool = LevelManager.Instance.enemySpawnPool;
        Transform explosionSpawn = spawnPool.Spawn(explosion);
        // The explosion goes to the player's center, not the bullet's position, with up to 0.1 of
        // random offset in X and Y.
        explosionSpawn.position = (PlayerController.curPlayer.center.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), 0));
    }
}
