/*
 * Holds one combatant's battle state: HP and its maximum, speed, skills, damage-reduction values
 * and status flags. It shows that state on the HP label, HP slider and head sprite found under
 * this object. InitHeroInfo must run first to locate those widgets and apply ability bonuses, and
 * SetHeroMaxHp should come before SetHeroHp because HP is clamped to the stored maximum.
 * SetHeroName should come before any animation call, because the Animator controller on HeroMo/cha
 * is chosen from the key it sets, and heroes under a parent named OneTeam also have their HP
 * written to PlayerPrefs. The attack coroutine runs the sprite to its target and back, then, for
 * TwoTeam heroes, reports to the Match component three levels up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace BriroFen
{
    public class MatchHeroInfo : MonoBehaviour
    {
    #region Private variable

        /// <summary>
        /// Most animation methods re-fetch this from HeroMo/cha before use, so it follows the
        /// current child rather than a value cached once.
        /// </summary>
        private Animator ani;
        /// <summary>
        /// SetHeroHp keeps this between 0 and maxHP.
        /// </summary>
        private int herohp;
        private UILabel HP;
        private UISlider HPbar;
        private UISprite HeroHead;
        private float herodamagereduce;
        private int herodamagereducenum;
        private int maxHP;
        /// <summary>
        /// Applied to the Animator in SetAnimationSpeed, State_Alive and the attack coroutine, and
        /// also divides the coroutine's strike wait.
        /// </summary>
        private float AnimationSpeed = 1f;//动画速度
        private bool isReduceDamage;//减伤状态
        private bool isAttackAllEnemy;
		public string heroname="未知";
        private float herospeed = 1f;

        /// <summary>
        /// Set only by SetHeroName. It stays empty until a known name arrives, and while it is
        /// empty AniControllerLoad leaves the controller as it is.
        /// </summary>
        private string pinyinName = string.Empty;   //英雄拼音
        private int atlasid = 1;              //英雄图集算法ID

        /// <summary>
        /// The attack coroutine sets this false for TwoTeam heroes during the run and true on
        /// return. OnEnable and the property can also set it.
        /// </summary>
        private bool isAttackOver = true;
        /// <summary>
        /// World position of the cha child, captured by InitPos. The attack coroutine measures from
        /// it and returns the sprite to it. InitHeroInfo only captures it for OneTeam heroes, so
        /// for others it stays Vector3.zero until InitPos is called.
        /// </summary>
        private Vector3 initPos = Vector3.zero;
        public int[] HeroSkill;

    #endregion

    #region Public variable

        public State nowState;
        public GameObject MA;//英雄的动作类
        public UIAtlas cha;//英雄战斗图集
        public UIAtlas monster;//怪物战斗图集
		/// <summary>
		/// Replaced only when InitHeroInfo is given a hero whose HeroID is not 0.
		/// </summary>
		private Role.HeroData Hero;


        public const float attackAniTime = 0.467f;//英雄攻击动画时间

    #endregion

    #region 封装

        public bool IsAttackOver
        {
            get { return isAttackOver; }
            set { isAttackOver = value; }
        }

        /// <summary>
        /// 是否减伤状态
        /// </summary>
        public bool IsReduceDamage{
            get{ return isReduceDamage; }
            set{ isReduceDamage = value; }
        }

        public bool IsAttackAllEnemy{
            get{ return isAttackAllEnemy; }
            set{ isAttackAllEnemy = value;}
        }

    #endregion

        /// <summary>
        /// Clears the attack and status flags each time the object is enabled, so flags from an
        /// earlier fight do not carry over.
        /// </summary>
        void OnEnable()
        {
            isAttackOver = true;
            isReduceDamage = false;
            isAttackAllEnemy = false;
        }

        /// <summary>
        /// 初始化英雄信息
        /// </summary>
        /// <param name="hero">英雄信息</param>
		public void InitHeroInfo(Role.HeroData hero)
        {
           
			// For heroes under OneTeam, captures the return point for the attack run before
			// anything else.
			if(transform.parent.name == "OneTeam")
            {
                InitPos();
            }

            //获取每种血量标签
            HP = GameUtility.FindDeepChild<UILabel>(gameObject, "HP/Num");
            HPbar = GameUtility.FindDeepChild<UISlider>(gameObject, "HP");
            HeroHead = GameUtility.FindDeepChild<UISprite>(gameObject, "Img_head");
			// A HeroID of 0 skips the bonuses and leaves the stored Hero unchanged.
			if(hero.HeroID!=0)
			{
				// Each bonus is assigned from the ability level, not added: id 1 at level 5 gives
				// DamageUp 0.10, and id 7 at level 3 gives ActionAdd 15. If an id repeats, the
				// last entry's value wins. Ids 3, 6 and 9, and any id not listed, change nothing.
				for (int i = 0; i < hero.AbilityInfo.Count; i++)
				{
					if (hero.AbilityInfo [i].Abilityid == 1) {
						hero.DamageUp = 0.02f * hero.AbilityInfo [i].Abilitylv;
					} else if (hero.AbilityInfo [i].Abilityid == 2) {
						hero.IgnoreDefence = 0.01f * hero.AbilityInfo [i].Abilitylv;
					} else if (hero.AbilityInfo [i].Abilityid == 3) {

					} else if (hero.AbilityInfo [i].Abilityid == 4) {
						hero.InjuryDown = 0.02f * hero.AbilityInfo [i].Abilitylv;
					} else if (hero.AbilityInfo [i].Abilityid == 5) {
						hero.RecoverPerRound = 0.01f * hero.AbilityInfo [i].Abilitylv;
					} else if (hero.AbilityInfo [i].Abilityid == 6) {

					} else if (hero.AbilityInfo [i].Abilityid == 7) {
						hero.ActionAdd = 5 * hero.AbilityInfo [i].Abilitylv;
					} else if (hero.AbilityInfo [i].Abilityid == 8) {
						hero.ActionCostReduce = 0.05f*hero.AbilityInfo [i].Abilitylv ;
					} else if (hero.AbilityInfo [i].Abilityid == 9) {
					}
				}

				this.Hero = hero;
			}
            
        }

        public void UpdateHeroInfo()
        {
            // Only redraws the widgets. SetHeroHp does not call this, so callers must refresh
            // after changing HP.
            HP.text = herohp.ToString();
            // Skips the slider while the maximum is 0, which avoids dividing by zero. For example,
            // 30 of 120 sets the slider to 0.25.
            if (maxHP != 0)
            {
                HPbar.value = (float)herohp / (float)maxHP;
            }
        }

        public Role.HeroData GetHero()
        {
            return Hero;
        }

    #region Set信息
        /// <summary>
        /// 设置英雄名字 
        /// </summary>
        /// <param name="s">名字</param>
        public void SetHeroName(string s)
        {
            heroname = s;
			// Maps fixed name strings to the animation key and the atlas id. The first name sets
			// atlas 1 and leaves AttackType untouched. The others use atlas 2 and set AttackType
			// on HeroMo/cha: 0 for all but the last, which gets 1. Any other name keeps the
			// previous key.
			if(heroname == "杰弗里")
            { 
                pinyinName = "jeffrey";
                atlasid = 1;
            }
			else if(heroname == "灰狼")
			{ 
				pinyinName = "wolf"; 
				atlasid = 2;
				GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType=0;
            }
			else if(heroname =="灰狼王")
			{ 
				pinyinName = "wolfking";
				atlasid = 2;
				GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType=0;


			}
			else if(heroname =="野猪")
			{ 
				pinyinName = "pig";
				atlasid = 2;
				GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType=0;


			}
			else if(heroname == "蜘蛛")
			{ 
				pinyinName = "spider"; 
				atlasid = 2;
				GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType=0;
            }
			else if(heroname == "蝙蝠")
			{ 
				pinyinName = "bat"; 
				atlasid = 2; 
				GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType=1;

            }
        }

        /// <summary>
        /// 设置英雄血量
        /// </summary>
        /// <param name="i">血量</param>
        public void SetHeroHp(int i)
        {
            // Clamps into 0..maxHP: with maxHP 120, 150 becomes 120 and -5 becomes 0. Only a value
            // of 0 or below switches to Death and runs State_Death. A positive value clamped down
            // to a maximum of 0 is stored as 0 without that switch.
            if (i <= 0)
            {
                herohp = 0;
                nowState = MatchHeroInfo.State.Death;
                State_Death();
            }
            else if (i > maxHP)
            {
                herohp = maxHP;
            }
            else
            {
                herohp = i;
            }
            // Persists HP for OneTeam objects named Hero1 or Hero2, each under its own PlayerPrefs
            // key. Objects with other names are not saved.
            if (transform.parent.name == "OneTeam")
            {

                if (gameObject.name == "Hero1")
                {
                    PlayerPrefs.SetInt("Hero1HP", herohp);
                }
                else if (gameObject.name == "Hero2")
                {
                    PlayerPrefs.SetInt("Hero2HP", herohp);
                }

            }
        }

        /// <summary>
        /// 设置英雄最大血量
        /// </summary>
        /// <param name="i">最大血量</param>
        public void SetHeroMaxHp(int i)
        {
            // Current HP is not re-clamped here when the maximum drops; only a later SetHeroHp
            // applies the new limit.
            maxHP = i;
            if (transform.parent.name == "OneTeam")
            {
                if (gameObject.name == "Hero1")
                {
                    PlayerPrefs.SetInt("Hero1MaxHP", maxHP);
                }
                else if (gameObject.name == "Hero2")
                {
                    PlayerPrefs.SetInt("Hero2MaxHP", maxHP);
                }
            }
        }

        /// <summary>
        /// 计算英雄吸血结果
        /// </summary>
        /// <param name="hp">吸血比</param>
        public void UpdateHeroHP(float hp)
        {
            // Scales current HP by 1 + hp and truncates: 85 with 0.1 gives 93.5, which is stored
            // as 93 after clamping, and then the widgets are redrawn. A ratio of -1 or below
            // drives HP to 0 and kills the hero. TwoTeam heroes are left untouched.
            if (transform.parent.name == "OneTeam")
            {
                float tmp = GetHeroHp();
                tmp += tmp * hp;
                SetHeroHp((int)tmp);
                UpdateHeroInfo();
            }
        }

        /// <summary>
        /// 设置英雄速度
        /// </summary>
        /// <param name="f">速度</param>
        public void SetHeroSpeed(float f)
        {
            herospeed = f;
        }

        public void SetHeroSkill(int[] skill)
        {
            HeroSkill = skill;
        }
    #endregion

    #region Get信息
        /// <summary>
        /// 获取英雄名字
        /// </summary>
        /// <returns></returns>
        public string GetHeroName()
        {
            return heroname;
        }

        /// <summary>
        /// 获取英雄血量
        /// </summary>
        /// <returns></returns>
        public int GetHeroHp()
        {
            return herohp;
        }

        /// <summary>
        /// 获取英雄最大血量
        /// </summary>
        /// <returns></returns>
        public int GetHeroMaxHp()
        {
            return maxHP;
        }

        /// <summary>
        /// 获取英雄速度
        /// </summary>
        /// <returns></returns>
        public float GetHeroSpeed()
        {
            return herospeed;
        }

        public int[] GetHeroSkill()
        {
            return HeroSkill;
        }
    #endregion

    #region Animation
        /// <summary>
        /// 设置动画速度
        /// </summary>
        /// <param name="Aspeed"></param>
        public void SetAnimationSpeed(float Aspeed)
        {
            this.AnimationSpeed = Aspeed;
            // The speed is stored even when no Animator is cached, and State_Alive and the attack
            // coroutine apply it later.
            if (ani != null)
                ani.speed = AnimationSpeed;
        }

        /// <summary>
        /// 获取动画速度
        /// </summary>
        public float GetAnimationSpeed()
        {
            return AnimationSpeed;
        }

        /// <summary>
        /// 正常状态
        /// </summary>
        private void State_Alive()
        {

            // Undoes State_Death: sets the head tint back to white, clears Death and shows the cha
            // sprite again.
            HeroHead.color = new Color(1, 1, 1);
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            AniControllerLoad();


            if (ani != null)
            {
                ani.SetBool("Death", false);
            }
            GameUtility.FindDeepChild<Transform>(gameObject, "HeroMo/cha").gameObject.GetComponent<UISprite>().enabled = true;
            ani.speed = this.AnimationSpeed;
        }

        /// <summary>
        /// 死亡动画
        /// </summary>
        public void State_Death()
        {
            // Reached from SetHeroHp when HP hits 0 and from ResetHeroInfo. Besides setting Death,
            // it greys the head to half brightness and hides the cha sprite.
            GameUtility.FindDeepChild<MatchAction>(gameObject, "Action").SaveDamage(0, 1f);
            HeroHead.color = new Color(0.5f, 0.5f, 0.5f);
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            AniControllerLoad();

            if (ani != null)
            {
                ani.SetBool("Death", true);
            }
            GameUtility.FindDeepChild<Transform>(gameObject, "HeroMo/cha").gameObject.GetComponent<UISprite>().enabled = false;
        }
        /// <summary>
        /// 进入蓄力动画
        /// </summary>
        public void Animation_Storage1In()
        {
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            if (ani != null)
            {
                ani.SetBool("Storage1", true);
            }
        }

        /// <summary>
        /// 退出蓄力动画
        /// </summary>
        public void Animation_Storage1Out()
        {
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            if (ani != null)
            {
                ani.SetBool("Storage1", false);
                ani.GetComponent<MatchSkillAnimation>().BackHide();
            }
        }

        /// <summary>
        /// 受击动画
        /// </summary>
        public void Animation_HitIn()
        {
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            if (ani != null)
            {
                ani.SetTrigger("Hit1");
            }
        }

        /// <summary>
        /// 受击动画结束
        /// </summary>
        private void Animation_HitOut()
        {
            // Restores the cha sprite's tint to white. MA's parent is expected to hold children
            // named cha and shadow.
            MA.transform.parent.Find("cha").GetComponent<UISprite>().color = new Color(1, 1, 1);
        }

        /// <summary>
        /// 静止动画
        /// </summary>
        public void Animation_Idle()
        {
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            AniControllerLoad();

            if (ani != null)
            {
                ani.SetBool("Run", false);
            }
        }

        /// <summary>
        /// 格挡动画
        /// </summary>
        public void Animation_Block()
        {
            MA.transform.parent.Find("cha").GetComponent<UISprite>().spriteName = "block_0";
            MA.transform.parent.Find("shadow").localPosition = new Vector3(-20, -29, 0);
            // The frame name prefix changes to block, so RebuildSpriteList must run before Reset
            // for the animation to use the new frames. The animation plays once at 3 frames per
            // second.
            MA.transform.parent.Find("cha").GetComponent<UISpriteAnimation>().loop = false;
            MA.transform.parent.Find("cha").GetComponent<UISpriteAnimation>().framesPerSecond = 3;
            MA.transform.parent.Find("cha").GetComponent<UISpriteAnimation>().namePrefix = "block";
            MA.transform.parent.Find("cha").GetComponent<UISpriteAnimation>().RebuildSpriteList();
            MA.transform.parent.Find("cha").GetComponent<UISpriteAnimation>().Reset();
        }

        /// <summary>
        /// 闪避动画
        /// </summary>
        public void Animation_Dodge()
        {
            MA.transform.parent.GetComponent<TweenPosition>().PlayForward();
        }

        /// <summary>
        /// 移动动画
        /// </summary>
        public void Animation_Run()
        {
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            AniControllerLoad();

            if (ani != null)
            {
                ani.SetBool("Run", true);
            }
        }

        public void Animation_Attack()
        {
            // AttackType, set by SetHeroName, picks the attack: 0 is the normal attack, 1 is
            // Attack2 and 2 is Attack3. Any other value plays nothing.
            if (GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType==0)
            {
                Animation_Attack1();
            }
            else if (GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType == 1)
            {
                Animation_Attack2();
            }
            else if (GameUtility.FindDeepChild<HeroAnimationControl>(gameObject, "HeroMo/cha").AttackType == 2)
            {
                Animation_Attack3();
            }
        }

        /// <summary>
        /// 普通攻击
        /// </summary>
        public void Animation_Attack1()
        {
            // Takes the target from the MatchAction on the Action child. The ani field is used
            // without re-fetching, so an earlier call such as Animation_Run or State_Alive must
            // already have set it.
            GameObject target = transform.Find("Action").GetComponent<MatchAction>().Target;
            Transform targetHitTrans = GameUtility.FindDeepChild(target, "BeAttackPosition");
            Transform myselfTran = GameUtility.FindDeepChild(gameObject, "cha");


            // Trigger names give the attacker's row, then the target's row. OneTeam always attacks
            // from the upper row: with one enemy the target is the middle row, and with two, Hero1
            // is up and Hero2 is bottom. TwoTeam attacks from the middle row when Enemy has one
            // entry, and otherwise from its own row by name. Name combinations not listed set no
            // trigger.
            if (transform.parent.name == "OneTeam")
            {
                if (MatchInfo.Instance.Enemy.Length == 1)
                {
                    ani.SetTrigger("UpAttackMiddle");
                }
                else if (MatchInfo.Instance.Enemy.Length == 2)
                {
                    if (target.name == "Hero1")
                    {
                        ani.SetTrigger("UpAttackUp");
                    }
                    else if (target.name == "Hero2")
                    {
                        ani.SetTrigger("UpAttackBottom");
                    }
                }
            }
            else if (transform.parent.name == "TwoTeam")
            {
                if (MatchInfo.Instance.Enemy.Length == 1)
                {
                    if (target.name == "Hero1")
                    {
                        ani.SetTrigger("MiddleAttackUp");
                    }
                    else if (target.name == "Hero2")
                    {
                        ani.SetTrigger("MiddleAttackBottom");
                    }
                }
                else if (MatchInfo.Instance.Enemy.Length == 2)
                {
                    if (gameObject.name == "Hero1")
                    {
                        if (target.name == "Hero1")
                        {
                            ani.SetTrigger("UpAttackUp");
                        }
                        else if (target.name == "Hero2")
                        {
                            ani.SetTrigger("UpAttackBottom");
                        }
                    }
                    else if (gameObject.name == "Hero2")
                    {
                        if (target.name == "Hero1")
                        {
                            ani.SetTrigger("BottomAttackUp");
                        }
                        else if (target.name == "Hero2")
                        {
                            ani.SetTrigger("BottomAttackBottom");
                        }
                    }
                }
            }
        }

        public void InitPos()
        {
            // Stored in world space, matching the positions MoveToAttack moves between.
            initPos = GameUtility.FindDeepChild(gameObject, "cha").position;
        }

        /// <summary>
        /// Distance is measured from initPos rather than from myTrans's current position, and the
        /// sprite returns to initPos at the end.
        /// </summary>
        IEnumerator MoveToAttack(Transform myTrans, Transform targetTrans)
        {

            if (transform.parent.name.Equals("TwoTeam"))
            {
                // Only TwoTeam heroes hold up the round through isAttackOver. At the end the flag
                // is restored and Match.CheckRoundTimeOver is called.
                isAttackOver = false;
            }
            float time = 0.29f;
            float timer = 0;
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            AniControllerLoad();
            ani.SetBool("Run",true );
            Vector3 myPos = initPos;
            Vector3 targetPos = targetTrans.position;
            float dis = Vector3.Distance(myPos,targetPos);
            float speed = 0f;

                while ( myTrans.position != targetPos)
                {
                    // Speed is chosen so the run lasts about 0.13 s divided by AnimationSpeed: a
                    // distance of 2.6 at speed 1 gives 20 units per second. MoveTowards never
                    // overshoots, so the loop ends on arrival.
                    speed = dis / 0.13f*AnimationSpeed;
                    myTrans.position = Vector3.MoveTowards(myTrans.position, targetPos, speed * Time.deltaTime);

                    yield return null;
                }
                myTrans.position = targetTrans.position;
                ani.SetBool("Run",false );

                ani.SetTrigger("Attack1");
                UISprite chaSprite = GameUtility.FindDeepChild<UISprite>(gameObject, "cha");
            int startDepth = chaSprite.depth;
            // Raised by one during the strike so the attacker draws above sprites at the same
            // depth, then restored afterwards.
            chaSprite.depth += 1;
            // Holds the strike for 0.29 s divided by AnimationSpeed (0.145 s at speed 2), with the
            // Animator running at 1.55 times that speed.
            while (timer < (time / AnimationSpeed))
                {
                    timer += Time.deltaTime;
                    ani.speed =AnimationSpeed*1.55f;
                    yield return null;
                }
            chaSprite.depth = startDepth;
                while (myTrans.position != myPos)
                {
                    // The return leg uses 0.12 s instead of 0.13 s, so it is slightly faster than
                    // the approach.
                    speed = dis / 0.12f*AnimationSpeed;
                    myTrans.position = Vector3.MoveTowards(myTrans.position, myPos, speed * Time.deltaTime);

                    yield return null;
                }
                ani.SetBool ("Run",false );
                myTrans.position = myPos;
                if (transform.parent.name.Equals("TwoTeam"))
                {
                    isAttackOver = true;
                    // Reaches the Match component three parents up, so the round check only runs
                    // while that hierarchy stays the same.
                    transform.parent.parent.parent.GetComponent<Match>().CheckRoundTimeOver();
                }
                // Undoes the 1.55 multiplier applied during the strike.
                ani.speed =AnimationSpeed;

        }

        /// <summary>
        /// 超长攻击
        /// </summary>
        public void Animation_Attack2()
        {
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            AniControllerLoad();
            if (ani != null)
            {
                ani.SetTrigger("Attack2");
            }
        }

        /// <summary>
        /// 群体攻击
        /// </summary>
        public void Animation_Attack3()
        {
            ani = GameUtility.FindDeepChild<Animator>(gameObject, "HeroMo/cha");
            AniControllerLoad();
            if (ani != null)
            {
                ani.SetTrigger("Attack3");
            }
        }
    #endregion 

       
        public void ResetHeroInfo()
        {
            UpdateHeroInfo();
            // An inactive object counts as dead even with HP left. A live hero returns to Alive
            // and starts running. In both cases the Action child's MatchAction is reset
            // afterwards.
            if (!gameObject.activeSelf || GetHeroHp() <= 0)
            {
                nowState = MatchHeroInfo.State.Death;
                State_Death();
            }
            else
            {
                nowState = MatchHeroInfo.State.Alive;
                State_Alive();
                Animation_Run();
            }
            GameUtility.FindDeepChild<MatchAction>(gameObject, "Action").Reset();
        }

        public void SetDamageReduce(float n)
        {

            this.herodamagereduce = n;

        }
        public float GetDamageReduce()
        {
            return this.herodamagereduce;
        }

        public void SetDamageReduceNum(int n) {
            this.herodamagereducenum = n;
        }
        public int GetDamageReduceNum()
        {
            return this.herodamagereducenum;
        }

        private void AniControllerLoad(){
            // Loads the controller from Resources using the key SetHeroName set. An empty or
            // unknown key leaves the current controller in place.
            if (pinyinName == "jeffrey")
            {
               ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Hero_Jeffrey/Hero_Jeffrey");
            }
            else if (pinyinName == "wolf")
            {
               ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Wolf/Wolf");
            }
            else if (pinyinName == "wolfking")
            {
               ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/WolfKing/WolfKing");
            }
            else if (pinyinName == "pig")
            {
               ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Pig/Pig");
            }
            else if (pinyinName == "spider")
            {
               ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Spider/Spider");
            }
            else if (pinyinName == "bat") {
               ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Bat/Bat");
            }
        }

        /// <summary>
        /// SetHeroHp sets Death at 0 HP, and ResetHeroInfo sets either value. Only ResetHeroInfo
        /// sets Alive.
        /// </summary>
        public enum State
        {
            Alive = 0,
            Death = 1,
        }

    }


}
