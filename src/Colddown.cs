/*
 * Shows a cooldown. initcd fills the overlay and shows colddown as the label text, and seti(true)
 * starts the countdown that Update drains each frame. Each elapsed second lowers the label by one.
 * At zero the timer resets, stops and hides the object.
 */
using UnityEngine;

public class Colddown : MonoBehaviour
{

		public float colddown;

		private UILabel time;

		private UISprite cdbg;

		private float timeRate;

		public int i;

		void Start ()
		{
				initcd ();
		}

		void Update ()
		{
				if (i == 1)
						cd ();
		}
	
		//	技能冷却
		public void initcd ()
		{
				cdbg = transform.GetChild (0).GetComponent<UISprite> ();
				time = GetComponent<UILabel> ();
				time.text = colddown.ToString ();
				cdbg.fillAmount = 1;
				timeRate = 1;
		}

		void cd ()
		{
				cdbg.fillAmount -= Time.deltaTime / colddown;
				timeRate -= Time.deltaTime;
				// The label text serves as the counter, so it must stay a number.
				float i = float.Parse (time.text);

				if (timeRate <= 0) {
						timeRate = 1;
						if (cdbg.fillAmount == 0)
								cdbg.fillAmount = 1;
						if (i > 0) {
								i--;
								if (i == 0) {
										i = colddown;

										cdbg.fillAmount = 1;

										seti (false);

										gameObject.SetActive (false);

								}
						}
						time.text = i.ToString ();
				}
		}
	
		public void seti (bool sig)
		{
				if (sig)
						i = 1;
				else
						i = 0;
		}
}
