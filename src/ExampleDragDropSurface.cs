using UnityEngine;

/// <summary>
/// Example Drag & Drop object is optimized to work on surfaces that have colliders attached to them.
/// When you drop the Drag & Drop item onto the surface, it spawns a copy of the specified game object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Surface (Example)")]
public class ExampleDragDropSurface : MonoBehaviour
{
	/// <summary>
	/// Whether the object will be rotated to face the normal of whatever surface is below it.
	/// F.ex. if you drop a Drag & Drop item onto a wall, it will be turned horizontally. Useful for wall decorations.
	/// </summary>

	public bool rotatePlacedObject = false;
}
