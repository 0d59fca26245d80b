using UnityEngine;

/// <summary>
/// Adjusts the duration of all child tweens based on the current progress bar's value.
/// </summary>

public class Tutorial5 : MonoBehaviour
{
	/// <summary>
	/// Sets the duration of every child tween from the current progress bar's value.
	/// </summary>

	public void SetDurationToCurrentProgress ()
	{
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		// A bar value of 0 gives 2 seconds and 1 gives 0.5; for example, 0.5 gives 1.25 seconds.
		foreach (UITweener tw in tweens) tw.duration = Mathf.Lerp(2f, 0.5f, UIProgressBar.current.value);
	}
}
