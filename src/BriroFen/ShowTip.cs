using UnityEngine;

namespace BriroFen
{
	// A short message to the player, on the UI root's "Tip" label, which fades out after a while.
	public class ShowTip
	{
		private const float ShowTime = 1.5f;

		public void showtip(string msg)
		{
			Show(msg, ShowTime);
		}

		// A task taken or done; extraTime keeps the tip up that much longer.
		public void showtiptask(string taskName, bool done, float extraTime)
		{
			Show((done ? "完成任务：" : "接受任务：") + taskName, ShowTime + extraTime);
		}

		// A training's result: 1 progress towards the next level (0..1), 2 a level gained, 0 nothing left to train.
		public void showtipability(string abilityName, int result, float progress)
		{
			if (result == 1)
				Show(abilityName + " 训练进度 " + (progress * 100f).ToString("0") + "%", ShowTime);
			else if (result == 2)
				Show(abilityName + " 等级提升！", ShowTime);
			else
				Show(abilityName + " 已达最高等级", ShowTime);
		}

		// Takes down the "connecting" sign, if one is up.
		public void closelinking()
		{
			GameObject linking = GameObject.Find("Linking");
			if (linking != null)
				linking.SetActive(false);
		}

		private void Show(string msg, float time)
		{
			Debug.Log("Tip: " + msg);
			UIManager ui = UIManager.GetInstance();
			if (ui == null)
				return;
			Transform tip = ui.transform.Find("Tip");
			if (tip == null)
			{
				tip = new GameObject("Tip").transform;
				tip.SetParent(ui.transform, false);
				tip.gameObject.AddComponent<UILabel>();
				TweenAlpha fade = tip.gameObject.AddComponent<TweenAlpha>();
				fade.to = 0f;
				fade.duration = 0.5f;
			}
			tip.GetComponent<UILabel>().text = msg;
			TweenAlpha tw = tip.GetComponent<TweenAlpha>();
			tw.ResetToBeginningExtension(0f);
			tw.delay = time;
			tw.PlayForward();
		}
	}
}
