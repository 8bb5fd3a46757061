/*
 * Drives the player character in a side-scrolling level: Init wires the two guns, bullet pools,
 * collider and animation components, then starts GameBeginAnim, which places the player and sets
 * LevelManager.gameIsBegin so that Update starts running. Each Update probes the ground and walls
 * with raycasts, advances the fire cooldown and reloads, counts down invincibility and picks the
 * nearest target. The input methods write into the third-person controller's state and into shared
 * flags such as inputBlock, skillBlock and roleState, which the attack, grenade and skill paths
 * check before acting. Damage in both directions is computed here, and Die and Reborn switch the
 * level's game state.
 */
using ICSharpCode.SharpZipLib.Zip;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using DigitalOpus.MB.Core;
using System;
using System.Globalization;
using Random = UnityEngine.Random;

public class PlayerController : PlayerControllerBase, ITakeDamage
{
    /// <summary>
    /// Init points this at the instance that ran it; ChangeWeapon reads the HUD icon ids through
    /// it.
    /// </summary>
    public static PlayerController curPlayer;
    /// <summary>
    /// Holds hp, defense, dodge and both GameDataWeapon slots; ChangeWeapon swaps PrimaryWeapon and
    /// AssistantWeapon in place, so PrimaryWeapon is the gun in hand.
    /// </summary>
    [SerializeField] public GameDataPlayer Data;
    /// <summary>
    /// The stGun, dyGun and dyBullet pairs are swapped together with Data's weapons by
    /// ChangeWeapon; Init looks up each dyBullet by its stGun's id.
    /// </summary>
    public StGun stGun_primary;
    public DyGun dyGun_primary;
    public StGun stGun_assistant;
    public DyGun dyGun_assistant;
    public DyBullet dyBullet_primary;
    public DyBullet dyBullet_assistant;
    /// <summary>
    /// Primary weapon ID at the last shot; it names both the pooled bullet prefab, "Bullet" + ID,
    /// and its explosion, "BulletExplosion" + ID.
    /// </summary>
    int bulletId;
    public bool isAttacking;
    private Transform bullet4;
    private float bullet4StartTime;

