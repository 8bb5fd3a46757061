/*
 * Mortar shell launched by Build with a force scaled by the turret's direction and a shot index.
 * On first touching the player, terrain or a wall that is not a turret, it stops, hides its ball,
 * damages the player on a direct hit, spawns a pooled explosion and destroys itself.
 */
using UnityEngine;

public class MortarBullet : MonoBehaviour
{
    private MortarTurret mortarTurret;
    [SerializeField] private SphereCollider curCollider;
    [SerializeField] private Rigidbody curRigidbody;
    [SerializeField] private GameObject ball;
    [SerializeField] private Transform explosion;
    [SerializeField]
    private float explosionRadius;
    private bool damageIsDone;

    public void Build(MortarTurret _mortarTurret,int index,float _explosionRadius)
    {
        mortarTurret = _mortarTurret;
        // Horizontal force grows with the index: index 2 with direction 1 gives (300, 500, 0), and
        // index 0 goes straight up.
        curRigidbody.AddForce(new Vector3((int) _mortarTurret.curDirection * 150f * index, 500, 0));
        explosionRadius = _explosionRadius;
        damageIsDone = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player")||collider.tag.Equals("Terrain")||collider.tag.Equals("Wall"))
        {
            // Colliders whose name contains "Turret" are ignored, so the shell passes through
            // them.
            if (!collider.name.Contains("Turret"))
            {
                // After the first hit the Rigidbody is gone, so the null check guards later
                // trigger calls.
                if (curRigidbody != null)
                {
                    curRigidbody.velocity = Vector3.zero;
                    Destroy(curRigidbody);
                }

                curCollider.enabled = false;
                ball.SetActive(false);
                if (collider.tag.Equals("Player")&&!damageIsDone)
                {
                    damageIsDone = true;
                    PlayerController.curPlayer.TakeDamage(mortarTurret.data.damage, DAMAGE_TYPE_ENUM.damage_type_normal);
                }
                explosion = LevelManager.Instance.enemySpawnPool.Spawn("Effect_Explosion");
                explosion.transform.position = transform.position;
                // The explosion is told whether the direct hit already damaged the player.
                explosion.GetComponent<ExplosionEffect>().Build(mortarTurret.data.damage,explosionRadius,damageIsDone,0.4f,false);
                Destroy(gameObject);
            }
        }
    }
}
