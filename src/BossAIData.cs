/*
 * Per-boss data component that holds the enemy data record, death and invincibility flags, wall
 * distances and effect anchors. On Awake it merges the boss's renderers into one skinned mesh.
 * Damage applies hits and heals to Data.Hp with clamping and returns the amount applied. OnHurt
 * flashes the merged materials, and OnBurning keeps one burning effect attached under
 * Bullet4ExplosionRoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalOpus.MB.Core;

//数据层
public class BossAIData : MonoBehaviour
{
    public Boss_Type_Enum bossIndex;
    private List<Material> materials = new List<Material>();
    //怪物的数据
    public GameDataEnemy Data;
    public bool isCreate;
    public bool isDeadEffect;
    public bool isDead;
    public Transform center;                //攻击时生成物的中心点

    //NPC的状态
    public bool invincible;

    public float distance;
    /// <summary>
    /// Read by BossAIBase.RunEvent, which turns the boss when the distance on its facing side is
    /// 0.5 or less.
    /// </summary>
    public float leftDistance;
    public float rightDistance;

    /// <summary>
    /// OnHurt swaps the emission between black, no glow, and 0.4 grey, a light flash.
    /// </summary>
    private Color normalColor = new Color(0, 0, 0);
    private Color hurtColor = new Color(0.4f, 0.4f, 0.4f);

    public Bullet4Explosion burning;
    public Transform Bullet4ExplosionRoot;

    private void Awake()
    {
        // Runs in Awake so materials is filled before any OnHurt.
        MeshBaker();
    }

    void MeshBaker()
    {
        //记录boss的MB3_MeshBaker组件
        MB3_MeshBaker currentMb = gameObject.AddComponent<MB3_MeshBaker>();
        //需要合并的子物体列表
        List<GameObject> suBodyList = new List<GameObject>();
        //记录boss身上的MeshRenderer
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        //记录boss身上的SkinnedMeshRenderer
        SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        //收集具有MeshRenderer组件的子物体（排除血条和Bacthing_Pass标签），添加到需要合并的子物体列表中
        foreach (MeshRenderer mr in meshRenderers)
        {
            // Children whose name contains hp or whose tag contains Bacthing_Pass keep their own
            // renderers and are left out of the merge.
            if(!mr.name.Contains("hp") && !mr.tag.Contains("Bacthing_Pass"))
            {
                suBodyList.Add(mr.gameObject);
            }
        }
        //收集具有SkinnedMeshRenderer组件的子物体（排除血条和Bacthing_Pass标签），添加到需要合并的子物体列表中
        foreach (SkinnedMeshRenderer smr in skinnedMeshRenderers)
        {
            if (!smr.name.Contains("hp") && !smr.tag.Contains("Bacthing_Pass"))
            {
                suBodyList.Add(smr.gameObject);
            }
        }
        //MB3_MeshBaker下配置渲染模式为SkinnedMeshRenderer
        currentMb.meshCombiner.renderType = MB_RenderType.skinnedMeshRenderer;
        //将列表中的物体添加到合并列表
        currentMb.AddDeleteGameObjects(suBodyList.ToArray(), null, true);
        //执行合并
        currentMb.Apply();
        //获取生成的合并网格
        GameObject GO_Mb = GameObject.Find(name+ "-mesh-mesh");
        // If no object is found under the name built from this object's name, nothing below runs.
        // materials stays empty, OnHurt then has nothing to flash, and the baker component stays
        // attached.
        if (GO_Mb)
        {
            //获取生成的合并网格的父物体
            Transform emptyForGameObject = GO_Mb.transform.parent;
            //设置合并网格的名称
            GO_Mb.name = name + "CombinedMesh";
            SkinnedMeshRenderer skinnedMeshRenderer = GO_Mb.GetComponent<SkinnedMeshRenderer>();
            // The merged renderer skips motion vectors, probes and shadows and keeps updating when
            // offscreen.
            skinnedMeshRenderer.skinnedMotionVectors = false;
            skinnedMeshRenderer.updateWhenOffscreen = true;
            skinnedMeshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            skinnedMeshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            skinnedMeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            skinnedMeshRenderer.receiveShadows = false;
            skinnedMeshRenderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
            skinnedMeshRenderer.allowOcclusionWhenDynamic = false;
            //记录合并后的材质，用于受伤闪烁
            materials = new List<Material>(skinnedMeshRenderer.materials);
            // Moved under the boss before its generated parent is destroyed, so the merged mesh
            // survives that Destroy.
            GO_Mb.transform.SetParent(transform);
            //清除一个空物体
            Destroy(emptyForGameObject.gameObject);
            //清除合并网格组件
            Destroy(currentMb);
        }
    }

    public void Build(StEnemy stEnemy)
    {
        Data.SetEnemyData(stEnemy);
        OnInit();
    }

    private void OnInit()
    {
    }

    /// <summary>
    /// boss燃烧
    /// </summary>
    /// <param name="explosion">生成的粒子的name</param>
    public void OnBurning(string explosion)
    {
        if (burning == null)
        {
            // With no effect yet, one is spawned from the player pool and built. It is placed at
            // Bullet4ExplosionRoot's origin with scale 1, because SetParent with false keeps the
            // zero position as its local position.
            burning = PlayerController.playerSpawnPool.Spawn(explosion, Vector3.zero, Quaternion.identity).GetComponent<Bullet4Explosion>();
            burning.Build();
            burning.transform.SetParent(Bullet4ExplosionRoot, false);
            burning.transform.localScale = Vector3.one;
        }
        //燃烧的粒子存在
        else
        {
            //粒子已释放则重新生成
            if (burning.isRelease)
            {
                // A released effect is let go and replaced, while a live one is restored, so a
                // second copy is never spawned beside it.
                burning.ReleaseImmediate();
                burning = PlayerController.playerSpawnPool.Spawn(explosion, Vector3.zero, Quaternion.identity).GetComponent<Bullet4Explosion>();
                burning.Build();
                burning.transform.SetParent(Bullet4ExplosionRoot, false);
                burning.transform.localScale = Vector3.one;
            }
            else
            {
                burning.Restore();
            }
        }
    }

    /// <summary>
    /// 受伤动画
    /// </summary>
    public IEnumerator OnHurt()
    {
        foreach (Material item in materials)
        {
            item.SetColor("_Emission", hurtColor);
            item.SetColor("_EmissionColor", hurtColor);
        }
        // The flash lasts 0.2 seconds, after which both emission properties go back to black.
        yield return new WaitForSeconds(0.2f);
        foreach (Material item in materials)
        {
            item.SetColor("_Emission", normalColor);
            item.SetColor("_EmissionColor", normalColor);
        }
    }

    /// <summary>
    /// 追击到玩家
    /// </summary>
    public void OnTarget()
    {
    }

    /// <summary>
    /// 丢失玩家
    /// </summary>
    public void OnTargetLost()
    {
    }

    /// <summary>
    /// return实际扣除的伤害值
    /// </summary>
    /// <param name="damage"></param>
    public int Damage(int damage)
    {
        //为负整数时则回血
        if (damage >= 0)
        {
            //若扣的血数值大于剩余血量值，则直接扣至剩余的血量
            if (damage > Data.Hp)
            {
                // For example, with Hp 30 and damage 50, Hp becomes 0 and 30 is returned.
                int tempHp = Data.Hp;
                Data.Hp = 0;
                return tempHp;
            }
            Data.Hp -= damage;
            return damage;
        }
        else
        {
            //若加血的数量+当前血量 大于等于 最大血量  则只补至最大血量
            if (Data.Hp - damage >= Data.MaxHp)
            {
                // Negative damage heals. With Hp 80, MaxHp 100 and damage -30, Hp - damage is 110,
                // which is at least 100, so Hp becomes 100 and 80 - 100 = -20 is returned.
                damage = Data.Hp - Data.MaxHp;
                Data.Hp = Data.MaxHp;
                return damage;
            }
            // Below the cap, for example Hp 50 and damage -10, Hp becomes 60 and -10 is returned.
            Data.Hp -= damage;
            return damage;
        }
    }
}
