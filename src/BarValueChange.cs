/*
 * Lowers this sprite's fill toward its parent slider's value by 0.01 per frame in a coroutine,
 * then snaps to the exact value; a higher value is set at once.
 */
using UnityEngine;
using System.Collections;

public class BarValueChange : MonoBehaviour
{

		private UISprite bar;

		public void ValueChange ()
		{
				bar = GetComponent<UISprite> ();
				StartCoroutine (change (bar.transform.parent.GetComponent<UISlider> ().value));
		}

		IEnumerator change (float mainbarvalue)
		{
				while (mainbarvalue < bar.fillAmount) {
						bar.fillAmount -= 0.01f;
						yield return new WaitForEndOfFrame ();
				}
				if (mainbarvalue >= bar.fillAmount) {
						bar.fillAmount = mainbarvalue;
				}
		}
}