    /// <summary>
    /// False from a shot until Data.PrimaryWeapon.AttackSpeed seconds have passed; BulletManager
    /// sets it back.
    /// </summary>
    public bool primaryWeaponBulletIsReady = true;
    /// <summary>
    /// Time of the last shot. BulletManager resets it to 0 when the cooldown ends, and 0 then means
    /// no cooldown is running, which is what lets the primary reload timers advance.
    /// </summary>
    private float primaryWeaponAttackStartTime;
    /// <summary>
    /// The reload and pre-reload start times use 0 as not started; each is stamped with Time.time
    /// on the first frame its phase is active.
    /// </summary>
    private float primaryWeaponReloadStartTime;
    private float assistantWeaponReloadStartTime;
    private float primaryWeaponPreReloadStartTime;
    private float assistantWeaponPreReloadStartTime;
    /// <summary>
    /// BulletManager overwrites this every frame, with 0.1 s for an empty magazine or 1.5 s for a
    /// partial one, before reading it.
    /// </summary>
    private float preReloadTime = 1.2f;
    /// <summary>
    /// Firing direction in degrees set by Attack: 0 is right, 180 is left, 90 is straight up, and
    /// negative values aim below the horizontal.
    /// </summary>
    public float attackAngle;
    /// <summary>
    /// Name of the grandparent of the ground object under the player; CheckIsOnGround derives the
    /// camera height from it.
    /// </summary>
    [SerializeField] string tempRoad = "";
    /// <summary>
    /// CheckIsOnGround writes m_ColliderButtom and CheckIsTouchTheWall writes the left and right
    /// flags every frame once the game has begun.
    /// </summary>
    public bool m_ColliderLeft;
    public bool m_ColliderRight;
    public bool m_ColliderButtom;
    public bool m_ColliderTop;
    /// <summary>
    /// A mask value of 1 selects only layer 0 until it is changed in the Inspector; the ground rays
    /// and wall rays both use it.
    /// </summary>
    [SerializeField] LayerMask walkableLayer = 1;
    CapsuleCollider m_Collider;
    /// <summary>
    /// Looks up the CapsuleCollider on first access and caches it for later calls.
    /// </summary>
    public CapsuleCollider MCollider
    {
        get
        {
            if (m_Collider == null)
            {
                m_Collider = GetComponent<CapsuleCollider>();
            }
            return m_Collider;
        }
    }
    /// <summary>
    /// Standing collider center y and height, captured in Init; FixedUpdate halves both while
    /// crouching and restores them otherwise.
    /// </summary>
    float originalCenterY;
    float originalHeight;
    private bool needCheckGround = true;
    /// <summary>
    /// Set while airborne, so the landing sound plays once, on the first grounded frame.
    /// </summary>
    bool needPlayerLandingSound;
    public bool invincible;
    /// <summary>
    /// Seconds of invincibility left; TakeDamage ignores hits only while invincible is set and this
    /// value is above 0.
    /// </summary>
    float invincibleTime = 2;
    SkinnedMeshRenderer mesh;
    DeadTrigger deadTrigger;
    Transform hpPos;
    public HpBar hpBar;
    GameObject reload;
    GameObject shadow;
    public Transform center;
    public Transform target;
    public Transform lastTarget;
    /// <summary>
    /// Both tempPosY and terrainHeight record the player's y on the last grounded frame.
    /// </summary>
    public float tempPosY;
    public float terrainHeight;
    [SerializeField] private float tempConveyerBeltSpeed;
    //控制
    public bool inputBlock;//输入
    /// <summary>
    /// skillBlock is set by InputSkill, and SkillEndingEvent leaves it set; grenadeBlock is set
    /// after a throw by Grenade.
    /// </summary>
    public bool skillBlock;//技能
    public bool grenadeBlock;//震荡弹
    /// <summary>
    /// Both statics are shared by every PlayerController. The flag is set only when the pools are
    /// built in a scene whose name contains scene_map, so later Init calls skip rebuilding them.
    /// </summary>
    public static SpawnPool playerSpawnPool;
    public static bool bulletSpawnPoolIsCreated;
    public bool isSkilling;
    public bool isTalking;
    RootMotion.Demos.CharacterAnimationThirdPerson characterAnimationThirdPerson;
    RootMotion.Demos.UserControlThirdPerson userControlThirdPerson;
    Recoil recoil;
    GameObject blade;
    //技能
    public float skillDamage;
    /// <summary>
    /// Full-magazine reload seconds, indexed by character minus 1, so character must be 1 to 6.
    /// ReloadAnimation, the empty-magazine reload and the assistant reload read it; character 3
    /// gets 1 s, character 1 gets 1.667 s.
    /// </summary>
    List<float> reloadTime = new List<float>()
    {
        1.667f,
        1.667f,
        1f,
        1f,
        1.667f,
        1f,
    };
    /// <summary>
    /// Per-character skill multiplier, indexed the same way as reloadTime; all six entries are 1,
    /// so it leaves skill damage unchanged.
    /// </summary>
    List<float> skillRate = new List<float>()
    {
        1f,
        1f,
        1f,
        1f,
        1f,
        1f,
    };
    /// <summary>
    /// Precondition for gameplay: it sets curPlayer, finds the hp anchor, reload icon and shadow,
    /// caches the collider sizes for the ground rays and starts GameBeginAnim, which sets
    /// LevelManager.gameIsBegin. Weapon IDs are 1-based child indices under weapons, and the muzzle
    /// is the active weapon's first grandchild.
    /// </summary>
    public void Init(StGun stGun_left, StGun stGun_right, DyGun dyGun_left, DyGun dyGun_right)
    {
        this.stGun_primary = stGun_left;
        this.stGun_assistant = stGun_right;
        this.dyGun_primary = dyGun_left;
        this.dyGun_assistant = dyGun_right;

        // Bullet records are keyed by the gun's id, not by the Data weapon ID.
        dyBullet_primary = LocalDataService.GetDyBulletById(stGun_primary.id);
        dyBullet_assistant = LocalDataService.GetDyBulletById(stGun_assistant.id);

        curPlayer = this;
        weapons.GetChild(Data.PrimaryWeapon.ID - 1).gameObject.SetActive(true);
        normalShootPos = weapons.GetChild(Data.PrimaryWeapon.ID - 1).GetChild(0).GetChild(0);

        // Explosion names cycle through eight variants: ID 11 gives (10 % 8) + 1 = 3, so the name
        // is Bullet3Explosion.
        normalBulletExplosionName = "Bullet" + ((Data.PrimaryWeapon.ID - 1) % 8 + 1) + "Explosion";
        // Only character 1 has a blade object; InputSkill and SkillEndingEvent toggle it in place
        // of the gun.
        if (UIManager.playerInfo.character == 1)
        {
            blade = weapons.parent.Find("mod_t1_blade").gameObject;
        }
        hpPos = transform.parent.Find("HpPos");
        reload = hpPos.Find("Reload").gameObject;
        shadow = transform.Find("Shadow").gameObject;
        originalCenterY = MCollider.center.y;
        originalHeight = MCollider.height;
        // Input stays blocked until GameBeginAnim finishes or its opening dialog closes.
        inputBlock = true;
        skillBlock = false;

        characterAnimationThirdPerson = transform.GetComponentInChildren<RootMotion.Demos.CharacterAnimationThirdPerson>();
        userControlThirdPerson = GetComponent<RootMotion.Demos.UserControlThirdPerson>();

        recoil = GetComponentInChildren<RootMotion.FinalIK.Recoil>();

        StartCoroutine(GameBeginAnim());

        InitPlayerBulletPool();
        // The ray sizes come from the collider's world bounds at this moment; CheckIsOnGround
        // offsets its two foot rays by half the width.
        rayHeight = MCollider.bounds.size.y;
        rayWidth = MCollider.bounds.size.x / 2f;
    }
    /// <summary>
    /// Registers pools for the primary and assistant bullets and explosions, the character's skill
    /// effect and, for characters 2, 4 and 6, their extra skill prefabs. Each PrefabPool is
    /// appended to _perPrefabPoolOptions, and the last entry, the one just added, is passed to
    /// CreatePrefabPool. Prefab names must match the strings later passed to Spawn, such as
    /// "Bullet" + ID.
    /// </summary>
    private void InitPlayerBulletPool()
    {
        if (PlayerController.bulletSpawnPoolIsCreated)
        {
            return;
        }
        // The pool must already exist under the name PlayerBulletPool; it is reassigned on every
        // call until the flag is set.
        PlayerController.playerSpawnPool = PathologicalGames.PoolManager.Pools["PlayerBulletPool"];
        // Outside scenes whose name contains scene_map no prefabs are added and the flag stays
        // false, so a later Init in a map scene still builds them.
        if (SceneManager.GetActiveScene().name.Contains("scene_map"))
        {
            PlayerController.bulletSpawnPoolIsCreated = true;
            PrefabPool prefabPool;
            var primaryBullet = new PrefabPool(Resources.Load<Transform>("New/Bullets/Bullet" + Data.PrimaryWeapon.ID));
            primaryBullet.preloadAmount = 15;
            primaryBullet.spawnPool = (playerSpawnPool);
            playerSpawnPool._perPrefabPoolOptions.Add(primaryBullet);
            playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
            var primaryBulletExplosion = new PrefabPool(Resources.Load<Transform>("New/Bullets/BulletExplosion" + Data.PrimaryWeapon.ID));
            primaryBulletExplosion.preloadAmount = 15;
            primaryBulletExplosion.spawnPool = (playerSpawnPool);
            playerSpawnPool._perPrefabPoolOptions.Add(primaryBulletExplosion);
            playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
            // The assistant weapon gets its own pools only when it exists and its ID differs from
            // the primary's, so the same prefab is not registered twice.
            if (Data.AssistantWeapon != null&&Data.AssistantWeapon.ID != Data.PrimaryWeapon.ID)
            {
                var bullet = new PrefabPool(Resources.Load<Transform>("New/Bullets/Bullet" + Data.AssistantWeapon.ID));
                bullet.preloadAmount = 15;
                bullet.spawnPool = (playerSpawnPool);
                playerSpawnPool._perPrefabPoolOptions.Add(bullet);
                playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
                var bulletExplosion = new PrefabPool(Resources.Load<Transform>("New/Bullets/BulletExplosion" + Data.AssistantWeapon.ID));
                bulletExplosion.preloadAmount = 15;
                bulletExplosion.spawnPool = (playerSpawnPool);
                playerSpawnPool._perPrefabPoolOptions.Add(bulletExplosion);
                playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
            }
            // The skill effect path uses a two-digit character number: character 2 loads
            // prefab_fx_skill_02.
            prefabPool = new PrefabPool(Resources.Load<Transform>("New/Effect/InGame/prefab_fx_skill_" + UIManager.playerInfo.character.ToString("00")));
            prefabPool.preloadAmount = 1;
            prefabPool.spawnPool = (playerSpawnPool);
            playerSpawnPool._perPrefabPoolOptions.Add(prefabPool);
            playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
            // Characters 2, 4 and 6 each add their own extra prefabs and return; other characters
            // end after the skill effect.
            if (UIManager.playerInfo.character == 2)
            {
                prefabPool = new PrefabPool(Resources.Load<Transform>("New/Effect/InGame/prefab_fx_skill_02_explosion"));
                prefabPool.preloadAmount = 3;
                prefabPool.spawnPool = (playerSpawnPool);
                playerSpawnPool._perPrefabPoolOptions.Add(prefabPool);
                playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
                return;
            }
            if (UIManager.playerInfo.character == 4)
            {
                prefabPool = new PrefabPool(Resources.Load<Transform>("New/Effect/InGame/prefab_fx_skill_04_explosion"));
                prefabPool.preloadAmount = 5;
                prefabPool.spawnPool = (playerSpawnPool);
                playerSpawnPool._perPrefabPoolOptions.Add(prefabPool);
                playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
                return;
            }
            if (UIManager.playerInfo.character == 6)
            {
                prefabPool = new PrefabPool(Resources.Load<Transform>("New/Effect/InGame/prefab_fx_skill_06_bullet"));
                prefabPool.preloadAmount = 5;
                prefabPool.spawnPool = (playerSpawnPool);
                playerSpawnPool._perPrefabPoolOptions.Add(prefabPool);
                playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
                prefabPool = new PrefabPool(Resources.Load<Transform>("New/Effect/InGame/prefab_fx_skill_06_explosion"));
                prefabPool.preloadAmount = 5;
                prefabPool.spawnPool = (playerSpawnPool);
                playerSpawnPool._perPrefabPoolOptions.Add(prefabPool);
                playerSpawnPool.CreatePrefabPool(playerSpawnPool._perPrefabPoolOptions[playerSpawnPool._perPrefabPoolOptions.Count - 1]);
                return;
            }
        }
    }
    /// <summary>
    /// Resizes the collider only while the level is in S_Normal, so crouch has no effect on it in
    /// other states. Once an hp bar exists, the hp anchor follows 2 units above the player.
    /// </summary>
    void FixedUpdate()
    {
        if (LevelManager.Instance != null && LevelManager.Instance.GameState == Game_State_Enum.S_Normal)
        {
            // With originalHeight 2 and originalCenterY 1, crouching gives height 1 and center y
            // 0.5.
            MCollider.center = userControlThirdPerson.state.crouch ? Vector3.up * originalCenterY / 2 : Vector3.up * originalCenterY;
            MCollider.height = userControlThirdPerson.state.crouch ? originalHeight / 2 : originalHeight;
        }
        if (hpBar)
        {
            hpPos.position = transform.position + Vector3.up * 2;
        }
    }
    /// <summary>
    /// Does nothing until LevelManager.gameIsBegin is set. The ground and wall flags are refreshed
    /// first, before reload timing, invincibility and target selection run for this frame.
    /// </summary>
    void Update()
    {
        if (!LevelManager.gameIsBegin)
        {
            return;
        }
        CheckIsOnGround();
        CheckIsTouchTheWall();
        BulletManager();
        InvincibleTime();

        FindTarget();
    }

