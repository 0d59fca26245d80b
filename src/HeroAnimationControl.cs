/*
 * Drives a hero's sprite-frame animation and its projectiles. The frame methods build sprite names
 * from heroname, so InitHero should run first to set the name and, for Anna, load the missile
 * prefab. On attack2 frame 3, HeroAttack2 spawns one or two missiles under the MissilePoint child
 * and starts movemissile. That coroutine flies them to their targets and then has the sibling
 * MatchSkillAnimation apply damage and hit reactions. The code relies on a fixed hierarchy: the
 * hero's MatchHeroInfo is two parents up, the team node is three up, and TwoTeam is under the
 * fourth.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

/// <summary>
/// Hero animation control.
/// </summary>
public class HeroAnimationControl : MonoBehaviour {
	// 英雄名字
	public string heroname;
	// 是否需要匹配大小
	public bool Match;
	// 英雄攻击类型
	public int AttackType;
	// 英雄导弹个数
	int missileNum = 1;
	/// <summary>
    /// 英雄导弹个数
    /// </summary>
    /// <value>The missile number.</value>
	public int MissileNum
	{
		set
		{
			missileNum = value;
		}
		get
		{
			return missileNum;
		}
	}
	// 动画播放器
	Animator ani;
	// 导弹物体
	GameObject Missile;
	/// <summary>
    /// 初始化英雄
    /// </summary>
    /// <param name="heroname">Heroname.</param>
    public void InitHero(string heroname)
    {
		this.heroname = heroname;

		// The name checks are independent; a name matching none of them leaves AttackType and
		// Missile unchanged.
		if(heroname == "Jeffrey")
		{
			AttackType = 0;
		}
		// 如果是安娜
		if(heroname == "Anna")
		{
			AttackType = 1;
			Missile = Resources.Load<GameObject>("UIPrefab/Missile");
		}
		// 如果是KATE
		if(heroname == "Kate")
		{
			AttackType = 2;
		}
	}

	public void SetWidth()
	{
		// Only heroes with Match set get their UISprite width forced to 84.
		if(Match)
		{
			GetComponent<UISprite>().width = 84;
		}
	}

	/// <summary>
    /// Heroes the idle.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void HeroIdle(int id)
    {
		// Frame names follow name_state_id; for example, Anna with id 2 gives Anna_idle_2. An
		// empty name leaves the sprite unchanged.
		if(heroname != string.Empty)
		{
			// 设置要设置的idle动画
			GetComponent<UISprite>().spriteName = heroname + "_idle_" + id;
		}
	}

	/// <summary>
    /// Heroes the run.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void HeroRun(int id)
    {
		if(heroname != string.Empty)
		{
			// 设置要设置的run动画
			GetComponent<UISprite>().spriteName = heroname + "_run_" + id;
		}
	}

	/// <summary>
    /// Heroes the attack1.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void HeroAttack1(int id)
    {
		if(heroname != string.Empty)
		{
			// 设置要设置的attack1动画
			GetComponent<UISprite>().spriteName = heroname + "_attack1_" + id;
		}
	}

	/// <summary>
    /// Heroes the attack2.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void HeroAttack2(int id)
    {
		if(heroname != string.Empty)
		{
			// 设置要设置的attack2动画
			GetComponent<UISprite>().spriteName = heroname + "_attack2_" + id;
			// Frame 3 is the release frame, but missiles spawn only if the prefab was loaded.
			if(id == 3 && Missile != null)
			{
				// IsAttackAllEnemy on the hero's MatchHeroInfo selects the two-missile volley;
				// either volley clears it, so the next shot defaults to one missile.
				if(transform.parent.parent.GetComponent<MatchHeroInfo>().IsAttackAllEnemy == true)
				{
					// TwoTeam must be a direct child of the great-great-grandparent, because
					// Transform.Find returns null otherwise and reading gameObject throws.
					GameObject twoteam = gameObject.transform.parent.parent.parent.parent.Find("TwoTeam").gameObject;
					GameObject enemy1 = GameUtility.FindDeepChild<MatchHeroInfo>(twoteam, "Hero1").gameObject;
					MatchHeroInfo e1info = enemy1.GetComponent<MatchHeroInfo>();
					GameObject enemy2 = GameUtility.FindDeepChild<MatchHeroInfo>(twoteam, "Hero2").gameObject;
					MatchHeroInfo e2info = enemy2.GetComponent<MatchHeroInfo>();
					// Both enemies must be in MatchState.Move; otherwise control falls through to
					// the single-missile path, which still clears the flag.
					if(e1info.nowState == MatchState.Move && e2info.nowState == MatchState.Move)
					{
						MissileNum = 2;
						// 创建导弹对象
						GameObject ms = Instantiate(Missile, GameUtility.FindDeepChild(gameObject, "MissilePoint").transform.position, Quaternion.identity) as GameObject;
						ms.transform.SetParent(GameUtility.FindDeepChild(gameObject, "MissilePoint").transform);
						ms.transform.localScale = new Vector3(1, 1, 1);

						// 创建导弹对象2
						GameObject ms2 = Instantiate(Missile, GameUtility.FindDeepChild(gameObject, "MissilePoint").transform.position, Quaternion.identity) as GameObject;
						ms2.transform.SetParent(GameUtility.FindDeepChild(gameObject, "MissilePoint").transform);
						ms2.transform.localScale = new Vector3(1, 1, 1);

						StartCoroutine(movemissile(ms, ms2));

						transform.parent.parent.GetComponent<MatchHeroInfo>().IsAttackAllEnemy = false;
						
						return;
					}
				}
				
				missileNum = 1;
				// 创建导弹对象
				GameObject missile = Instantiate(Missile, GameUtility.FindDeepChild(gameObject, "MissilePoint").transform.position, Quaternion.identity) as GameObject;
				missile.transform.SetParent(GameUtility.FindDeepChild(gameObject, "MissilePoint").transform);
				missile.transform.localScale = new Vector3(1, 1, 1);
				
				StartCoroutine(movemissile(missile));

				transform.parent.parent.GetComponent<MatchHeroInfo>().IsAttackAllEnemy = false;
			}
		}
		else
		{
			// An empty heroname fires an arrow instead: the prefab is loaded on first use, and its
			// first child's sprite becomes bat_arrow.
			if(Missile == null)
			{
				Missile = Resources.Load<GameObject>("UIPrefab/Missile");
			}

			MissileNum = 1;
			// 创建箭矢对象
			GameObject arrow = Instantiate(Missile, GameUtility.FindDeepChild(gameObject, "MissilePoint").transform.position, Quaternion.identity) as GameObject;
			arrow.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bat_arrow";
			arrow.transform.SetParent(GameUtility.FindDeepChild(gameObject, "MissilePoint").transform);
			arrow.transform.localScale = new Vector3(1, 1, 1);

			StartCoroutine(movemissile(arrow));
		}
	}
	// 移动导弹
	IEnumerator movemissile(GameObject m, GameObject m2 = null)
	{
		// For attackers under TwoTeam, IsAttackOver stays false while the projectile flies and is
		// set true again on arrival.
		if(transform.parent.parent.parent.name == "TwoTeam")
		{
			GameUtility.FindDeepChild<MatchHeroInfo>(transform.parent.parent.gameObject, string.Empty).IsAttackOver = false;
		}
		
		// Target positions are read once at launch from each target's HeroMo/cha/MissilePoint, so
		// later target movement is not followed.
		GameObject target = GetComponent<MatchSkillAnimation>().GetTarget();
		// 目标的位置
		Vector3 t1pos = GameUtility.FindDeepChild(target, "HeroMo/cha/MissilePoint").transform.position;
		// 导弹的位置
		Vector3 mpos = m.transform.position;
		// 另一个目标对象
		GameObject target2 = null;

		GameObject twoteam = gameObject.transform.parent.parent.parent.parent.Find("TwoTeam").gameObject;
		GameObject enemy1 = GameUtility.FindDeepChild(twoteam, "Hero1").gameObject;
		GameObject enemy2 = GameUtility.FindDeepChild(twoteam, "Hero2").gameObject;
		// Speed comes from this hero's Animator: each frame moves deltaTime × speed, so 0.02 s at
		// speed 1 moves 0.02 units.
		Animator bullet = gameObject.GetComponent<Animator>();
		if(m2 != null)
		{
			Vector3 t2pos;
			
			// The second missile goes to whichever of Hero1 and Hero2 is not the primary target.
			if(target.name == "Hero1")
			{
				target2 = enemy2;
				t2pos = GameUtility.FindDeepChild(target2, "HeroMo/cha/MissilePoint").transform.position;
				GameUtility.FindDeepChild(m, "sprite").transform.Rotate(0,0,30);
			}
			else
			{
				target2 = enemy1;
				t2pos = GameUtility.FindDeepChild(target2, "HeroMo/cha/MissilePoint").transform.position;
				GameUtility.FindDeepChild(m2, "sprite").transform.Rotate(0,0,0);
			}
			// The loop ends as soon as either missile reaches its point, and both are then
			// destroyed together.
			while (m.transform.position != t1pos && m2.transform.position != t2pos) {
				m.transform.position = Vector3.MoveTowards (m.transform.position, t1pos, Time.deltaTime * bullet.speed);
				m2.transform.position = Vector3.MoveTowards (m2.transform.position, t2pos, Time.deltaTime * bullet.speed);
				yield return null;
			}
		}
		else
		{
			// The tilt depends on the target slot and on the shooter's team and slot names;
			// unlisted combinations stay unrotated.
			if(target.name == "Hero1")
			{
				if(transform.parent.parent.parent.name == "OneTeam")
				{
					GameUtility.FindDeepChild(m, "sprite").transform.Rotate(0,0,30);
				}
				else if(transform.parent.parent.parent.name == "TwoTeam")
				{
					if(transform.parent.parent.name == "Hero1")
					{
						GameUtility.FindDeepChild(m, "sprite").transform.Rotate(0,0,0);
					}
					else if(transform.parent.parent.name == "Hero2")
					{
						GameUtility.FindDeepChild(m, "sprite").transform.Rotate(0,0,-30);
					}
				}
			}
			else if(target.name == "Hero2")
			{
				if(transform.parent.parent.parent.name == "OneTeam")
				{
					GameUtility.FindDeepChild(m, "sprite").transform.Rotate(0,0,0);
				}
				else if(transform.parent.parent.parent.name == "TwoTeam")
				{
					if(transform.parent.parent.name == "Hero1")
					{
						GameUtility.FindDeepChild(m, "sprite").transform.Rotate(0,0,30);
					}
					else if(transform.parent.parent.name == "Hero2")
					{
						GameUtility.FindDeepChild(m, "sprite").transform.Rotate(0,0,0);
					}
				}
			}
			while (m.transform.position != t1pos) {
				m.transform.position = Vector3.MoveTowards (m.transform.position, t1pos, Time.deltaTime * bullet.speed);
				yield return null;
			}
		}
		
		if(transform.parent.parent.parent.name == "TwoTeam")
		{
			GameUtility.FindDeepChild<MatchHeroInfo>(transform.parent.parent.gameObject, string.Empty).IsAttackOver = true;
		}
		// 设置它的目标造成伤害
		GetComponent<MatchSkillAnimation>().DoDamage();
		// 设置它的目标被击中
		GetComponent<MatchSkillAnimation>().TargetHit1(target2);

		// 导弹到达目标位置后，销毁掉
		Destroy(m);
		if(m2 != null)
		{
			Destroy(m2);
		}
	}

	public void SetRun()
	{
		if(ani == null)
		{
			ani = GetComponent<Animator>();
		}
		
		ani.SetBool("Run", true);
	}
	
	public void SetAttack()
	{
		if(ani == null)
		{
			ani = GetComponent<Animator>();
		}
		
		// Run is cleared before Attack1 is triggered; SetRun and SetAttack both fetch the Animator
		// on first call.
		ani.SetBool("Run", false);
		ani.SetTrigger("Attack1");
	}

	/// <summary>
    /// Heroes the attack3.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void HeroAttack3(int id)
    {
		// Unlike attack2, every call with a non-empty name applies damage and the hit reaction at
		// once, with no projectile.
		if(heroname != string.Empty)
		{
			// 设置要设置的attack3动画
			GetComponent<UISprite>().spriteName = heroname + "_attack3_" + id;
			// 设置它的目标造成伤害
			GetComponent<MatchSkillAnimation>().DoDamage();
			// 设置它的目标被击中
			GetComponent<MatchSkillAnimation>().TargetHit1();
		}
	}
}
