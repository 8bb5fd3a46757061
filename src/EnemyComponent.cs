/*
 * Base for enemy scripts: lazily cached accessors for the transform, collider, rigidbody and
 * Animator, the facing flag, and the Animator parameter names used by subclasses.
 */
using UnityEngine;

public class EnemyComponent : MonoBehaviour {

	protected Transform m_Transform;//自己的trans
	/// <summary>
	/// Public so it can be set from outside, as EnemyAirAI.Awake does; MCollider only looks one up
	/// while it is null.
	/// </summary>
	public Collider m_Collider;//自己的碰撞体
	protected Rigidbody m_Rigidbody;//自己的刚体
	protected Animator m_Animator;//自己的Animator
	[SerializeField]
  	protected Enemy_Direction m_Direction= Enemy_Direction.enemy_dir_left;//方向标示位

	public Transform MTransform
	{ get
		{
			if ((m_Transform == null))
			{
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	public Collider MCollider
	{ get
		{
			// Each getter runs GetComponent only while its field is null, so the first call
			// fetches and later calls reuse the result.
			if ((m_Collider == null))
			{
				m_Collider = GetComponent <Collider>();
			}
			return m_Collider;
		}
	}
	public Rigidbody MRigidbody
	{ get
		{
			if ((m_Rigidbody == null))
			{
				m_Rigidbody = GetComponent <Rigidbody>();
			}
			return m_Rigidbody;
		}
	}
	public Enemy_Direction MDirection
	{ get
		{
			return m_Direction;
		} set
		{
			m_Direction = value;
		}
	}
	public Animator MAnimator
	{ get
		{
			if ((m_Animator == null))
			{
				m_Animator = GetComponent <Animator>();
			}
			return m_Animator;
		}
	}


	/// <summary>
	/// ani_MoveSpeed is set as a float (1 walking, 0 stopped), while ani_Idle, ani_Attack1, ani_Die
	/// and ani_Jump are fired with SetTrigger.
	/// </summary>
	public readonly string ani_Idle= "idle";//闲置
	public readonly string ani_IdleShoot= "idle_shoot";//闲置开枪
	public readonly string ani_IdleSpecial= "idle_special";//闲置特殊
	public readonly string ani_Showup= "showup";//出场
	public readonly string ani_MoveSpeed= "speed";//移动
	public readonly string ani_MoveSpecial= "move_special";//移动特殊
	public readonly string ani_Jump= "jump";//跳动
	public readonly string ani_Patrol= "patrol";//巡逻
	public readonly string ani_Attack1= "attack1";//攻击1 近战攻击
	public readonly string ani_Attack2= "attack2";//攻击2 冲刺攻击
	public readonly string ani_Attack3= "attack3";//攻击3
	public readonly string ani_Attack4= "attack4";//攻击4
	public readonly string ani_Attack5= "attack5";//攻击5
	public readonly string ani_Hurt= "hurt";//受伤
	public readonly string ani_Die= "die";//死亡
	public readonly string ani_DieHeadShot= "die_headshot";//爆头致命一击死亡
	public readonly string ani_Explosion= "explosion";//爆炸
	public readonly string ani_Showup1= "showup1";//出场第一段动态
	public readonly string ani_Showup2= "showup2";//出场第二段动态
	public readonly string ani_ShowupDone= "showup_done";//出场完成


}