    float rayHeight;
    float rayWidth;
    /// <summary>
    /// Casts two short rays down from points just inside each side of the collider. Any hit lands
    /// the player: a jump or stun ends in idle, the landing sound plays once, the shadow is dropped
    /// onto the hit point and the camera height is taken from the ground object's grandparent name.
    /// No hit marks the player as jumping and pins z to 0.
    /// </summary>
    public void CheckIsOnGround()
    {
        if (needCheckGround)
        {
            // With rayWidth 0.4 and rayHeight 2, each ray starts 0.3 to one side and 0.25 up and
            // reaches 0.5 down, so ground up to 0.25 below the feet counts.
            HitBox hit = GeneralFunction.DrawDebugRay(transform.position + Vector3.right * ((rayWidth) - 0.1f) + Vector3.up * 0.25f, -Vector3.up, rayHeight * 0.25f, walkableLayer, true, Color.black);

            HitBox hit2 = GeneralFunction.DrawDebugRay(transform.position - Vector3.right * ((rayWidth) - 0.1f) + Vector3.up * 0.25f, -Vector3.up, rayHeight * 0.25f, walkableLayer, true, Color.white);
            if (hit != null || hit2 != null)
            {
                if (roleState == RoleState.jumping)
                {
                    roleState = RoleState.idle;
                }
                else if (roleState == RoleState.stunning)
                {
                    roleState = RoleState.idle;
                    // Landing is what ends a stun and gives input back.
                    inputBlock = false;
                }
                m_ColliderButtom = true;
                if (needPlayerLandingSound)
                {
                    GameAudioManager.PlayBGM("landing");
                    needPlayerLandingSound = false;
                }
                terrainHeight = transform.position.y;
                // Facing left prefers hit, the ray offset to the right, and facing right prefers
                // hit2; otherwise whichever ray hit is used.
                if (curDirection == PlayerDirection.left && hit != null)
                {
                    tempRoad = hit.value.parent.parent.name;
                    // The shadow sits 0.03 above the hit point: the ray origin, 0.25 up, minus the
                    // hit distance.
                    shadow.transform.position = transform.position + Vector3.up * 0.25f - Vector3.up * hit.distance
                     + Vector3.up * 0.03f;
                }
                else if (curDirection == PlayerDirection.right && hit2 != null)
                {
                    tempRoad = hit2.value.parent.parent.name;
                    shadow.transform.position = transform.position + Vector3.up * 0.25f - Vector3.up * hit2.distance
                     + Vector3.up * 0.03f;
                }
                else if (hit != null)
                {
                    tempRoad = hit.value.parent.parent.name;
                    shadow.transform.position = transform.position + Vector3.up * 0.25f - Vector3.up * hit.distance
                     + Vector3.up * 0.03f;
                }
                else if (hit2 != null)
                {
                    tempRoad = hit2.value.parent.parent.name;
                    shadow.transform.position = transform.position + Vector3.up * 0.25f - Vector3.up * hit2.distance
                     + Vector3.up * 0.03f;
                }
                else
                {
                    tempRoad = "";
                }
                if (CameraFollow.Instance != null)
                {
                    // Names containing Lift or Big set the camera height to 9999. Other names with
                    // an underscore give their second field as the height, so Road_6.5 gives 6.5,
                    // parsed with the invariant culture so that a dot is the decimal mark. A name
                    // matching neither leaves the height unchanged, and a non-numeric second field
                    // makes float.Parse throw.
                    if (tempRoad.Contains("Lift") || tempRoad.Contains("Big"))
                    {
                        CameraFollow.Instance.curCameraHeight = 9999;
                    }
                    else if (tempRoad.Contains("_"))
                    {
                        CameraFollow.Instance.curCameraHeight = float.Parse(tempRoad.Split('_')[1], CultureInfo.InvariantCulture);
                    }
                }
                tempPosY = transform.position.y;
                
            }
            else
            {
                // Airborne: the landing sound is armed and z is forced to 0, which keeps the
                // character on the z = 0 plane.
                roleState = RoleState.jumping;
                m_ColliderButtom = false;
                needPlayerLandingSound = true;
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            }
        }
        else
        {
            // With ground checks off, the player is treated as airborne on every frame.
            roleState = RoleState.jumping;
            m_ColliderButtom = false;
            needPlayerLandingSound = true;
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        }
        shadow.SetActive(m_ColliderButtom);
    }
    /// <summary>
    /// Casts three rays per side, each half the collider width long, from 0.1 beside the center: a
    /// low one slanted upward along (±1, 0.5), one 0.1 below the top and one at mid height. A side
    /// is blocked if any of its rays hits an object whose layer is named Wall or AirWall, or whose
    /// layer is Terrain and whose tag is Wall.
    /// </summary>
    public void CheckIsTouchTheWall()
    {
        float width = MCollider.bounds.size.x;
        Vector3 oneLeft = transform.position + Vector3.left * 0.1f + Vector3.up * 0.1f;
        Vector3 twoLeft = transform.position + Vector3.left * 0.1f + Vector3.up * (MCollider.bounds.size.y - 0.1f);
        Vector3 threeLeft = transform.position + Vector3.left * 0.1f + Vector3.up * (MCollider.bounds.size.y / 2f);
        Vector3 oneRight = transform.position + Vector3.right * 0.1f + Vector3.up * 0.1f;
        Vector3 twoRight = transform.position + Vector3.right * 0.1f + Vector3.up * (MCollider.bounds.size.y - 0.1f);
        Vector3 threeRight = transform.position + Vector3.right * 0.1f + Vector3.up * (MCollider.bounds.size.y / 2f);
        HitBox hitBox1 = GeneralFunction.DrawDebugRay(oneLeft, new Vector3(-1, 0.5f, 0), width * 0.5f, walkableLayer, true, Color.red);
        HitBox hitBox2 = GeneralFunction.DrawDebugRay(twoLeft, Vector3.left, width * 0.5f, walkableLayer, true, Color.yellow);
        HitBox hitBox3 = GeneralFunction.DrawDebugRay(threeLeft, Vector3.left, width * 0.5f, walkableLayer, true, Color.blue);
        // Because && binds tighter than ||, each test reads (Terrain and tag Wall) or Wall or
        // AirWall, and the null check guards all three parts.
        m_ColliderLeft = (hitBox1 != null && (hitBox1.layer.Equals("Terrain") && hitBox1.tag.Equals("Wall") || (hitBox1.layer.Equals("Wall") || hitBox1.layer.Equals("AirWall"))))
            || (hitBox2 != null && (hitBox2.layer.Equals("Terrain") && hitBox2.tag.Equals("Wall") || (hitBox2.layer.Equals("Wall") || hitBox2.layer.Equals("AirWall"))))
            || (hitBox3 != null && (hitBox3.layer.Equals("Terrain") && hitBox3.tag.Equals("Wall")
            || (hitBox3.layer.Equals("Wall") || hitBox3.layer.Equals("AirWall"))));
        HitBox hitBox4 = GeneralFunction.DrawDebugRay(oneRight, new Vector3(1, 0.5f, 0), width * 0.5f, walkableLayer, true, Color.red);
        HitBox hitBox5 = GeneralFunction.DrawDebugRay(twoRight, Vector3.right, width * 0.5f, walkableLayer, true, Color.yellow);
        HitBox hitBox6 = GeneralFunction.DrawDebugRay(threeRight, Vector3.right, width * 0.5f, walkableLayer, true, Color.blue);
        m_ColliderRight = (hitBox4 != null && (hitBox4.layer.Equals("Terrain") && hitBox4.tag.Equals("Wall") || (hitBox4.layer.Equals("Wall") || hitBox4.layer.Equals("AirWall"))))
            || (hitBox5 != null && (hitBox5.layer.Equals("Terrain") && hitBox5.tag.Equals("Wall") || (hitBox5.layer.Equals("Wall") || hitBox5.layer.Equals("AirWall"))))
            || (hitBox6 != null && (hitBox6.layer.Equals("Terrain") && hitBox6.tag.Equals("Wall")
            || (hitBox6.layer.Equals("Wall") || hitBox6.layer.Equals("AirWall"))));
    }
    /// <summary>
    /// Runs once, from Init. After 0.1 s the player is moved to the scene's start point and mesh
    /// baking starts; after another 0.5 s the hp bar is created or reactivated at full. If the
    /// level has dialog for position 1, play starts in the dialog's close callback, otherwise at
    /// once. Either way StartTime is taken at that moment, so dialog time is not counted on the
    /// level clock.
    /// </summary>
    private IEnumerator GameBeginAnim()
    {
        LevelManager.Instance.InitCamera();
        yield return new WaitForSeconds(0.1f);
        transform.position = LevelManager.Instance.sceneManager.startPoint.position;
        StartCoroutine(MeshBaker());
        yield return new WaitForSeconds(0.5f);
        if (hpBar == null)
        {
            hpBar = HpBar.ShowHpBar(hpPos.gameObject, hpPos, HpBar.HpBar_Type.Player);
        }
        else
        {
            hpBar.gameObject.SetActive(true);
        }
        hpBar.UpdateHp(1f);
        var stTalkings = LocalDataService.GetStTalkingsByMapIdAndPosition(LevelManager.Instance.MCurrentLevel, 1);
        if (stTalkings != null && stTalkings.Count > 0)
        {
            inputBlock = true;
            TalkingUIManager.OpenTalkingPanel(stTalkings, delegate ()
            {
                inputBlock = false;
                LevelManager.gameIsBegin = true;
                LevelManager.Instance.StartTime = Time.time;
                LevelManager.Instance.maingameUI = MainGameUIManager.OpenMainGamePanel();
            });
        }
        else
        {
            inputBlock = false;
            LevelManager.gameIsBegin = true;
            LevelManager.Instance.StartTime = Time.time;
            LevelManager.Instance.maingameUI = MainGameUIManager.OpenMainGamePanel();
        }
    }
    /// <summary>
    /// Merges every child mesh and skinned mesh renderer, except those tagged Bacthing_Pass, into
    /// one skinned mesh. The result is found by name each frame; the object called name +
    /// "-mesh-mesh" is renamed, moved under this transform, stripped of probes, shadows and motion
    /// vectors, and its old parent and the baker component are destroyed. Until that object
    /// appears, the loop keeps polling at the end of each frame.
    /// </summary>
    IEnumerator MeshBaker()
    {
        MB3_MeshBaker mmb = gameObject.AddComponent<MB3_MeshBaker>();
        List<GameObject> originalGos = new List<GameObject>();
        MeshRenderer[] meshRenderer = GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] skinnedmeshRenderer = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            if (!meshRenderer[i].tag.Equals("Bacthing_Pass"))
            {
                originalGos.Add(meshRenderer[i].gameObject);
            }
        }
        for (int i = 0; i < skinnedmeshRenderer.Length; i++)
        {
            if (!skinnedmeshRenderer[i].tag.Equals("Bacthing_Pass"))
            {
                originalGos.Add(skinnedmeshRenderer[i].gameObject);
            }
        }
        mmb.meshCombiner.renderType = MB_RenderType.skinnedMeshRenderer;
        mmb.AddDeleteGameObjects(originalGos.ToArray(), null, true);
        mmb.Apply();
        while (true)
        {
            GameObject combinedObject = GameObject.Find(name + "-mesh-mesh");
            if (combinedObject)
            {
                Transform originalPosBeforeBatching = combinedObject.transform.parent;
                // After the rename the object no longer matches the name being searched for.
                combinedObject.name = name + "CombinedMesh";
                SkinnedMeshRenderer combinedObjectSkinnedRenderer = combinedObject.GetComponent<SkinnedMeshRenderer>();
                combinedObjectSkinnedRenderer.skinnedMotionVectors = false;
                combinedObjectSkinnedRenderer.updateWhenOffscreen = true;
                combinedObjectSkinnedRenderer.lightProbeUsage = LightProbeUsage.Off;
                combinedObjectSkinnedRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
                combinedObjectSkinnedRenderer.shadowCastingMode = ShadowCastingMode.Off;
                combinedObjectSkinnedRenderer.receiveShadows = false;
                combinedObjectSkinnedRenderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
                combinedObjectSkinnedRenderer.allowOcclusionWhenDynamic = false;
                // Passing false keeps the combined object's local transform values relative to its
                // new parent.
                combinedObject.transform.SetParent(transform, false);
                Destroy(originalPosBeforeBatching.gameObject);
                Destroy(mmb);
                mesh = combinedObjectSkinnedRenderer;
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Stops the player, then pans the camera to the boss. With position-3 dialog, the pan runs
    /// with no callback and onCameraMove is handed to the dialog's close; without dialog, the pan
    /// calls onCameraMove itself when it is done.
    /// </summary>
    public void CameraMoveToBossPosAnim(System.Action onCameraMove)
    {
        Idle();
        var stTalkings = LocalDataService.GetStTalkingsByMapIdAndPosition(LevelManager.Instance.MCurrentLevel, 3);
        if (stTalkings != null && stTalkings.Count > 0)
        {
            inputBlock = true;
            StartCoroutine(CameraMoveToBossPosAnimEvent(null));
            TalkingUIManager.OpenTalkingPanel(stTalkings, onCameraMove);
        }
        else
        {
            StartCoroutine(CameraMoveToBossPosAnimEvent(onCameraMove));
        }
    }
    /// <summary>
    /// Blocks input while the camera smooth-follows to the boss view for 2 s, then snaps it to
    /// bossCameraPos, flags boss time, frees input and invokes the callback if one was given.
    /// </summary>
    public IEnumerator CameraMoveToBossPosAnimEvent(System.Action onCameraMove)
    {
        GameAudioManager.PlayBGM("ui_warning");
        inputBlock = true;
        LevelManager.Instance.sceneCamera.needSmoothFollowToBossCameraPos = true;
        yield return new WaitForSeconds(2);
        LevelManager.Instance.sceneCamera.needSmoothFollowToBossCameraPos = false;
        LevelManager.Instance.sceneCamera.transform.position = LevelManager.Instance.sceneManager.bossCameraPos.position;
        LevelManager.Instance.sceneCamera.isBossTime = true;
        inputBlock = false;
        onCameraMove?.Invoke();
    }
    public void CameraFollowAnimByGuide(int index)
    {
        StartCoroutine(CameraFollowAnim(index));
    }
    /// <summary>
    /// Lets the camera follow the guide for 2 s, puts it back where it was, then opens the guide
    /// panel for index.
    /// </summary>
    public IEnumerator CameraFollowAnim(int index)
    {
        Vector3 tempPos = LevelManager.Instance.sceneCamera.transform.position;
        LevelManager.Instance.sceneCamera.needSmoothFollowByGuide = true;
        yield return new WaitForSeconds(2);
        LevelManager.Instance.sceneCamera.needSmoothFollowByGuide = false;
        LevelManager.Instance.sceneCamera.SetCameraPos(tempPos);



        GameGuideManager.OpenGuidePanel(index);
    }

    /// <summary>
    /// Hides the game UI, blocks input and clears move, jump and crouch, so the character stops
    /// where it stands.
    /// </summary>
    public void GameFinish()
    {
        LevelManager.Instance.maingameUI.SetActive(false);
        inputBlock = true;
        userControlThirdPerson.state.move = Vector3.zero;
        userControlThirdPerson.state.jump = false;
        userControlThirdPerson.state.crouch = false;
    }
    /// <summary>
    /// Called by ChangeWeapon, CameraMoveToBossPosAnim and Reborn to stop the character: role state
    /// idle, no firing, no move and no crouch.
    /// </summary>
    public void Idle()
    {
        roleState = RoleState.idle;
        isAttacking = false;
        if (bullet4 && Time.time - bullet4StartTime >= 0.5)
        {
            bullet4 = null;
        }
        userControlThirdPerson.state.move = Vector3.zero;
        userControlThirdPerson.state.crouch = false;
    }
    /// <summary>
    /// Input is dropped only when inputBlock and a guide are both active; with inputBlock alone,
    /// movement still passes through. Horizontal input is doubled, and pushing down to y ≤ -0.5
    /// crouches: (0.3, -0.7) gives move (0.6, 0, 0), crouch on and facing right. Facing is kept
    /// when x is 0.
    /// </summary>
    public void InputJoystick(Vector2 move)
    {
        if (inputBlock&&GameGuideManager.isGuiding)
        {
            userControlThirdPerson.state.move = Vector3.zero;
            userControlThirdPerson.state.crouch = false;
            return;
        }
        if (move != Vector2.zero)
        {
            userControlThirdPerson.state.move = new Vector3(move.x * 2, 0);
            userControlThirdPerson.state.crouch = move.y <= -0.5f ? true : false;
            if (move.x != 0)
                curDirection = move.x < 0 ? PlayerDirection.left : PlayerDirection.right;
        }
        else
        {
            userControlThirdPerson.state.move = Vector3.zero;
            userControlThirdPerson.state.crouch = false;
        }
    }
    /// <summary>
    /// The jump stays requested until InputJumpCancel clears it.
    /// </summary>
    public void InputJump()
    {
        userControlThirdPerson.state.jump = true;
    }
    public void InputJumpCancel()
    {
        userControlThirdPerson.state.jump = false;
    }
    /// <summary>
    /// Fires only when input is free, no guide runs and the shot cooldown has ended. With both
    /// CurBulletCount and MaxBulletCount at 0, firing stops and bullet4 is released at once; with
    /// only the magazine empty, it acts like releasing the button and leaves the reload to
    /// BulletManager.
    /// </summary>
    public void InputAttack()
    {
        if (inputBlock)
        {
            return;
        }
        if (GameGuideManager.isGuiding)
        {
            return;
        }

        if (!primaryWeaponBulletIsReady)
        {
            return;
        }
        if (Data.PrimaryWeapon.CurBulletCount == 0 && Data.PrimaryWeapon.MaxBulletCount == 0)
        {
            isAttacking = false;
            if (bullet4)
            {
                bullet4 = null;
            }
            return;
        }
        if (Data.PrimaryWeapon.CurBulletCount == 0)
        {
            InputAttackCancel();
            return;
        }
        isAttacking = true;
        Attack();
    }

    public void InputAttackCancel()
    {
        isAttacking = false;
        if (bullet4 && Time.time - bullet4StartTime >= 0.5)
        {
            bullet4 = null;
        }
        return;
    }

    /// <summary>
    /// Uses a round and starts the shot cooldown; reaching 0 clamps the count, starts
    /// ReloadAnimation and plays the reload sound. Clearing the pre-reload start restarts the idle
    /// wait before a partial reload. The aim goes at target when it is on the facing side, straight
    /// up when it is behind but within one collider width across and at least one collider height
    /// above, and straight ahead otherwise.
    /// </summary>
    void Attack()
    {
        bulletId = Data.PrimaryWeapon.ID;
        primaryWeaponBulletIsReady = false;
        primaryWeaponAttackStartTime = Time.time;
        primaryWeaponPreReloadStartTime = 0;
        Data.PrimaryWeapon.CurBulletCount--;
        if (Data.PrimaryWeapon.CurBulletCount <= 0)
        {
            Data.PrimaryWeapon.CurBulletCount = 0;
            StartCoroutine(ReloadAnimation());
            GameAudioManager.PlayBGM("reload");
        }
        MainGameUIManager.Instance.UpdatePrimaryWeaponBulletCount(Data.PrimaryWeapon.CurBulletCount);
        attackAngle = 0;
        if (target != null)
        {
            if ((curDirection == PlayerDirection.left && target.position.x <= center.position.x) || (curDirection == PlayerDirection.right && target.position.x >= center.position.x))
            {
                // The angle comes from the absolute offsets, is mirrored for left and negated for
                // targets below: offsets dx 3 and dy 3 give 45, facing left 135, and left with the
                // target below -135.
                attackAngle = Mathf.Atan2(Mathf.Abs(target.position.y - center.position.y), Mathf.Abs(target.position.x - center.position.x)) * Mathf.Rad2Deg;
                if (curDirection == PlayerDirection.left)
                {
                    attackAngle = 180 - attackAngle;
                }
                if (target.position.y < center.position.y)
                {
                    attackAngle = -attackAngle;
                }
                // Within 0.5 on both axes, the aim falls back to straight ahead.
                if (Mathf.Abs(target.position.y - center.position.y) <= 0.5f && Mathf.Abs(target.position.x - center.position.x) <= 0.5f)
                {
                    attackAngle = curDirection == PlayerDirection.left ? 180f : 0;
                }
            }
            else
            {
                if (Mathf.Abs(target.position.x - center.position.x) <= MCollider.bounds.size.x && target.position.y >= center.position.y + MCollider.bounds.size.y)
                {
                    attackAngle = 90;
                }
                else
                {
                    attackAngle = curDirection == PlayerDirection.left ? 180f : 0;
                }
            }
        }
        else
        {
            attackAngle = curDirection == PlayerDirection.left ? 180f : 0;
        }
        // Gun 3 keeps only one live bullet, held in bullet4. A new one spawns only after bullet4
        // is cleared by Idle or InputAttackCancel, at least 0.5 s after its start time, or by an
        // empty weapon, or once it has faded and gone back to the pool.
        if (stGun_primary.gun != 3)
        {
            // Guns other than type 3 spawn a bullet on every Attack.
            var bullet = playerSpawnPool.Spawn("Bullet" + bulletId);
            bullet.AddChild_ClearPos(normalShootPos, true);
            bullet.GetComponent<BulletCtrl>().Build(attackAngle, "BulletExplosion" + bulletId);
            recoil.Fire(1);
            isAttacking = true;

        }
        else
        {
            if (!bullet4 || !bullet4.gameObject.activeSelf)
            {
                var bullet = playerSpawnPool.Spawn("Bullet" + bulletId);
                bullet.AddChild_ClearPos(normalShootPos, true);
                bullet4 = bullet;
                bullet4StartTime = Time.time;
                bullet.GetComponent<BulletCtrl>().Build(attackAngle, "BulletExplosion" + bulletId);
                recoil.Fire(1);
                isAttacking = true;

            }
        }
    }


    /// <summary>
    /// Picks the nearest target from the muzzle each frame and keeps lastTarget so that changes can
    /// be detected.
    /// </summary>
    void FindTarget()
    {
        if (!LevelManager.gameIsBegin)
        {
            return;
        }
        target = LevelManager.Instance.GetNearestTarget(normalShootPos.position);
        if (target != null || lastTarget)
        {
            // The new target is told before the old one is released, and only on a change; when
            // no target is found the old one is only released. The handlers sit on the target's
            // parent: an enemy first, otherwise a scene object.
            if (target != lastTarget)
            {
                var enemyAIData = target ? target.parent.GetComponent<EnemyAIData>() : null;
                if (enemyAIData)
                {
                    enemyAIData.OnTarget();
                }
                else if (target)
                {
                    var sceneObject = target.parent.GetComponent<SceneObjectBase>();
                    if (sceneObject)
                    {
                        sceneObject.OnTarget();
                    }
                }
                
                if (lastTarget)
                {
                    var lastEnemyAIData = lastTarget.parent.GetComponent<EnemyAIData>();
                    if (lastEnemyAIData)
                    {
                        lastEnemyAIData.OnTargetLost();
                    }
                    else
                    {
                        var lastSceneObject = lastTarget.parent.GetComponent<SceneObjectBase>();
                        if (lastSceneObject)
                        {
                            lastSceneObject.OnTargetLost();
                        }
                    }
                }
            }
            lastTarget = target;
        }
        else
        {
            // Reached when there is no target and lastTarget is null or a destroyed object, which
            // Unity compares as false; the assignment drops the stale reference.
            lastTarget = null;
        }
    }
    /// <summary>
    /// Runs every frame. First it ends the shot cooldown after AttackSpeed seconds. Then, while no
    /// cooldown runs and the primary magazine is not full, it waits 0.1 s if empty or 1.5 s if
    /// partial, then reloads over the character's reloadTime if empty or 1.2 s if partial, driving
    /// the primaryAttackReload UI from 1 toward 0 and refilling to BulletCount. The assistant
    /// refills in the background after a 0.1 s wait, using the character's reload time.
    /// </summary>
    void BulletManager()
    {
        if (!primaryWeaponBulletIsReady)
        {
            if (Time.time - primaryWeaponAttackStartTime >= Data.PrimaryWeapon.AttackSpeed)
            {
                primaryWeaponBulletIsReady = true;
                primaryWeaponAttackStartTime = 0;
            }
        }
        if (primaryWeaponAttackStartTime == 0)
        {
            // For character 3 with an empty magazine: a 0.1 s wait, then a 1 s reload; with 5 of
            // 10 rounds: a 1.5 s wait, then 1.2 s.
            if (Data.PrimaryWeapon.CurBulletCount == 0 || Data.PrimaryWeapon.CurBulletCount != Data.PrimaryWeapon.BulletCount)
            {
                if (primaryWeaponPreReloadStartTime == 0)
                {
                    primaryWeaponPreReloadStartTime = Time.time;
                }
                preReloadTime = Data.PrimaryWeapon.CurBulletCount == 0 ? 0.1f : 1.5f;
                if (Time.time - primaryWeaponPreReloadStartTime >= preReloadTime)
                {
                    if (primaryWeaponReloadStartTime == 0)
                    {
                        primaryWeaponReloadStartTime = Time.time;
                    }
                    var reloadDuration = Data.PrimaryWeapon.CurBulletCount == 0 ? reloadTime[UIManager.playerInfo.character - 1] : 1.2f;
                    // The fill falls from 1 at the start of the reload toward 0; halfway through a
                    // 1.2 s reload it shows 0.5.
                    MainGameUIManager.Instance["primaryAttackReload"].Set(1 - (Time.time - primaryWeaponReloadStartTime) / reloadDuration);
                    if (Time.time - primaryWeaponReloadStartTime >= reloadDuration)
                    {
                        Data.PrimaryWeapon.CurBulletCount = Data.PrimaryWeapon.BulletCount;
                        MainGameUIManager.Instance.UpdatePrimaryWeaponBulletCount(Data.PrimaryWeapon.CurBulletCount);
                        primaryWeaponReloadStartTime = 0;
                        MainGameUIManager.Instance["primaryAttackReload"].Set(0f);
                        StopCoroutine(ReloadAnimation());
                        reload.SetActive(false);
                    }
                }
            }
            else
            {
                // Any other case clears the reload timer and its UI, so a shot fired during a
                // partial reload restarts the reload from the beginning.
                primaryWeaponReloadStartTime = 0;
                MainGameUIManager.Instance["primaryAttackReload"].Set(0f);
            }
        }
        else
        {
            primaryWeaponReloadStartTime = 0;
            MainGameUIManager.Instance["primaryAttackReload"].Set(0f);
        }

        if (Data.AssistantWeapon != null)
        {
            if (Data.AssistantWeapon.CurBulletCount == 0 || Data.AssistantWeapon.CurBulletCount != Data.AssistantWeapon.BulletCount)
            {
                if (assistantWeaponPreReloadStartTime == 0)
                {
                    assistantWeaponPreReloadStartTime = Time.time;
                }
                if (Time.time - assistantWeaponPreReloadStartTime >= 0.1f)
                {
                    if (assistantWeaponReloadStartTime == 0)
                    {
                        assistantWeaponReloadStartTime = Time.time;
                    }
                    // The assistant UI fill falls the same way, over the character's reloadTime.
                    MainGameUIManager.Instance["assistantAttackReload"].Set(1 - (Time.time - assistantWeaponReloadStartTime) / reloadTime[UIManager.playerInfo.character - 1]);
                    if (Time.time - assistantWeaponReloadStartTime >= reloadTime[UIManager.playerInfo.character - 1])
                    {
                        Data.AssistantWeapon.CurBulletCount = Data.AssistantWeapon.BulletCount;
                        MainGameUIManager.Instance.UpdatAssistantWeaponBulletCount(Data.AssistantWeapon.CurBulletCount);
                        assistantWeaponReloadStartTime = 0;
                        MainGameUIManager.Instance["assistantAttackReload"].Set(0f);
                    }
                }
            }
            else
            {
                assistantWeaponReloadStartTime = 0;
                MainGameUIManager.Instance["assistantAttackReload"].Set(0f);
            }
        }
    }
    /// <summary>
    /// Keeps ReloadAnimation from running twice at once and blocks ChangeWeapon while it is set.
    /// </summary>
    bool isReloading;
    /// <summary>
    /// Puts the character in the reloading state and blinks the reload icon every 0.1 s for the
    /// character's reload time. The animator's reload flag is raised once and cleared after the
    /// first 0.1 s step, and its trigger is reset on each step. At the end the state returns to
    /// idle unless it has meanwhile become jumping or skilling.
    /// </summary>
    IEnumerator ReloadAnimation()
    {
        if (isReloading)
        {
            yield break;
        }
        isReloading = true;
        float startTime = Time.time;
        bool reloadIconShown = true;
        roleState = RoleState.reloading;
        userControlThirdPerson.state.reload = true;
        GameAudioManager.PlayBGM("reload");
        while (Time.time - startTime <= reloadTime[UIManager.playerInfo.character - 1])
        {
            reload.SetActive(reloadIconShown);
            reloadIconShown = !reloadIconShown;
            yield return new WaitForSeconds(0.1f);

            userControlThirdPerson.state.reload = false;
            characterAnimationThirdPerson.animator.ResetTrigger("Reload");
        }
        if (roleState != RoleState.jumping && roleState != RoleState.skilling)
        {
            roleState = RoleState.idle;

        }
        isReloading = false;
    }
    /// <summary>
    /// Works only when idle and not reloading. Swaps every primary and assistant pair, switches the
    /// visible weapon model and muzzle, clears all five timers so no cooldown or reload carries
    /// across guns, and refreshes both HUD slots. Data.AssistantWeapon must not be null, since its
    /// ID is read after the swap.
    /// </summary>
    public void ChangeWeapon()
    {
        if (roleState != RoleState.idle)
        {
            return;
        }
        if (isReloading)
        {
            return;
        }
        Idle();
        StGun tempStGun = stGun_primary;
        stGun_primary = stGun_assistant;
        stGun_assistant = tempStGun;

        DyGun tempDyGun = dyGun_primary;
        dyGun_primary = dyGun_assistant;
        dyGun_assistant = tempDyGun;

        DyBullet tempDyBullet = dyBullet_primary;
        dyBullet_primary = dyBullet_assistant;
        dyBullet_assistant = tempDyBullet;

        weapons.GetChild(Data.PrimaryWeapon.ID - 1).gameObject.SetActive(false);
        GameDataWeapon temp = Data.PrimaryWeapon;
        Data.PrimaryWeapon = Data.AssistantWeapon;
        Data.AssistantWeapon = temp;
        weapons.GetChild(Data.PrimaryWeapon.ID - 1).gameObject.SetActive(true);
        normalShootPos = weapons.GetChild(Data.PrimaryWeapon.ID - 1).GetChild(0).GetChild(0);
        primaryWeaponAttackStartTime = 0;
        primaryWeaponReloadStartTime = 0;
        assistantWeaponReloadStartTime = 0;
        primaryWeaponPreReloadStartTime = 0;
        assistantWeaponPreReloadStartTime = 0;
        MainGameUIManager.Instance["primaryAttackReload"].Set(0f);
        MainGameUIManager.Instance["primaryAttackIcon"].Set("weapon" + curPlayer.Data.PrimaryWeapon.ID);
        MainGameUIManager.Instance.UpdatePrimaryWeaponBulletCount(Data.PrimaryWeapon.CurBulletCount);
        MainGameUIManager.Instance["assistantAttackReload"].Set(0f);
        MainGameUIManager.Instance["assistantAttackIcon"].Set("weapon" + curPlayer.Data.AssistantWeapon.ID);
        MainGameUIManager.Instance.UpdatAssistantWeaponBulletCount(Data.AssistantWeapon.CurBulletCount);
        GameAudioManager.PlayBGM("reload");
    }

    #region GRENADE
    /// <summary>
    /// The guards run in order: dead, input blocked, guide running, skill blocked, grenade blocked.
    /// On the ground the grenade spawns at once through GrenadeEvent; in the air it is not spawned
    /// here and isSkilling stays true. Either way grenadeBlock is set and the role becomes
    /// skilling.
    /// </summary>
    public void Grenade()
    {
        if (isDead)
        {
            return;
        }
        if (inputBlock)
        {
            return;
        }
        if (GameGuideManager.isGuiding)
        {
            return;
        }
        if (skillBlock)
        {
            return;
        }
        if (grenadeBlock)
        {
            return;
        }
        isSkilling = true;
        if (roleState != RoleState.jumping)
        {
            isSkilling = false;
            GrenadeEvent();
        }
        grenadeBlock = true;
        roleState = RoleState.skilling;
        MainGameUIManager.Instance.UseGrenade();
        GameAudioManager.PlayBGM(name + "_skill");
    }
    /// <summary>
    /// Spawns the pooled Grenade at the jumping or standing hand point, chosen by the current role
    /// state; Grenade calls it only when not jumping and before the state becomes skilling, so that
    /// path uses the standing point.
    /// </summary>
    public void GrenadeEvent()
    {
        Transform grenade = playerSpawnPool.Spawn("Grenade");
        if (roleState == RoleState.jumping)
        {
            grenade.position = jumpingGrenadePos.position;
        }
        else
        {
            grenade.position = normalGrenadePos.position;
        }
        grenade.GetComponent<Grenade>().Build();
    }
    /// <summary>
    /// Ends the grenade action: back to idle, with isSkilling off.
    /// </summary>
    public void GrenadeCancelEvent()
    {
        roleState = RoleState.idle;
        isSkilling = false;
    }
    #endregion

    #region SKILL
    /// <summary>
    /// Uses the same gates as Grenade, except grenadeBlock. Character 1 swaps its gun model for the
    /// blade for the length of the skill.
    /// </summary>
    public void InputSkill()
    {
        if (isDead)
        {
            return;
        }
        if (inputBlock)
        {
            return;
        }
        if (GameGuideManager.isGuiding)
        {
            return;
        }
        if (skillBlock)
        {
            return;
        }
        if (UIManager.playerInfo.character == 1)
        {
            blade.SetActive(true);
            weapons.GetChild(Data.PrimaryWeapon.ID - 1).gameObject.SetActive(false);
        }
        // The skill request stays set until InputSkillCancel clears it.
        userControlThirdPerson.state.skill = true;
        roleState = RoleState.skilling;
        MainGameUIManager.Instance.UseSkill();
        // Both input and skills stay blocked once the skill starts. SkillEndingEvent clears
        // inputBlock; the skill cooldown clears skillBlock.
        inputBlock = true;
        skillBlock = true;
        GameAudioManager.PlayBGM("skill1_player" + UIManager.playerInfo.character);
    }
    //Anim
    public void SkillEndingEvent()
    {
        // Runs at the skill's end: it restores character 1's gun, returns to idle and frees input,
        // while skillBlock stays set.
        if (UIManager.playerInfo.character == 1)
        {
            blade.SetActive(false);
            weapons.GetChild(Data.PrimaryWeapon.ID - 1).gameObject.SetActive(true);
        }
        roleState = RoleState.idle;
        inputBlock = false;
    }
    /// <summary>
    /// Clears both the skill request and the animator's pending Skill trigger.
    /// </summary>
    public void InputSkillCancel()
    {
        characterAnimationThirdPerson.animator.ResetTrigger("Skill");
        userControlThirdPerson.state.skill = false;
    }
    /// <summary>
    /// Camera shake is skipped when isShowByUI is set.
    /// </summary>
    public void SkillStartShake()
    {
        if (!isShowByUI)
        {
            LevelManager.Instance.sceneCamera.StartShake(10, 0.1f);
        }
    }
    public void SkillStopShake()
    {
        if (!isShowByUI)
        {
            LevelManager.Instance.sceneCamera.StopShake();
        }
    }
    #endregion
    /// <summary>
    /// Skill damage ignores defense and dodge: AttackDamage / AttackSpeed / 12 × skillRate × (1 +
    /// map id / 10)², × 2.5 for gun 1. For example, 120 / 0.5 / 12 = 20, × 4 on map 10 = 80, and
    /// 200 with gun 1. The result is also stored in skillDamage.
    /// </summary>
    public float GetRealAttackDamage(DAMAGE_TYPE_ENUM damageType, float enemyDefense, float enemyDodge, out bool isCrticalStrike)
    {
        if (damageType == DAMAGE_TYPE_ENUM.damage_type_skill)
        {
            isCrticalStrike = false;
            float multi = stGun_primary.gun == 1 ? 2.5f : 1f;
            skillDamage = Data.PrimaryWeapon.AttackDamage / Data.PrimaryWeapon.AttackSpeed / 12f * skillRate[UIManager.playerInfo.character - 1] * Mathf.Pow((1 + LevelManager.Instance.stMap.id / 10f), 2) * multi;
            return skillDamage;
        }
        // The hit chance in percent is 100 − (10 + dodge) / (10 × HitRating): dodge 10 with
        // HitRating 2 gives 99.
        var isHit = Random.Range(0f, 100f) <= (100 - (10 + enemyDodge) / (10 * Data.PrimaryWeapon.HitRating));
        if (isHit)
        {
            float atk = Data.PrimaryWeapon.AttackDamage;
            // With atk 100, Lethality 70 and defense 50, penetration is 5 and the base is 100 ×
            // 100 / 150 + 5 ≈ 71.7. Stability 10 spreads this by ±50 %, and a crit multiplies it
            // by 1.2 + CrticalStrikeDamage / 100.
            float penetration = (Data.PrimaryWeapon.Lethality - enemyDefense) / 4;
            float weaponStability = 1 + Random.Range(-5f / Data.PrimaryWeapon.Stability, 5f / Data.PrimaryWeapon.Stability);
            // The crit chance in percent is CrticalStrike × 0.15.
            isCrticalStrike = Random.Range(0f, 100f) <= Data.PrimaryWeapon.CrticalStrike * 0.15f;
            float weaponCrit = isCrticalStrike ? (1.2f + Data.PrimaryWeapon.CrticalStrikeDamage * 0.01f) : 1;
            float damage = (100 * atk / (100 + enemyDefense) + penetration) * weaponStability * weaponCrit;
            // A weapon ranked below the map id loses 25 % per step, with a floor of 25 %; a rank
            // at or above the map id gives no bonus. Rank 3 on map 5 gives 0.5.
            damage *= Mathf.Clamp(1 + (Data.PrimaryWeapon.Rank - LevelManager.Instance.stMap.id) * 0.25f, 0.25f, 1);
            // A hit deals at least 1; a miss returns 0.
            damage = damage <= 1 ? 1 : damage;
            return damage;
        }
        isCrticalStrike = false;
        return 0;
    }
    /// <summary>
    /// 主角受到的伤害
    /// </summary>
    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType = DAMAGE_TYPE_ENUM.damage_type_normal)
    {
        // Hits are ignored before the game starts, after it ends, when dead or at 0 hp, while
        // invincible time remains, and during a skill. Otherwise a roll of 1 to 100 above Dodge
        // hits, so Dodge 20 hits 80 % of the time. Defense scales damage by 100 / (Defense + 100),
        // truncated to at least 1: 50 damage against Defense 25 deals 40. A dodge shows a 0.
        if (!LevelManager.gameIsBegin || LevelManager.gameIsOver)
        {
            return;
        }
        if (isDead)
        {
            return;
        }
        if (Data.Hp <= 0)
        {
            return;
        }
        if (invincible && invincibleTime > 0)
        {
            return;
        }
        if (roleState != RoleState.skilling)
        {
            if (Random.Range(1, 101) > Data.Dodge)
            {
                int hurtValue = (int)(damage * (1 - (Data.Defense) / (Data.Defense + 100f)));
                if (hurtValue <= 0)
                {
                    hurtValue = 1;
                }
                FontCreate.Instance.ShowNumber(hurtValue, FONT_TYPE_ENUM.font_type_playerTakeDamageNumber, gameObject);
                Data.Hp -= hurtValue;
                if (Data.Hp < 0)
                {
                    Data.Hp = 0;
                }
                hpBar.UpdateHp((float)Data.Hp / Data.MaxHp);
                MainGameUIManager.Instance.UpdateTatget3((float)Data.Hp / Data.MaxHp);
                if (Data.Hp <= 0)
                {
                    Die();
                }
            }
            else
            {
                FontCreate.Instance.ShowNumber(0, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
            }
        }
    }
    /// <summary>
    /// Runs once per death; the optional trigger is kept so that Reborn can move the player to its
    /// rebornPos. It mutes the music, plays the character's death sound, zeroes hp, clears move,
    /// jump, reload and crouch, raises die and puts the level into S_Waiting.
    /// </summary>
    public void Die(DeadTrigger _deadTrigger = null)
    {
        if (isDead)
        {
            return;
        }
        if (GameAudioManager.bgm)
        {
            GameAudioManager.bgm.mute = true;
        }
        GameAudioManager.PlayBGM("death_player" + UIManager.playerInfo.character);
        isDead = true;
        deadTrigger = _deadTrigger;
        hpBar.gameObject.SetActive(false);
        Data.Hp = 0;
        userControlThirdPerson.state.move = Vector3.zero;
        userControlThirdPerson.state.jump = false;
        userControlThirdPerson.state.reload = false;
        userControlThirdPerson.state.crouch = false;
        userControlThirdPerson.state.die = true;
        LevelManager.Instance.dieTime = Time.time;
        LevelManager.Instance.GameState = Game_State_Enum.S_Waiting;
        LevelManager.Instance.sceneCamera.Die();
    }
    /// <summary>
    /// Reverses Die: restores full hp and the hp bar, ends invincibility, moves to the stored
    /// trigger's reborn point if the death came from one, repositions the left air wall, spawns the
    /// reborn effect, returns the level to S_Normal and unmutes the music.
    /// </summary>
    public void Reborn()
    {
        userControlThirdPerson.state.die = false;
        userControlThirdPerson.state.reborn = true;
        isDead = false;
        Idle();
        Data.Hp = Data.MaxHp;
        hpBar.gameObject.SetActive(true);
        hpBar.UpdateHp(1);
        MainGameUIManager.Instance.UpdateTatget3(1);
        invincible = false;
        invincibleTime = 0;
        if (deadTrigger != null)
        {
            transform.position = deadTrigger.rebornPos.position;
            deadTrigger = null;
        }
        LevelManager.Instance.sceneManager.leftAirWall.RePosition();
        playerSpawnPool.Spawn("Effect_ReBorn").position = transform.position;
        LevelManager.Instance.GameState = Game_State_Enum.S_Normal;
        if (GameAudioManager.bgm)
        {
            GameAudioManager.bgm.mute = false;
        }
        LevelManager.Instance.sceneCamera.Reborn();
    }
    /// <summary>
    /// Adds a truncated fraction of MaxHp, capped at MaxHp: MaxHp 500 with rate 0.3 adds 150. The
    /// heal effect is spawned from the enemy pool.
    /// </summary>
    public void AddHp(float rate)
    {
        Data.Hp += (int)(Data.MaxHp * rate);
        if (Data.Hp >= Data.MaxHp)
        {
            Data.Hp = Data.MaxHp;
        }
        LevelManager.Instance.enemySpawnPool.Spawn("Effect_AddHp").position = transform.position;
        hpBar.UpdateHp((float)Data.Hp / Data.MaxHp);
        MainGameUIManager.Instance.UpdateTatget3((float)Data.Hp / Data.MaxHp);
    }
    /// <summary>
    /// Starts invincibility for time seconds; InvincibleTime counts it down every frame.
    /// </summary>
    public void Invincible(float time, bool needInvincibleEffect = false)
    {
        invincible = true;
        invincibleTime = time;
    }
    IEnumerator InvincibleEffect(float time)
    {
        float invincibleEffectStartTime = Time.time;
        while (Time.time - invincibleEffectStartTime <= time)
        {
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// When the countdown runs out it clamps the time at 0 and clears the flag.
    /// </summary>
    void InvincibleTime()
    {
        if (invincible && invincibleTime > 0)
        {
            invincibleTime -= Time.deltaTime;
            if (invincibleTime <= 0)
            {
                invincibleTime = 0;
                invincible = false;
            }
        }
    }
    /// <summary>
    /// The keyboard mapping applies only while input is free: A and D move at half strength, S
    /// crouches, the left mouse button fires, G swaps weapons, Q throws a grenade, 1 heals to full,
    /// 5 shakes the camera, E plays the reload animation and T casts the skill.
    /// </summary>
    void InputTest()
    {
        if (inputBlock)
        {
            return;
        }
        if (Input.GetKey(KeyCode.A))
        {
            InputJoystick(Vector2.left * 0.5f);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            InputJoystick(Vector2.right * 0.5f);
        }
        else if (Input.GetKey(KeyCode.S))
        {
            InputJoystick(Vector2.down * 1);
        }
        else
        {
            InputJoystick(Vector2.zero);
        }
        if (Input.GetMouseButton(0))
        {
            InputAttack();
        }
        else
        {
            InputAttackCancel();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            ChangeWeapon();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Grenade();
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            AddHp(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            LevelManager.Instance.sceneCamera.StartShake(2, 0.25f);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            StartCoroutine(ReloadAnimation());
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            InputSkill();
        }
    }
    public enum DebuffType
    {
        DebuffType_Nothing,
        DebuffType_Hurt,
        DebuffType_Stuned,
        DebuffType_Paralysis,
        DebuffType_Burn,
    }
}
