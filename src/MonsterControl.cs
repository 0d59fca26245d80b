/*
 * Caches the Animator on the child named Animation and draws an immediate-mode Attack button near
 * the right edge that zeroes Speed and fires the Attack1 trigger.
 */
using UnityEngine;

public class MonsterControl : MonoBehaviour {
	Rigidbody2D MonsterRig;
	Animator anim;
	// Use this for initialization
	void Start () {
		anim=transform.Find("Animation").GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() 
	{
		GUILayout.BeginArea(new Rect(Screen.width * 0.8f, Screen.height * 0.215f, Screen.width * 0.2f, Screen.height * 0.075f));
		if (GUILayout.Button("Attack", GUILayout.Width(Screen.width * 0.2f), GUILayout.Height(Screen.height * 0.075f)))
		{
			anim.SetFloat("Speed", 0);
			anim.SetTrigger("Attack1");
		}
		GUILayout.EndArea();
	}
}
