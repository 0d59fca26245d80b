/*
 * Places an enemy eye sign at a fixed local position chosen by matchHeroInfo.heroname, and plays
 * EnemyEyeSign each time the object is enabled; SetDisable hides it again.
 */
using UnityEngine;
using BriroFen;
/// <summary>
/// Enemy sign.
/// </summary>
public class EnemySign : MonoBehaviour {
	// 动画播放器
	Animator ani;
	public MatchHeroInfo matchHeroInfo;
	Vector3 wolfPoint = new Vector3(-8, 8, 0);
	Vector3 wolfKingPoint = new Vector3(-5, 8, 0);
	Vector3 pigPoint = new Vector3(-7, 4, 0);
	Vector3 spiderPoint = new Vector3(19, 16, 0);
	Vector3 batPoint = new Vector3(15, -14, 0);
	// Use this for initialization
	void OnEnable () {
		// The Animator is fetched on the first enable and reused afterwards.
		if(ani == null)
		{
			ani = GetComponent<Animator>();
		}
		
		// A heroname matching none of the five names keeps the previous local position.
		if(matchHeroInfo.heroname == "灰狼")
		{
			transform.localPosition = wolfPoint;
		}
		else if(matchHeroInfo.heroname == "灰狼王")
		{
			transform.localPosition = wolfKingPoint;
		}
		else if(matchHeroInfo.heroname == "野猪")
		{
			transform.localPosition = pigPoint;
		}
		else if(matchHeroInfo.heroname == "蜘蛛")
		{
			transform.localPosition = spiderPoint;
		}
		else if(matchHeroInfo.heroname == "蝙蝠")
		{
			transform.localPosition = batPoint;
		}

		ani.Play("EnemyEyeSign");
	}
	public void SetDisable()
	{
		gameObject.SetActive(false);
	}
}
