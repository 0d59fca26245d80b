/*
 * Scrolls the background left at 80 units per second while move is set, and after SetAlpha(true)
 * fades both background sprites toward transparency. SetAlpha(false) stops the fade and restores
 * the colour and the position saved in Awake.
 */
using UnityEngine;
using BriroFen;

public class MatchMap : MonoBehaviour
{
	
	public bool move;//是否移动
	
	public SpriteRenderer map1Sprite;//背景1的图片
	
	
	public SpriteRenderer map2Sprite;//背景2的图片
	
	
	private float speed = 80f;

	
	private Color mapColor = Color.white;//原背景颜色
	
	
	private bool isAlpha = false;//背景是否透明
	
	private Vector3 initPos;//原背景位置
	
	void Awake()
	{
		initPos = transform.localPosition;
	}
	
	void Update()
	{
		//如果允许移动背景
		if (move) 
		{
			transform.localPosition += Vector3.left * Time.deltaTime * speed;
		}
		//如果隐藏背景
		if (isAlpha) 
		{
			// Each frame removes 5% of the remaining alpha, so the fade speed depends on frame
			// rate. isAlpha only clears when map1's alpha reads exactly 0.
			map1Sprite.color = Color.Lerp(map1Sprite.color,new Color(map1Sprite.color.r,map1Sprite.color.g,map1Sprite.color.b,0f),0.05f);
			map2Sprite.color = Color.Lerp(map2Sprite.color,new Color(map2Sprite.color.r,map2Sprite.color.g,map2Sprite.color.b,0f),0.05f);
			if(map1Sprite.color.a == 0)
			{
				isAlpha = false;
			}
		}
	}
	
	/// <summary>
	/// 改变背景颜色
	/// </summary>
	/// <param name="l">关卡数1~9</param>
	public void ChangeBGColor(int l)
	{
		if (l>=1 && l<=9) {
			// The grey level is (255-(l-1)*9)/255: level 1 gives full white and level 9 gives
			// 183/255. Levels outside 1 to 9 are ignored.
			transform.GetChild(0).GetChild(0).GetComponent<UISprite>().color = new Color((255f-(l-1)*9)/255f,(255f-(l-1)*9)/255f,(255f-(l-1)*9)/255f);
			transform.GetChild(0).GetChild(1).GetComponent<UISprite>().color = new Color((255f-(l-1)*9)/255f,(255f-(l-1)*9)/255f,(255f-(l-1)*9)/255f);
		}
	}
	
	/// <summary>
	/// 设置背景透明度
	/// </summary>
	/// <param name="alpha">是否透明</param>
	public void SetAlpha(bool alpha)
	{
		if (alpha)
		{
			isAlpha = alpha;
		}
		else
		{
			transform.localPosition = initPos;
			map1Sprite.color = mapColor;
			map2Sprite.color = mapColor;
			isAlpha = alpha;
		}
	}
}
