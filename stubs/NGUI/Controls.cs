// Stand-in for the NGUI library: controls (progress bar, slider, scroll bar, buttons, toggle, input, popup list, grid, scroll view, drag and drop, storage slot).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value || current != null || !NGUITools.GetActive(this)) return;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }
	public Color disabledColor = Color.grey;
	protected State mState = State.Normal;
	protected Color mDefaultColor;
	bool mInit;

	public Color defaultColor { get { Init(); return mDefaultColor; } set { Init(); mDefaultColor = value; SetState(mState, true); } }

	void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget[] w = GetComponents<UIWidget>();
		mDefaultColor = w.Length > 0 ? w[0].color : Color.white;
	}

	/// <summary>
	/// NGUI tweens the button's colour over its duration unless instant is set, and uses its hover
	/// and pressed colours. This stub ignores instant, gives every state except Disabled the
	/// default colour, and colours only the first widget on this object.
	/// </summary>
	public void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		foreach (UIWidget w in GetComponents<UIWidget>()) { w.color = state == State.Disabled ? disabledColor : mDefaultColor; break; }
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A button takes clicks through its collider; the stand-in gives it one when switched, as the prefab would have.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			foreach (BoxCollider c in GetComponents<BoxCollider>()) return c.enabled;
			return true;
		}
		set
		{
			NGUITools.AddMissingComponent<BoxCollider>(gameObject).enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIButtonScale : MonoBehaviour { }

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true, mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else Set(value); }
	}

	void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	public void Set(bool state, bool notify = true)
	{
		if (!mStarted) { mIsActive = startsActive = state; return; }
		if (mIsActive == state) return;
		mIsActive = state;
		if (!notify || current != null) return;
		current = this;
		EventDelegate.Execute(onChange);
		current = null;
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>(), onChange = new List<EventDelegate>();
	string mValue = "", mDefaultText = "";
	bool mDoInit = true;

	void Init()
	{
		if (!mDoInit) return;
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) mDefaultText = label.text;
	}

	public string value
	{
		get { Init(); return mValue; }
		set
		{
			Init();
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			if (current != null) return;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set { if (value) UICamera.selectedObject = gameObject; else if (isSelected) UICamera.selectedObject = null; }
	}

	void UpdateLabel() { if (label != null) label.text = mValue == "" ? mDefaultText : mValue; }

	public void Submit()
	{
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onSubmit);
			current = null;
		}
		gameObject.SendMessage("OnSubmit", null, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mSelected;

	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			if (current == this) return;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public bool repositionNow { set { if (value) enabled = true; } }

	protected virtual void Start() { Reposition(); enabled = false; }
	protected virtual void Update() { Reposition(); enabled = false; }

	// The children in a row, a cell apart.
	public void Reposition()
	{
		// NGUI's grid also follows its arrangement, maxPerLine and sorting. Here every child, in
		// sibling order, goes in one row at cellWidth times its index and keeps its own z.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(cellWidth * i, 0f, t.localPosition.z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;

	public UIPanel panel { get { return NGUITools.AddMissingComponent<UIPanel>(gameObject); } }

	protected virtual void Awake() { mStart = transform.localPosition; }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	// The content's beginning is where the view stood when it was made.
	public void ResetPosition() { MoveRelative(mStart - transform.localPosition); }
}

public class UIDragDropContainer : MonoBehaviour { }

public class UIDragDropItem : MonoBehaviour
{
	protected virtual void OnDrag(Vector2 delta) { transform.localPosition += new Vector3(delta.x, delta.y, 0f); }

	protected virtual void OnDragEnd() { OnDragDropRelease(UICamera.hoveredObject); }

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		if (container != null) transform.parent = container.transform;
		UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);
		if (grid != null) grid.repositionNow = true;
	}
}

public class UIStorageSlot : MonoBehaviour
{
	public int slot;
}
