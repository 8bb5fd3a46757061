/*
 * Spawns the current character's skill effects from the player spawn pool and tracks some of them.
 * Generic skill effects and skill-2 projectiles are kept in lists, so they can later be hidden or
 * exploded by index. Skill 4 and skill 6 effects are spawned untracked. Prefab names are built
 * from the character number, and facing left rotates effects 180 degrees around the up axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerFx : MonoBehaviour
{
    private List<FxBase> playerSkillFx = new List<FxBase>();
    private List<PlayerSkill02> playerSkill2Fx = new List<PlayerSkill02>();
    private List<Transform> skill4Pos = new List<Transform>();
    private Vector3 shootPos;

    private void Start()
    {
        // Only character 4 collects bone transforms. For other characters skill4Pos stays empty,
        // and ShowPlayerSkill4Fx spawns nothing.
        if (UIManager.playerInfo.character == 4)
        {
            skill4Pos.Add(transform.Find("Bone018"));
            skill4Pos.Add(transform.Find("Bone014"));
            skill4Pos.Add(transform.Find("Bone014(mirrored)"));
        }
    }

    public void ShowPlayerSkillFx()
    {
        // The "00" format pads the character number, so character 2 spawns "prefab_fx_skill_02".
        var fx = PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_" + UIManager.playerInfo.character.ToString("00"),
            transform.position, PlayerController.curPlayer.curDirection == PlayerDirection.left ? Quaternion.Euler(Vector3.up*180f) : Quaternion.identity);
        playerSkillFx.Add(fx.GetComponent<FxBase>());
        playerSkillFx[playerSkillFx.Count - 1].OnSpawn();
    }

    public void ShowPlayerSkill2Fx(int skill2Index)
    {
        // Spawns half a unit above the normal shoot position, with z forced to 0.
        var fx = PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_" + UIManager.playerInfo.character.ToString("00"),
            new Vector3(PlayerController.curPlayer.normalShootPos.position.x, PlayerController.curPlayer.normalShootPos.position.y + 0.5f,0f), Quaternion.identity);
        playerSkill2Fx.Add(fx.GetComponent<PlayerSkill02>());
        // The index is passed on and scales the projectile's horizontal launch force.
        playerSkill2Fx[playerSkill2Fx.Count - 1].OnSpawn(skill2Index);
    }

    public void ExplodePlayerSkill2(int skill2Index)
    {
        // skill2Index is 1-based: index 1 explodes the first skill-2 projectile spawned since the
        // last HidePlayerSkillFx cleared the list.
        playerSkill2Fx[skill2Index - 1].Explode();
    }

    public void ShowPlayerSkill4Fx()
    {
        for (var i = 0; i < skill4Pos.Count; i++)
        {
            // One effect is spawned at each collected bone.
            var fx = PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_04",
                skill4Pos[i].position, PlayerController.curPlayer.curDirection == PlayerDirection.left ? Quaternion.Euler(Vector3.up*180f) : Quaternion.identity);
            fx.GetComponent<FxBase>().OnSpawn();
        }
    }
    public void ShowPlayerSkill6Fx()
    {
        var fx = PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_06",transform.position, Quaternion.identity);
        fx.GetComponent<FxBase>().OnSpawn(transform.parent);
    }

    public void HidePlayerSkillFx()
    {
        for (var i = 0; i < playerSkillFx.Count; i++) playerSkillFx[i].OnHide();

        playerSkillFx.Clear();
        // Skill-2 entries are dropped here without calling OnHide on them.
        playerSkill2Fx.Clear();
    }
}
