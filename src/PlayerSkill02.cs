/*
 * A pooled skill-2 projectile thrown in the player's facing direction. When it enters a wall, it
 * stops and swaps its fire effect for a ready effect. On Explode it spawns a damage-dealing
 * explosion and returns to the pool. Child parts are looked up once on the first spawn and reset
 * on every spawn. PlayerFx calls OnSpawn with an index and later calls Explode.
 */
using SciFiArsenal;
using UnityEngine;

public class PlayerSkill02 : FxBase
{
    private int index;
    private int direction;
    private Rigidbody curRigidbody;
    private BoxCollider boxCollider;
    private Transform bulletPos;
    private Transform bulletRoot;
    private SciFiRotation SciFiRotation;
    private Transform bulletMesh;
    private GameObject firePs;
    private GameObject readyPs;

    public override void OnSpawn(params object[] param)
    {
        index = (int) param[0];
        // The facing enum cast to int serves as a multiplier for both the horizontal force and the
        // mesh rotation.
        direction = (int)PlayerController.curPlayer.curDirection;
        if (firstSpawned)//第一次出生
        {
            firstSpawned = false;
            curRigidbody = GetComponent<Rigidbody>();
            boxCollider = GetComponent<BoxCollider>();
            bulletPos = transform.Find("bulletPos");
            // Assumes a fixed child layout: bulletPos's first grandchild is the root, and the
            // root's children 0, 1 and 2 are the mesh, the fire effect and the ready effect.
            bulletRoot = bulletPos.GetChild(0).GetChild(0);
            SciFiRotation = bulletRoot.GetComponent<SciFiRotation>();
            bulletMesh = bulletRoot.GetChild(0);
            firePs = bulletRoot.GetChild(1).gameObject;
            readyPs = bulletRoot.GetChild(2).gameObject;
        }
        // The horizontal impulse is direction * 6.5 * index. With direction 1 and index 2, that is
        // 13 sideways and 2.5 upward.
        curRigidbody.AddForce(new Vector3(direction * 6.5f *index, 2.5f), ForceMode.Impulse);
        curRigidbody.AddTorque(Vector3.forward * -1.5f, ForceMode.Impulse);
        boxCollider.enabled = true;
        bulletPos.localPosition = Vector3.zero;
        bulletRoot.localEulerAngles = Vector3.zero;
        SciFiRotation.enabled = true;
        bulletMesh.localEulerAngles = new Vector3(-90f, direction * 90f);
        bulletMesh.gameObject.SetActive(true);
        firePs.SetActive(true);
        readyPs.SetActive(false);
    }


    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Wall"))
        {
            Ready();
            return;
        }
    }
    
    /// <summary>
    /// Overridden with an empty body, so no trigger-stay handling runs for this projectile.
    /// </summary>
    protected override void OnTriggerStay(Collider collider){}

    void Ready()
    { 
        // Sleeping stops motion, and disabling the collider stops further wall triggers.
        curRigidbody.Sleep();
        boxCollider.enabled = false;
        firePs.SetActive(false);
        readyPs.SetActive(true);
        SciFiRotation.enabled = false;
    }
    
    public void Explode()
    {
        bool isCritical = false;
        var explosion = PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_02_explosion",
            transform.position, Quaternion.identity);
        // Defense and dodge are passed as 0, and the critical flag is not used.
        explosion.GetComponent<PlayerSkill02Explosion>().Build(PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_skill,0f,0f,out isCritical));
        OnHide();
    }
    
    public override void OnHide()
    {
        PlayerController.playerSpawnPool.Despawn(transform);
        
    }
}
