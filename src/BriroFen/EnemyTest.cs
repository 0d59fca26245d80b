/*
 * Handles hits on a unit. BeAttack spawns a damage popup and marks it critical when type is 1. The
 * popup drifts sideways in a direction set by typeid. For Player-tagged units, BeAttack refreshes
 * the head bar. It clamps CurHP at zero and, for own units (typeid 0), refreshes the battle
 * window's role HP. Attack2 forwards to the HeroSkillEffect on the child named Animation.
 */
using UnityEngine;

namespace BriroFen
{
	//Test模拟现实中敌人的...
	public class EnemyTest : MonoBehaviour
	{
		//0为己方单位  1为敌方单位
		public int typeid;
		
		public GameObject PopupDamage;
		public GameObject PopupHeal;
		
		public int MaxHP;
		
		public int CurHP;
	
		//敌人头顶血条
		UISlider hpbar;
		
		void Start ()
		{
			hpbar = transform.GetChild (2).GetChild (0).GetComponent<UISlider> ();
		}
	
		//受击函数
		public void BeAttack (int type)
		{
			GameObject go = UnityEngine.Object.Instantiate (PopupDamage, transform.position, Quaternion.identity) as GameObject;
			if (type == 1) {
				//暴击
				go.GetComponent<DamagePopup> ().Damagetype = 1;
			} else
				go.GetComponent<DamagePopup> ().Damagetype = 0;
			if (typeid == 0)
				go.GetComponent<DamagePopup> ().type = -1;
			else if (typeid == 1)
				go.GetComponent<DamagePopup> ().type = 1;
			if (transform.tag == "Player") {
				// CurHP is only read here, so the caller lowers it before calling, and a negative
				// value reaches the bar before the clamp below.
				hpbar.value = (float)CurHP / (float)MaxHP;
			}
			if (CurHP < 0)
				CurHP = 0;
			if (typeid == 0)
					UIManager.GetInstance ().GetGameWindowScript<UIBattle> (WindowID.WindowID_Battle).RoleHP ();
		}
		
		public void Heal ()
		{
		}
		
		//攻击函数
		public void Attack2(){
			
			transform.Find("Animation").GetComponent<HeroSkillEffect>().Attack2();
			
		}
	
	}
}
