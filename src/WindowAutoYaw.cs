using UnityEngine;

/// <summary>
/// Script used in the simple table example to distort the panel as it's being dragged.
/// </summary>

[AddComponentMenu("NGUI/Examples/Window Auto-Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
	public int updateOrder = 0;
	public Camera uiCamera;
	public float yawAmount = 20f;

	Transform mTrans;

	/// <summary>
	/// Relies on mTrans having been set in OnEnable; it clears the tilt when disabled.
	/// </summary>
	void OnDisable () { mTrans.localRotation = Quaternion.identity; }

	void OnEnable ()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		mTrans = transform;
	}

	void Update ()
	{
		if (uiCamera != null)
		{
			Vector3 pos = uiCamera.WorldToViewportPoint(mTrans.position);
			// Viewport x from 0 to 1 maps to -1..1, so the yaw runs from -yawAmount at the left
			// edge to +yawAmount at the right.
			mTrans.localRotation = Quaternion.Euler(0f, ((pos.x * 2f) - 1f) * yawAmount, 0f);
		}
	}
}
