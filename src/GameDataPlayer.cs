/*
 * Builds the player's stats and one or two weapons from static gun data, upgrade data and bullet
 * data. GameDataWeapon raises each scaled stat by a fixed amount per upgrade level, and that
 * amount depends on the gun's quality.
 */
using System;
using UnityEngine;

[Serializable]
public class GameDataPlayer
{
	public GameDataWeapon PrimaryWeapon;
	public GameDataWeapon AssistantWeapon;
	/// 血量
	public int Hp;
	/// 血量上限
	public int MaxHp;
	/// 防御
	public float Defense;
	/// 闪避
	public float Dodge;
	
	public GameDataPlayer(int hp, float defense, float dodge, int bullet, StGun primaryStGun, DyGun primaryDyGun, StGun assistantStGun, DyGun assistantDyGun, DyBullet dyBullet_primary, DyBullet dyBullet_assistant)
	{
		Hp = hp;
		MaxHp = hp;
		Defense = defense;
		Dodge = dodge;
		
		// When there is no primary gun, the assistant gun becomes the primary weapon and the
		// assistant slot is left empty.
		if (primaryStGun == null)
		{
			PrimaryWeapon = new GameDataWeapon(assistantStGun, assistantDyGun, bullet, dyBullet_assistant);
			AssistantWeapon = null;
		}
		else if (assistantStGun == null)
		{
			PrimaryWeapon = new GameDataWeapon(primaryStGun, primaryDyGun, bullet, dyBullet_primary);
			AssistantWeapon = null;
		} else {
			PrimaryWeapon = new GameDataWeapon(primaryStGun, primaryDyGun, bullet, dyBullet_primary);
			AssistantWeapon = new GameDataWeapon(assistantStGun, assistantDyGun, bullet, dyBullet_assistant);
		}
	}
}

[Serializable]
public class GameDataWeapon
{
	/// id
	public int ID;
	/// 攻击力
	public float AttackDamage;
	/// 命中
	public float HitRating;
	/// 杀伤
	public float Lethality;
	/// 暴击
	public float CrticalStrike;
	public float CrticalStrikeDamage;
	/// 子弹数
	public int BulletCount;
	public int CurBulletCount;
	public int MaxBulletCount;
	/// 弹仓数
	public float ReloadTime;
	/// 稳定性
	public float Stability;
	/// 火力
	public float Power;
	/// 攻击频率
	public float AttackSpeed;
	/// 射程
	public float Range;
	/// 军衔等级
	public float Rank;

	public GameDataWeapon(StGun stGun, DyGun dyGun, int bullet, DyBullet dyBullet)
	{
		// Each level above 1 adds 6 at quality 4, 4 at quality 3 and 2 at any other quality. For
		// example, attack 50 at quality 3 and level 5 gives 50 + 4 * 4 = 66.
		int addSubtrack = stGun.quality == 4 ? 6 : (stGun.quality == 3 ? 4 : 2);
		// Without upgrade data every stat is 0, but the quality is still read from stGun.
		ID = dyGun != null ? stGun.id : 0;
		AttackDamage = dyGun != null ? stGun.attackdamage + (dyGun.level - 1) * addSubtrack : 0;
		HitRating = dyGun != null ? stGun.hitrating + (dyGun.level - 1) * addSubtrack : 0;
		Lethality = dyGun != null ? stGun.lethality + (dyGun.level - 1) * addSubtrack : 0;
		CrticalStrike = dyGun != null ? stGun.criticalstrike + (dyGun.level - 1) * addSubtrack : 0;
        CrticalStrikeDamage = dyGun != null ? stGun.criticalstrikedamage + (dyGun.level - 1) * addSubtrack : 0;
		// The boosted count is halved with integer division before the extra bullets are added.
		// For example, 31 at quality 2 and level 3 gives (31 + 4) / 2 = 17, plus bullet.
		BulletCount = dyGun != null ? ((stGun.bulletcount + (dyGun.level - 1) * addSubtrack) / 2) + bullet : 0;
		CurBulletCount = dyGun != null ? BulletCount : 0;
		MaxBulletCount = dyGun != null ? BulletCount : 0;
		// A higher boosted reload stat gives a shorter time: a value of 24 at quality 4 and level
		// 2 becomes 90 / 30 = 3.
		ReloadTime = dyGun != null ? 90 / (stGun.reloadtime + (dyGun.level - 1) * addSubtrack) : 0;
		Stability = dyGun != null ? stGun.stability + (dyGun.level - 1) * addSubtrack : 0;
		// Power, AttackSpeed, Range and Rank do not grow with level.
		Power = dyGun != null ? stGun.power : 0;
		// AttackSpeed is 15 divided by the gun's value, so 5 gives 3. Range is a tenth of the
		// gun's value, so 120 gives 12.
		AttackSpeed = dyGun != null ? 15f / stGun.attackspeed : 0;
		Range = dyGun != null ? stGun.range / 10f : 0;
		Rank = dyGun != null ? stGun.rank : 0;
	}
}
