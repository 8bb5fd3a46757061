/*
 * Stores one float per buff type and counts the coins, diamonds and Sp the player has gained. The
 * indexer creates its dictionary on first use and returns either the stored value or a default for
 * that type. AddCoin scales each coin gain by the E_Coin value it reads from the level's
 * BuffManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buff类型
/// E开头为环境类buff
/// A开头为角色类buff
/// L开头为限时类buff
/// </summary>
public class BuffEntity
{
    public Buff_Type_Enum BuffType { get; set; }
    public float Value { get; set; }
    public BuffEntity(Buff_Type_Enum type, float value) {
        BuffType = type;
        Value = value;
    }
}

public class BuffManager : MonoBehaviour {
    private Dictionary<Buff_Type_Enum, BuffEntity> buffs;
    /// <summary>
    /// A type that was never set reads as 100 for E_Coin, E_Diamond and E_Sp, and as 0 for every
    /// other type. Setting a type again replaces its entry, so only the last value is kept.
    /// </summary>
    public float this[Buff_Type_Enum type] {
        get
        {
            float value = 0;
            if (buffs == null)
            {
                buffs = new Dictionary<Buff_Type_Enum, BuffEntity>();
            }
            if (!buffs.ContainsKey(type))
            {
                switch (type)
                {
                    case Buff_Type_Enum.E_EnemyAttackRatio:
                    case Buff_Type_Enum.E_EnemyHpRatio:
                    case Buff_Type_Enum.E_EnemyDefenseRatio:
                        value = 0;
                        break;
                    case Buff_Type_Enum.E_Coin:
                    case Buff_Type_Enum.E_Diamond:
                    case Buff_Type_Enum.E_Sp:
                        value = 100;
                        break;
                }
            }
            else
            {
                value = buffs[type].Value;
            }
            return value;
        }
        set
        {
            if (buffs == null)
            {
                buffs = new Dictionary<Buff_Type_Enum, BuffEntity>();
            }
            if (!buffs.ContainsKey(type)) {
                buffs.Add(type, new BuffEntity(type, value));
            }
            else {
                buffs[type] = new BuffEntity(type, value);
            }
        }
    }
    
    public int Coin { get; private set; }
    public void AddCoin(int coin) {
        // The E_Coin value is a percentage, so an unset buff of 100 leaves the gain unchanged. For
        // example, 15 coins with a buff of 150 gives 15 * 150 / 100 = 22.5, and the cast truncates
        // that to 22.
        Coin += (int)(coin * LevelManager.Instance.buffManager[Buff_Type_Enum.E_Coin] / 100);
    }
    
    public int Diamond { get; private set; }
    public void AddDiamond(int diamond) {
        this.Diamond += diamond;
    }
    
    public int Sp { get; private set; }
    public void AddSp(int sp) {
        Sp += sp;
    }
}
