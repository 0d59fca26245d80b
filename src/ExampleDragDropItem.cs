using UnityEngine;

/// <summary>
/// Drag and Drop item class -- put it on objects that you want to be able to drag and drop.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class ExampleDragDropItem : UIDragDropItem
{
	public GameObject prefab;

	/// <summary>
	/// Instantiate the Drag and Drop object when the item has been dropped.
	/// </summary>

	protected override void OnDragDropRelease (GameObject surface)
	{
		if (surface != null)
		{
			// Find the drop area. This script is usually attached to the collider object.
			ExampleDragDropSurface drop = surface.GetComponent<ExampleDragDropSurface>();

			if (drop != null)
			{
				// Add a new object to the surface and copy the local scale
				GameObject go = NGUITools.AddChild(drop.gameObject, prefab);
				// The copy takes the drop surface's local scale, not the prefab's.
				go.transform.localScale = drop.transform.localScale;

				// Transform's position, rotation and scale, should copy from transformed object
				Transform t = go.transform;
				t.position = UICamera.lastWorldPosition;

				if (drop.rotatePlacedObject)
				{
					// Aims the forward axis along the hit surface normal, then turns 90 degrees
					// about X so the object lies flat against that surface.
					t.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);
				}

				// Destroy this object.
				NGUITools.Destroy(gameObject);
				// Returning here skips the base release handling, because this item has already
				// been destroyed.
				return;
			}
		}

		// If we've reached this point, we didn't find any drag-and-drop targets. We shouldn't destroy the item.
		base.OnDragDropRelease(surface);
	}
}
