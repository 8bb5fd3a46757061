using System;

[Serializable]
public class GameDataEnemy {
	/// 攻击力
	public float AttackDamage;
	/// 血量
	public int Hp;
	/// 血量上限
	public int MaxHp;
	/// 防御
	public float Defense;
	/// 闪避
	public float Dodge;
	/// 攻击间隔
	public float AttackSpeed;
	/// 移动速度
	public float MovementSpeed;
	/// 警戒距离X
	public float WarningDistanceX;
	/// 警戒距离Y
	public float WarningDistanceY;
	/// 攻击距离
	public float AttackDistance;
	/// 死亡时间
	public float DeadTime;
	/// build id
	public int Build;
	/// 掉落类型
	public Enemy_Drop_Type enemyDropType;
	
	public void SetEnemyData(StEnemy stEnemy, float bossRate = 1)
	{
		// A nonzero AttackDamage marks data that is already set, so later calls only rescale HP.
		if (AttackDamage == 0)
		{
			AttackDamage = stEnemy.attackdamage * LevelManager.Instance.stMap.enemyAttackRatio;
			Hp = (int)(stEnemy.hp * LevelManager.Instance.stMap.enemyHpRatio * bossRate);
			MaxHp = Hp;
			Defense = stEnemy.defense * LevelManager.Instance.stMap.enemyDefenseRatio;
			AttackSpeed = stEnemy.attackspeed;
			MovementSpeed = stEnemy.movementspeed;
			Dodge = stEnemy.dodge;
			WarningDistanceX = stEnemy.warningdistanceX;
			WarningDistanceY = stEnemy.warningdistanceY;
			AttackDistance = stEnemy.attackdistance;
			DeadTime = stEnemy.deadtime;
			Build = stEnemy.build;
			enemyDropType = stEnemy.enemyDropType;
		}
		else
		{
			Hp = (int)(stEnemy.hp * LevelManager.Instance.stMap.enemyHpRatio * bossRate);
			MaxHp = Hp;
		}
	}
}
