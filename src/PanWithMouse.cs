using UnityEngine;

/// <summary>
/// Attach this to a child of the anchor class to make it do parallax effects based on mouse position.
/// </summary>

[AddComponentMenu("NGUI/Examples/Pan With Mouse")]
public class PanWithMouse : MonoBehaviour
{
	/// <summary>
	/// Maximum rotation angle around the X and Y axis.
	/// </summary>

	public Vector2 degrees = new Vector2(5f, 3f);

	/// <summary>
	/// Range of movement before it is clamped off.
	/// </summary>
	
	public float range = 1f;
	
	Transform mTrans;
	Quaternion mStart;
	Vector2 mRot = Vector2.zero;

	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}

	void Update ()
	{
		float delta = RealTime.deltaTime;

		Vector3 pos = Input.mousePosition;

		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;

		// A floor of 0.1 keeps the divisions below from blowing up or flipping sign at zero or
		// negative ranges.
		if (range < 0.1f) range = 0.1f;

		// Maps the cursor to -1..1 from the screen centre; with range 0.5, a quarter width from
		// centre already reaches 1.
		float x = Mathf.Clamp((pos.x - halfWidth) / halfWidth / range, -1f, 1f);
		float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight / range, -1f, 1f);

		// Eases toward the target at a rate of 5 per second.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), delta * 5f);

		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * degrees.y, mRot.x * degrees.x, 0f);
	}
}
