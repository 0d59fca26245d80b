/*
 * Floating damage number that rises at 0.15·(1−t²) units per second, drifts sideways by type and
 * ran, and destroys itself after FreeTime.
 */
using UnityEngine;
using System.Collections;

public class DamagePopup : MonoBehaviour
{
		public Camera nowCa;
		public int type;
		public int Damagetype;
		private float i = 0;
		private int ran = 1;
		public float FreeTime = 0.6f;
	
		void Start ()
		{
			// Even and odd sibling positions drift opposite ways, so neighboring popups split
			// apart.
			if (transform.GetSiblingIndex () % 2 == 0) {
						ran = 1;
			} else {
						ran = -1;
			}
			StartCoroutine ("Free");
		}

		void Update ()
		{
				transform.Translate (Vector3.up * (1 + -i * i) * 0.15f * Time.deltaTime);
				transform.Translate (Vector3.right * (float)type * 0.15f * ran * Time.deltaTime);
				i += Time.deltaTime;
		}
	
		IEnumerator Free ()
		{
				yield return new WaitForSeconds (FreeTime);
				Destroy (gameObject);
		}
}
