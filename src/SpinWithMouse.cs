using UnityEngine;

/// <summary>
/// Add this script to an object that should spin with the mouse (or a finger, if on a mobile device).
/// </summary>

[AddComponentMenu("NGUI/Examples/Spin With Mouse")]
public class SpinWithMouse : MonoBehaviour
{
	/// <summary>
	/// Target to spin. If none is specified, this object's transform will be used instead.
	/// </summary>

	public Transform target;
	public float speed = 1f;

	Transform mTrans;

	void Start () { mTrans = transform; }

	void OnDrag (Vector2 delta)
	{
		// Cancels the click for this touch, so dragging to spin does not also fire a click on
		// release.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

		if (target != null)
		{
			// Multiplying on the left turns about the parent's Y axis; at speed 1, a 10-pixel drag
			// turns -5 degrees.
			target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
		}
		else
		{
			mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
		}
	}
}
