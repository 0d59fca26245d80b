/*
 * Turns this object in LateUpdate to face target, easing toward it instead of snapping.
 */
using UnityEngine;

/// <summary>
/// Script used in the Scroll View example scene.
/// </summary>

[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour
{
	public int level = 0;
	public Transform target;
	public float speed = 8f;

	Transform mTrans;

	void Start () { mTrans = transform; }

	void LateUpdate ()
	{
		if (target != null)
		{
			Vector3 forward = target.position - mTrans.position;
			float mag = forward.magnitude;

			if (mag > 0.001f)
			{
				Quaternion rot = Quaternion.LookRotation(forward);
				// Each frame covers speed × deltaTime of the remaining turn, for example 8 × 0.02
				// = 0.16; Clamp01 caps long frames at a full snap.
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, rot, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
