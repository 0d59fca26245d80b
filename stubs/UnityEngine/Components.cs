// Stand-in for the Unity engine (UnityEngine): built-in components and assets (colliders, renderers, camera, audio, animator, sprites...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public partial class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public partial class Rigidbody2D : Component { }

	public abstract partial class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}
	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public partial class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float Half(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Half(v.z);
			return new Vector3(v.x / (2f * h * aspect) + 0.5f, v.y / (2f * h) + 0.5f, v.z);
		}
	}

	public partial class AudioSource : Behaviour
	{
		bool playing;
		double start;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get { return playing && clip && (loop || EngineLoop.time < start + clip.length); } }
		public void Play() { playing = clip; start = EngineLoop.time; }
		public void Stop() { playing = false; }
	}

	public partial class Animator : Behaviour
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		internal string state;
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		internal override Component CloneComponent()
		{
			Animator a = (Animator)base.CloneComponent();
			a.floats = new Dictionary<string, float>(); a.bools = new Dictionary<string, bool>();
			return a;
		}
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		/// <summary>
		/// A trigger is kept as a bool that stays true here, whereas Unity keeps triggers as their
		/// own parameter type and resets them when a transition consumes them.
		/// </summary>
		public void SetTrigger(string name) { bools[name] = true; }
		/// <summary>
		/// Only the state name is stored here; layer and normalizedTime are ignored and no state is
		/// entered, whereas Unity's Animator starts playing that state.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
	}

	// ---- assets
	public partial class Sprite : Object { }
	public partial class Font : Object { }
	public partial class RuntimeAnimatorController : Object { }
	public partial class AudioClip : Object { public float length { get; internal set; } }
	public partial class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
	}
	// ---- input, screen, settings, immediate-mode GUI
	public static partial class Input
	{
		public static Vector3 mousePosition { get; set; }
	}
	public static partial class Screen
	{
		/// <summary>
		/// The screen is fixed at 1280 by 720 in this stub, so Camera.aspect is always 16:9, while
		/// Unity reports the real window size.
		/// </summary>
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
	}
	public static partial class QualitySettings
	{
		static int level = 5;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}
	public sealed partial class GUILayoutOption { internal string kind; internal float value; }
	public static partial class GUILayout
	{
		static readonly Stack<Rect> areas = new Stack<Rect>();
		static Vector2 cursor;
		// A pointer press (GUI coordinates: from the top left) that the next GUI pass hands to the button under it.
		public static Vector2? press;
		public static void BeginArea(Rect screenRect) { areas.Push(screenRect); cursor = new Vector2(screenRect.x, screenRect.y); }
		public static void EndArea() { areas.Pop(); }
		// Buttons are laid out down from the area's corner, sized by their Width/Height options.
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			// The label text is ignored and nothing is drawn, unlike Unity's button; this one only
			// checks whether a pending press falls inside its rectangle, then consumes that press.
			float w = 100f, h = 20f;
			foreach (GUILayoutOption o in options) if (o.kind == "Width") w = o.value; else h = o.value;
			Vector2 at = cursor;
			cursor.y += h;
			if (!press.HasValue || press.Value.x < at.x || press.Value.x >= at.x + w || press.Value.y < at.y || press.Value.y >= at.y + h) return false;
			press = null;
			return true;
		}
		public static GUILayoutOption Width(float width) { return new GUILayoutOption { kind = "Width", value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { kind = "Height", value = height }; }
	}

	public partial struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	// ---- attributes
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
	public sealed partial class ExecuteInEditMode : Attribute { }
	public sealed partial class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}
	public partial class PropertyAttribute : Attribute { }
	public sealed partial class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public partial class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public partial class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
}
