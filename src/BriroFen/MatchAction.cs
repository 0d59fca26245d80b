/*
 * Runs one fighter's side of a turn-based match: a per-round skill timeline decides what the hero
 * does, attacks compute a damage number, and later animation-driven calls apply queued damage to
 * targets. RoundStart walks the SkillList windows in order and, when a window's progress reaches
 * 1, calls SkillAction. SkillAction builds the damage field from enemy tables, the player weapon,
 * stored charge and buffs, then hands it to ActionAttack. ActionAttack picks a target, applies
 * randomness and the target's reductions, and appends the result to damageList. ActionDamage and
 * ShowDamage then consume that list entry by entry through damageIndex, after TargetSkillCheck
 * lets the target's own dodge, counter or reduction alter each hit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BriroFen
{
	/// <summary>
	/// Expects to sit on a child of a hero object that carries MatchHeroInfo, whose own parent is
	/// the team object named OneTeam or TwoTeam; most methods reach the hero and team through
	/// transform.parent and transform.parent.parent.
	/// </summary>
	public class MatchAction : MonoBehaviour {

		private UISlider speedbar;
		public float speed;
		public Transform Match;
		private Match MatchDetail;
		public bool FaceRight;
		private string heroname;
		private GameObject OneTeam;
		private GameObject TwoTeam;
		private GameObject SkillUsing;
		public GameObject Target;
		public GameObject DamagePopup;
		public GameObject HealPopup;
		private UISlider sliSpell;
		private UILabel lbSaveDamage;
		private GameObject Cha;
		
		/// <summary>
		/// Charge stored by the storage skill (sid 2). It is added to the next special or area
		/// hit's base damage, or to an enemy's base in DefAndAtkCalcByName, and SaveDamage(0)
		/// clears it.
		/// </summary>
		private int savedamage;
		/// <summary>
		/// Working damage before target reductions, shared across methods: SkillAction,
		/// DefAndAtkCalcByName and BuffAttackCalc set or scale it, and ActionAttack scales it in
		/// place, so a path that does not reassign it first starts from the previous value.
		/// </summary>
		private int damage;
		private int acdamage;		// actual damage
		/// <summary>
		/// The fighter's own defence, as a fraction here and as a flat amount in damagereducenum;
		/// both are copied into MatchHeroInfo at the end of BuffDefenceCalc.
		/// </summary>
		private float damagereduce;
		/// <summary>
		/// Extra fraction removed from hits against this fighter, read by the attacker's
		/// TargetSkillCheck; reset to 0 each RoundStart and set to 0.5 while skill 3 charges.
		/// </summary>
		public float extradamagereduce;
		private int damagereducenum;
		private bool cri;
		/// <summary>
		/// Critical chance in thousandths, rolled against Random.Range(0, 1000) in BuffAttackCalc.
		/// </summary>
		private int cripercent;
		private GameObject signObj;
		/// <summary>
		/// Skill timeline for a round: entries run back to back, each taking cost time units from
		/// where the previous one ends.
		/// </summary>
		public SkillList[] sl;
		private int triTime;
		/// <summary>
		/// Marks that the current window's skill has fired, so progress of 1 or more triggers
		/// SkillAction only once; cleared while a window is still charging.
		/// </summary>
		public bool use;
		/// <summary>
		/// Set while skill 3 with combo 8 charges; attackers hitting this fighter then risk a
		/// counter in TargetSkillCheck.
		/// </summary>
		private bool backhit;
		/// <summary>
		/// Set while skill 12 charges; an attacker's TargetSkillCheck then zeroes the hit.
		/// </summary>
		public bool dodge;
		private int curskill;
		private bool isChangeDamage;
		private float percentDamage;
		/// <summary>
		/// Set by ShowSignAnim after a normal attack on a random roll; doubles damage in the next
		/// ActionAttack and changes the skill 0 label in ShowSkillName.
		/// </summary>
		private bool isSign;
		private Vector3 enemySignPoint;
		private GameObject timeBarNow;
		/// <summary>
		/// Update clears it when a team-one fighter drops below 30% HP under finish condition 2;
		/// Reset restores it.
		/// </summary>
		private bool finishsig = true;

		/// <summary>
		/// Queue of computed hits: ActionAttack and the combo 4 follow-up append, and ShowDamage
		/// advances damageIndex and reads that entry. The index is -1 while nothing has been
		/// consumed.
		/// </summary>
		private List<int> damageList = new List<int>();
		private int damageIndex = -1;

		public struct SkillList {
			public int skillid;
			public string skillname;
			public int cost;
			public int type;
			public int combo;
		};

		public bool IsChangeDamage {
			get{ return isChangeDamage; }
			set{ isChangeDamage = value; }
		}

		public bool IsSign {
			get{ return isSign; }
			set{ isSign = value; }
		}

		public Vector3 EnemySignPoint {
			get { return enemySignPoint; }
			set { enemySignPoint = value; }
		}

		/// <summary>
		/// Match must be assigned beforehand, and the named child paths under the hero and the
		/// match must exist. Only a fighter under TwoTeam gets signObj.
		/// </summary>
		void Start()
		{
			speedbar = GetComponent<UISlider>();
			MatchDetail = Match.GetComponent<Match>();
			heroname = transform.parent.GetComponent<MatchHeroInfo>().GetHeroName();
			OneTeam = Match.GetComponent<Match>().OneTeam.gameObject;
			TwoTeam = Match.GetComponent<Match>().TwoTeam.gameObject;
			SkillUsing = GameUtility.FindDeepChild(transform.parent.gameObject, "HeroMo/Animation/SkillUsing").gameObject;
			sliSpell = GameUtility.FindDeepChild<UISlider>(transform.parent.gameObject, "HeroMo/Animation/SkillUsing/spell");
			lbSaveDamage = GameUtility.FindDeepChild<UILabel>(transform.parent.gameObject, "HeroMo/savedamage");
			Cha = GameUtility.FindDeepChild(transform.parent.gameObject, "HeroMo/cha").gameObject;
			timeBarNow = GameUtility.FindDeepChild(Match.gameObject, "Tab/timebar/now").gameObject;

			if(transform.parent.parent.gameObject == TwoTeam){
				signObj = GameUtility.FindDeepChild(transform.parent.gameObject, "Sign").gameObject;
			}
		}

		

		void Update()
		{		
			// While the fight is off or this fighter is dead, the skill label and stored charge
			// are cleared every frame; SaveDamage(0) also replays the storage-out animation each
			// time.
			if(!MatchDetail.Fight || !IsAlive()){
				CloseSkillName();
				SaveDamage(0);
			}

			// Example: HP 29 of max 100 gives 0.29, below 0.3, so finishsig becomes false; the
			// float casts keep integer division from truncating the ratio to 0.
			if(MatchInfo.Instance.Finishs[0].FinishID == 2 && CheckTeam() == 1){
				if((float)transform.parent.GetComponent<MatchHeroInfo>().GetHeroHp() / (float)transform.parent.GetComponent<MatchHeroInfo>().GetHeroMaxHp() < 0.3f){
					finishsig = false;
				}
				else{
					finishsig = true;
				}
			}
		}

		/// <summary>
		/// Defence is recomputed and per-round flags are reset first; then the loop finds the
		/// window containing nowtime. Example with costs 3 and 5: at nowtime 5 the first window is
		/// skipped (5 &gt; 3) and triTime becomes 3. The second window gives progress 2/5 = 0.4, so
		/// its name shows and the loop stops. At nowtime 8 progress is 1, and SkillAction fires
		/// once.
		/// </summary>
		public void RoundStart(int nowtime)
		{
			if(IsAlive()){
				int i = 0;
				extradamagereduce = 0;
				BuffDefenceCalc();
				CloseSkillName();
				HideTargetChoose();

				// Regeneration happens only on the call where nowtime is exactly 100, healing max
				// HP times RecoverPerRound, truncated to int.
				if(nowtime == 100){
					if(transform.parent.GetComponent<MatchHeroInfo>().GetHero().RecoverPerRound > 0){
						Heal((int)(transform.parent.GetComponent<MatchHeroInfo>().GetHeroMaxHp() * transform.parent.GetComponent<MatchHeroInfo>().GetHero().RecoverPerRound));
					}
				}
				
				if(sl != null){
					triTime = 0;
					for(i = 0; i < sl.Length; i++){
						// At a boundary such as nowtime 3 with a first cost of 3, the first skill
						// fires and the same call starts the second window. The firing branch does
						// not break, so the loop goes on to the next window.
						if(nowtime - triTime <= sl[i].cost && nowtime - triTime >= 0){
							float length = sl[i].cost;
							// Skill 3 with combo 9 stretches the progress bar by 5 without moving
							// the window, so it never reaches 1 here and that skill never fires
							// through SkillAction.
							if(sl[i].skillid == 3 && sl[i].combo == 9){
								length += 5f;
							}
							sliSpell.value = (float)(nowtime - triTime)/length;
							if(sliSpell.value >= 0 && sliSpell.value < 1){
								curskill = i;
								ShowSkillName(sl[i].skillid);
								// Skill 3 lowers damage taken while it charges: IsReduceDamage
								// cuts team-two attacks by 30% in ActionAttack, and
								// extradamagereduce then halves the already computed hit in
								// TargetSkillCheck.
								if(sl[i].skillid == 3){
									transform.parent.GetComponent<MatchHeroInfo>().IsReduceDamage = true;
									if(sl[i].combo == 8){
										backhit = true;
									}
									else{
										backhit = false;
									}
									extradamagereduce = 0.5f;
								}
								else if(sl[i].skillid == 12){
									dodge = true;
								}
								use = false;
								break;
							}
							else if(sliSpell.value >= 1 && !use){
								// Clearing IsReduceDamage whenever a skill fires ends skill 3's
								// protection.
								transform.parent.GetComponent<MatchHeroInfo>().IsReduceDamage = false;
								if(sl[i].skillid == 0){
									enemySignPoint = timeBarNow.transform.position;
								}
								SkillAction(sl[i].skillid, sl[i].combo);
								CloseSkillName();
								use = true;
							}
							
							// Dodge lasts only until a window completes.
							if(dodge && sliSpell.value >= 1){
								dodge = false;
							}
						}
						triTime += sl[i].cost;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns true while the fighter is alive.
		/// </summary>
		public bool IsAlive(){
			if(transform.parent.GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Death){
				return false;
			}
			return true;
		}
		/// <summary>
		/// Identifies the team by the grandparent object's name: 1 for OneTeam, 2 for TwoTeam, 0
		/// otherwise.
		/// </summary>
		public int CheckTeam(){
			if(transform.parent.parent.name == "OneTeam"){
				return 1;
			}
			else if(transform.parent.parent.name == "TwoTeam"){
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// Fills the speed bar by 0.3 × speed per second and attacks once it is full. Example:
		/// speed 1 takes about 3.3 seconds of per-frame calls per attack.
		/// </summary>
		void ActionSpeed()
		{
			if(speedbar.value < 1){
				speedbar.value += 0.3f*speed*Time.deltaTime;
			}
			else{
				ActionAttack();
				speedbar.value = 0;
			}
		}

		/// <summary>
		/// Assumes each team holds two heroes at sibling index 0 and 1, so 1 - index picks the
		/// other one. Team one keeps its preset Target while it is alive. Team two picks a random
		/// opponent each call, since integer Random.Range excludes 2 and gives 0 or 1, and it
		/// switches if that opponent is dead.
		/// </summary>
		void ActionChooseTarget()
		{
			int num = UnityEngine.Random.Range(0, 2);
			if(CheckTeam() == 1){
				if(Target.GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Alive){
					// nothing to do, target is the same with last attack
				}
				else if(Target.GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Death){
					Target = TwoTeam.transform.GetChild(1 - Target.transform.GetSiblingIndex()).gameObject;
				}
			}
			else if(CheckTeam() == 2){
				Target = OneTeam.transform.GetChild(num).gameObject;
				if(Target.GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Alive){
					// nothing to do, target is the same with last attack
				}
				else if(Target.GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Death){
					Target = OneTeam.transform.GetChild(1 - Target.transform.GetSiblingIndex()).gameObject;
				}
			}
		}
		
		/// <summary>
		/// Runs in the attacker against the hero being hit and reads that hero's own MatchAction
		/// flags. It may rewrite the current damageList entry before ShowDamage displays and
		/// subtracts it.
		/// </summary>
		void TargetSkillCheck()
		{
			if(Target != null){
				// check if dodge
				if(GameUtility.FindDeepChild<MatchAction>(Target, "Action").dodge){
					Target.GetComponent<MatchHeroInfo>().Animation_Dodge();
					damageList[damageIndex] = 0;
				}
				
				// check if backhit
				if(Target.transform.Find("Action").GetComponent<MatchAction>().backhit && UnityEngine.Random.Range(0, 100) <= 20){
					new ShowTip().showtip("招架反击");
					HitSelf(10);
				}
				
				// check if extra attack change
				if(GameUtility.FindDeepChild<MatchAction>(Target, "Action").extradamagereduce != 0){
					damageList[damageIndex] = GameUtility.FloatToInt(acdamage*(1-GameUtility.FindDeepChild<MatchAction>(Target, "Action").extradamagereduce));
				}
			}
		}

		/// <summary>
		/// Damage is subtracted directly from this fighter with no reductions applied.
		/// </summary>
		void HitSelf(int dam){

			transform.parent.GetComponent<MatchHeroInfo>().SetHeroHp(transform.parent.GetComponent<MatchHeroInfo>().GetHeroHp() - dam);
			transform.parent.GetComponent<MatchHeroInfo>().UpdateHeroInfo();

			GameObject go_damagepopup = Instantiate(DamagePopup, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			go_damagepopup.transform.parent = transform.parent.GetComponent<MatchHeroInfo>().MA.transform.parent;
			go_damagepopup.transform.localPosition = transform.parent.GetComponent<MatchHeroInfo>().MA.transform.localPosition;
			go_damagepopup.transform.GetChild(0).GetComponent<UILabel>().text = "-" + dam.ToString();
			
			if(CheckTeam() == 1){
				go_damagepopup.GetComponent<DamagePopup>().type = -1;
			}
			else if(CheckTeam() == 2){
				go_damagepopup.GetComponent<DamagePopup>().type = 1;
			}
		}

		/// <summary>
		/// Turns the damage field into the final hit and queues it; the HP loss happens later in
		/// ShowDamage. Example: damage 50 rolled at 95 becomes 47. With reduction 0.2, ceil(37.6) =
		/// 38, and a flat reduction of 5 leaves 33. An all-enemy attack keeps int(33 × 0.6) = 19. A
		/// result at or below 0 becomes 1.
		/// </summary>
		void ActionAttack()
		{
			if(transform.parent.GetComponent<MatchHeroInfo>().nowState != MatchHeroInfo.State.Death){
				ActionChooseTarget();

				float dif = transform.parent.GetComponent<MatchHeroInfo>().GetHero().IgnoreDefence;
				// Integer Random.Range(90, 110) yields 90..109, a roll from -10% to +9%;
				// multiplying before the integer division keeps small values from collapsing.
				damage *= UnityEngine.Random.Range(90, 110);
				damage /= 100;
				
				// IgnoreDefence is subtracted from the target's reduction fraction, and the result
				// is floored at 0.
				float dr = Target.GetComponent<MatchHeroInfo>().GetDamageReduce() - dif;
				if(dr < 0){
					dr = 0;
				}
				if(IsChangeDamage && transform.parent.parent.name == "OneTeam"){
					damage += (int)(damage * percentDamage);
				}

				// isSign comes from an earlier attack, because SkillAction rolls it only after
				// calling ActionAttack.
				if(isSign){
					damage *= 2;
				}

				acdamage = Mathf.CeilToInt(damage*(1-dr)) - Target.GetComponent<MatchHeroInfo>().GetDamageReduceNum();
				
				if(transform.parent.GetComponent<MatchHeroInfo>().IsAttackAllEnemy){
					acdamage = (int)(acdamage*0.6f);
				}
				if(transform.parent.parent.name == "TwoTeam" && Target.GetComponent<MatchHeroInfo>().IsReduceDamage){
					acdamage = (int)(acdamage*0.7f);
				}
				if(acdamage <= 0){
					acdamage = 1;
				}
				damageList.Add(acdamage);

				// The attack animation starts only against a living target, but the hit is queued
				// either way.
				if(Target.GetComponent<MatchHeroInfo>().nowState != MatchHeroInfo.State.Death){
					GameUtility.FindDeepChild<MatchSkillAnimation>(transform.parent.gameObject, "HeroMo/cha").SetTarget(Target);
					transform.parent.GetComponent<MatchHeroInfo>().Animation_Attack();
				}
			}
		}
		
		/// <summary>
		/// For ranged attacks (AttackType 1) with two missiles, the chosen target and then the
		/// other TwoTeam hero are hit. missileIndex 1 steps damageIndex back, so both hits read the
		/// same queued entry. ShowDamage also reassigns Target, so afterwards Target is the second
		/// hero.
		/// </summary>
		public void ActionDamage(int type)
		{
			if(GameUtility.FindDeepChild<HeroAnimationControl>(transform.parent.gameObject, "HeroMo/cha").AttackType == 1){
				if(GameUtility.FindDeepChild<HeroAnimationControl>(transform.parent.gameObject, "HeroMo/cha").MissileNum == 2){
					ShowDamage(type, Target, 1);
					GameObject tempOne = null;
					GameObject tempTwo = null;
					tempOne = TwoTeam.transform.Find("Hero1").gameObject;
					tempTwo = TwoTeam.transform.Find("Hero2").gameObject;
					if(tempOne == Target){
						ShowDamage(type, tempTwo, 2);
					}
					else{
						ShowDamage(type, tempOne, 2);
					}
				}
				else{
					ShowDamage(type, Target, 0);
				}
			}
			else{
				ShowDamage(type, Target);
			}
		}

		/// <summary>
		/// damageIndex is advanced before reading, so the first call after a reset reads entry 0.
		/// Once the last entry has been shown the queue is cleared, except during all-enemy
		/// attacks, where entries are kept and the index keeps advancing.
		/// </summary>
		public void ShowDamage(int type, GameObject target, int missileIndex = 0){
			damageIndex ++;
			Target = target;

			TargetSkillCheck();

			GameObject go_damagepopup = Instantiate(DamagePopup, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			go_damagepopup.transform.parent = GameUtility.FindDeepChild(Target, "HeroMo/showdamage").transform;
			go_damagepopup.transform.localPosition = Target.GetComponent<MatchHeroInfo>().MA.transform.localPosition;
			
			go_damagepopup.transform.GetChild(0).GetComponent<UILabel>().text = "-" + damageList[damageIndex];
			// cri is set once per attack in BuffAttackCalc, so every popup from that attack shares
			// the tint.
			if(cri){
				go_damagepopup.transform.GetChild(0).GetComponent<UILabel>().color = new Color(1f, 251f/255f, 109f/255f);
			}
			else{
				go_damagepopup.transform.GetChild(0).GetComponent<UILabel>().color = new Color(1f, 1f, 1f);
			}

			go_damagepopup.GetComponent<DamagePopup>().type = type;
			Target.GetComponent<MatchHeroInfo>().SetHeroHp(Target.GetComponent<MatchHeroInfo>().GetHeroHp() - damageList[damageIndex]);
			Target.GetComponent<MatchHeroInfo>().UpdateHeroInfo();
			if(missileIndex == 1){
				damageIndex --;
			}
			if(damageIndex == damageList.Count - 1 && !transform.parent.GetComponent<MatchHeroInfo>().IsAttackAllEnemy){
				damageList.Clear();
				damageIndex = -1;
			}
		}

		/// <summary>
		/// cri is reset first so a crit can only come from this call's BuffAttackCalc. heroname is
		/// reread because DefAndAtkCalcByName matches on it.
		/// </summary>
		void SkillAction(int sid, int combo){
			heroname = transform.parent.GetComponent<MatchHeroInfo>().GetHeroName();
			cri = false;

			if(sid == 0){	// attack
				DefAndAtkCalcByName();
				ActionAttack();
				// Against a single boss, Random.Range(1, 100) < 10 passes for 9 of 99 values.
				// Against a lone type 0 enemy or two enemies, < 5 passes for 4 of 99. A lone enemy
				// of any other type leaves isSign unchanged.
				if(MatchInfo.Instance.Enemy.Length == 1){
					if(MatchInfo.Instance.Enemy[0].EnemyType == 2){
						if(UnityEngine.Random.Range(1, 100) < 10){
							ShowSignAnim();
						}
						else{
							isSign = false;
						}
					}
					else if(MatchInfo.Instance.Enemy[0].EnemyType == 0){
						if(UnityEngine.Random.Range(1, 100) < 5){
							ShowSignAnim();
						}
						else{
							isSign = false;
						}
					}
				}
				else if(MatchInfo.Instance.Enemy.Length == 2){
					if(UnityEngine.Random.Range(1, 100) < 5){
						ShowSignAnim();
					}
					else{
						isSign = false;
					}
				}
				SaveDamage(0);
			}
			if(sid == 1){	// special
				// Base damage comes from the player's matched-hero weapon whichever fighter casts;
				// stored charge is added and then cleared.
				damage = Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack;
				damage += savedamage;
				SaveDamage(0);
				BuffAttackCalc();
				// tempdamage keeps the buffed damage from before ActionAttack's random roll and
				// reductions.
				float tempdamage = damage;
				ActionAttack();
				if(combo == 4){
					// About 21% of the time, a follow-up of 80% of tempdamage goes straight into
					// damageList, bypassing target reductions, and DoDamage plays it. Example:
					// tempdamage 50 queues a 40 point entry.
					if(UnityEngine.Random.Range(0, 100) <= 20){
						new ShowTip().showtip("顺势斩");
						damage = (int)(tempdamage*0.8f);
						if(damage <= 0){
							damage = 1;
						}
						damageList.Add(damage);
						GameUtility.FindDeepChild<MatchSkillAnimation>(transform.parent.gameObject, "Animation").DoDamage();
					}
				}
				else if(combo == 5){
					// Applied after ActionAttack has already queued this hit, so it only changes
					// the damage field carried forward.
					damage = (int)(damage*1.2f);
				}
			}
			else if(sid == 2){	// storage
				if(combo == 0){
					// Example: weapon Attack 100 stores 20 per cast, capped at 100. combo 7's 1.5
					// cap allows up to 150, but a later cast with cap 1 clamps the store back to
					// 100.
					SaveDamage(GameUtility.FloatToInt(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack*0.2f), 1f);
				}
				else if(combo == 6){
					if(UnityEngine.Random.Range(0, 100) <= 20){
						new ShowTip().showtip("强效蓄力");
						SaveDamage(GameUtility.FloatToInt(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack*0.3f), 1f);
					}
					else{
						SaveDamage(GameUtility.FloatToInt(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack*0.2f), 1f);
					}
				}
				else if(combo == 7){
					if(UnityEngine.Random.Range(0, 100) <= 20){
						new ShowTip().showtip("持续蓄力");
						SaveDamage(GameUtility.FloatToInt(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack*0.2f), 1.5f);
					}
					else{
						SaveDamage(GameUtility.FloatToInt(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack*0.2f), 1f);
					}
				}
				transform.parent.GetComponent<MatchHeroInfo>().Animation_Storage1In();
			}
			else if(sid == 10 || sid == 11){	// AOE
				damage = Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack;
				damage += savedamage;
				SaveDamage(0);
				BuffAttackCalc();
				if(combo == 1){
					// Nothing here clears IsAttackAllEnemy. While it is set, ActionAttack scales
					// each hit by 0.6 and ShowDamage keeps the queue.
					transform.parent.GetComponent<MatchHeroInfo>().IsAttackAllEnemy = true;
				}
				ActionAttack();
			}
		}

		public void ShowSignAnim()
		{
			isSign = true;
		}

		/// <summary>
		/// Example for team one's Hero1: damage 100 with two BUFFID 1 entries becomes 106. DamageUp
		/// 0.1 gives int(116.6) = 116, and the environment buff raises it to 127. With the base
		/// cripercent of 30, the crit roll passes for 31 of 1000 values, and a crit multiplies
		/// damage by 1.3.
		/// </summary>
		public void BuffAttackCalc(){
			
			cripercent = 30;
			// Attack buffs apply only to team one's "Hero1"; others keep their damage and
			// cripercent stays 30, though cri may remain set from SkillAction.
			if(transform.parent.parent == OneTeam.transform && transform.parent.name == "Hero1"){	// calculate BUFFs
				if(MatchInfo.Instance.BUFFs.Count > 0){
					damage += MatchInfo.Instance.BUFFs.FindAll(
						delegate (MatchInfo.BUFFData r){
							return r.BUFFID == 1;
					}).Count*3;
				}

				damage = (int)(damage*(1+transform.parent.GetComponent<MatchHeroInfo>().GetHero().DamageUp));

				if(MatchInfo.Instance.MatchEnvironmentBUFF == 1){	// environment buff: damage +10%
					damage = (int)(damage*1.1f);
				}
				//calc weapon attris
				if(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri1ID == 1){
					damage += (int)(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri1ValueS + (Role.Instance.Heros[Role.Instance.MatchHero1].weapon.WeaponLevel-1)*Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri1ValueG);
				}
				if(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri2ID == 2){
					// The weapon's second attribute is scaled into thousandths; for example, 0.02
					// at weapon level 1 adds 20 to cripercent.
					cripercent += (int)(1000*(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri2ValueS + (Role.Instance.Heros[Role.Instance.MatchHero1].weapon.WeaponLevel-1)*Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri2ValueG));
				}

				// Attack rank 5 adds 300 thousandths to this roll about 11% of the time (0..10 of
				// 0..99).
				if(transform.parent.GetComponent<MatchHeroInfo>().GetHero().Attack == 5 && UnityEngine.Random.Range(0, 100) <= 10){
					cripercent += 300;
				}

				if(UnityEngine.Random.Range(0, 1000) <= cripercent){
					cri = true;
					damage = (int)(damage*1.3f);
				}
			}
		}

		public void UpdateAttackDamage(float num){
			percentDamage = num;
		}

		/// <summary>
		/// Runs at the start of every RoundStart, so the random Defence 5 bonus is rerolled each
		/// round. Team one's Hero1 uses buffs and hero stats, and team two uses the enemy tables.
		/// Any other fighter keeps its previous field values, which are still pushed to
		/// MatchHeroInfo.
		/// </summary>
		public void BuffDefenceCalc(){

			heroname = transform.parent.GetComponent<MatchHeroInfo>().GetHeroName();

			if(transform.parent.parent == OneTeam.transform && transform.parent.name == "Hero1"){	// calculate BUFFs
				// With an empty buff list, damagereducenum is not reassigned and keeps its earlier
				// value.
				if(MatchInfo.Instance.BUFFs.Count > 0){
						damagereducenum = MatchInfo.Instance.BUFFs.FindAll(
						delegate (MatchInfo.BUFFData r){
							return r.BUFFID == 2;
					}).Count*2;
				}

				damagereduce = 0f;
				damagereduce += transform.parent.GetComponent<MatchHeroInfo>().GetHero().InjuryDown;

				// Defence rank 5 adds 0.15 with a 20% chance (0..19 of 0..99).
				if(transform.parent.GetComponent<MatchHeroInfo>().GetHero().Defence == 5 && UnityEngine.Random.Range(0, 100) < 20){
					damagereduce += 0.15f;
				}

				if(MatchInfo.Instance.MatchEnvironmentBUFF == 1){	// environment buff: damage reduce +10%
					damagereduce += 0.1f;
				}
			}
			else if(transform.parent.parent == TwoTeam.transform){
				DefAndAtkCalcByName();
			}

			transform.parent.GetComponent<MatchHeroInfo>().SetDamageReduce(damagereduce);
			transform.parent.GetComponent<MatchHeroInfo>().SetDamageReduceNum(damagereducenum);
		}

		/// <summary>
		/// Matches this fighter to MatchInfo enemy entries by name. Each match sets base damage to
		/// 10 plus stored charge, and sets defence scaled by the player's matched-hero weapon. The
		/// loop does not stop at a match, so the last matching entry wins. A fighter that matches
		/// no entry, such as a player hero, keeps its previous damage and defence.
		/// </summary>
		public void DefAndAtkCalcByName(){
			
			for(int i = 0; i < MatchInfo.Instance.Enemy.Length; i++){
				if(heroname == MatchInfo.Instance.Enemy[i].EnemyName){
					damage = 10 + savedamage;
					float weaponLevel = Role.Instance.Heros[Role.Instance.MatchHero1].weapon.WeaponLevel;
					float weaponAttack = Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack;
					
					// Example: weapon Attack 50 at level 3 gives a boss a flat reduction of 15 + 5
					// = 20 and a fraction of 0.2 + 0.045 = 0.245.
					if(MatchInfo.Instance.Enemy[i].EnemyType == 2){	// BOSS
						int NumberDe = MatchInfo.Instance.Enemy[i].EnemyDefence;
						damagereducenum = (int)(15 + weaponAttack*0.1f);
						damagereduce = 0.2f + weaponLevel*0.015f;
						damage += NGUITools.RandomRange(10, 15);
					}
					else{	// normal monster
						int NumberDe = MatchInfo.Instance.Enemy[i].EnemyDefence;
						// An EnemyDefence other than 1 or 2 leaves the previous defence values. An
						// EnemyAttack outside 1 to 3 adds nothing.
						if(NumberDe == 1){
							damagereducenum = NGUITools.RandomRange(3, 5) + (int)(weaponAttack*0.1f);
							damagereduce = 0.1f + weaponLevel*0.01f;
						}
						else if(NumberDe == 2){
							damagereducenum = NGUITools.RandomRange(5,7) + (int)(weaponAttack*0.1f);
							damagereduce = 0.15f + weaponLevel*0.01f;
						}

						int enemyAttack = MatchInfo.Instance.Enemy[i].EnemyAttack;
						if(enemyAttack == 1){
							damage += NGUITools.RandomRange(5, 8);
						}
						else if(enemyAttack == 2){
							damage += NGUITools.RandomRange(8, 15);
						}
						else if(enemyAttack == 3){
							damage += NGUITools.RandomRange(15, 21);
						}
					}
				}
			}
		}

		/// <summary>
		/// A nonzero point adds to the store and clamps it to weapon Attack × max. Zero clears the
		/// store, hides the label and plays the storage-out animation. The label is looked up again
		/// on every call.
		/// </summary>
		public void SaveDamage(int point, float max = 1){
			lbSaveDamage = GameUtility.FindDeepChild<UILabel>(transform.parent.gameObject, "HeroMo/savedamage");

			if(point != 0){
				savedamage += point;
				if(savedamage >= GameUtility.FloatToInt(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack*max)){
					savedamage = GameUtility.FloatToInt(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attack*max);
				}
				lbSaveDamage.text = savedamage.ToString();
				NGUITools.SetActive(lbSaveDamage.gameObject, true);
			}
			else{
				savedamage = 0;
				lbSaveDamage.text = string.Empty;
				NGUITools.SetActive(lbSaveDamage.gameObject, false);
				transform.parent.GetComponent<MatchHeroInfo>().Animation_Storage1Out();
			}
		}

		/// <summary>
		/// TwoTeam is fetched here in case Start has not run yet; its heroes must be named Hero1
		/// and Hero2.
		/// </summary>
		public void HideTargetChoose(){
			if(TwoTeam == null){
				TwoTeam = Match.GetComponent<Match>().TwoTeam.gameObject;
			}
			GameUtility.FindDeepChild(TwoTeam, "Hero1/HeroMo/cha/TargetSelect").gameObject.SetActive(false);
			GameUtility.FindDeepChild(TwoTeam, "Hero2/HeroMo/cha/TargetSelect").gameObject.SetActive(false);
		}

		public void Reset(){
			// Does nothing while the hero object is inactive.
			if(transform.parent.gameObject.activeSelf){
				if(MatchDetail != null){
					MatchDetail.Clear();
				}
				finishsig = true;
			}
		}

		public void Heal(int point)
		{
			GameObject go_healpopup = Instantiate(HealPopup, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			go_healpopup.transform.parent = transform.parent.GetComponent<MatchHeroInfo>().MA.transform.parent;
			go_healpopup.transform.localPosition = transform.parent.GetComponent<MatchHeroInfo>().MA.transform.localPosition;
			go_healpopup.transform.GetChild(0).GetComponent<UILabel>().text = "+" + point.ToString();

			go_healpopup.GetComponent<HealPopup>().type = -1;
			transform.parent.GetComponent<MatchHeroInfo>().SetHeroHp(transform.parent.GetComponent<MatchHeroInfo>().GetHeroHp() + point);
			transform.parent.GetComponent<MatchHeroInfo>().UpdateHeroInfo();
		}

		/// <summary>
		/// -1 means no skill. The name comes from the Role skill with the same id, and a signed
		/// normal attack shows a different label instead.
		/// </summary>
		void ShowSkillName(int skillid){
			if(skillid != -1){
				for(int i = 0; i < Role.Instance.Skills.Length; i++){
					if(Role.Instance.Skills[i].SkillID == skillid){
						transform.parent.GetComponent<MatchHeroInfo>().MA.transform.Find("SkillUsing").GetComponent<UILabel>().text = Role.Instance.Skills[i].SkillName;
						if(isSign && skillid == 0 && IsAlive()){
							transform.parent.GetComponent<MatchHeroInfo>().MA.transform.Find("SkillUsing").GetComponent<UILabel>().text = "狂暴攻击";
						}
						NGUITools.SetActive(SkillUsing, true);
						break;
					}
				}
			}
		}

		public void HideSkillName(){
			
			// Invoke finds the method by its string name, so renaming CloseSkillName breaks this
			// delay without a compile error.
			Invoke("CloseSkillName", 0.3f);
		}

		void CloseSkillName(){
			SkillUsing.GetComponent<UILabel>().text = string.Empty;
			NGUITools.SetActive(SkillUsing, false);
		}

		public bool GetFinishsig(){
			return finishsig;
		}
	}
}
