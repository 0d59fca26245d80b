/*
 * Floating heal popup that rises at 0.3·(1−t²) units per second, fades its first child's label by
 * one alpha per second, and destroys itself after FreeTime.
 */
using UnityEngine;
using System.Collections;

public class HealPopup : MonoBehaviour
{
		public Camera nowCa;
	public int type;
		public int Damagetype;
		private float i = 0;
		public float FreeTime = 0.6f;
		
		void Start ()
		{
				StartCoroutine ("Free");
		}
		
		void Update ()
		{
				transform.Translate (Vector3.up * (1 + -i*i) * 0.3f * Time.deltaTime);
				i += Time.deltaTime;
				transform.GetChild(0).GetComponent<UILabel>().alpha-=Time.deltaTime;
		}
		
		IEnumerator Free ()
		{
				yield return new WaitForSeconds (FreeTime);
				Destroy (gameObject);
		}
}
