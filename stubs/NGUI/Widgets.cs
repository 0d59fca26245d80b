// Stand-in for the NGUI library: widgets (UIRect, UIWidget, UILabel, UISprite, UIAtlas, UIPanel, UISpriteAnimation, UITextList).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth, width = 100, height = 100;
	public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
	public Font trueTypeFont { get; set; }

	// Without glyph art the stand-in spreads the printed characters evenly over the label's width, centred on it.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		string shown = NGUIText.StripSymbols(text);
		float x = transform.InverseTransformPoint(worldPos).x / width + 0.5f;
		if (shown.Length == 0 || x < 0f || x >= 1f) return null;
		int k = (int)(x * shown.Length), index = -1;
		for (int i = 0; i < text.Length && index < 0; )
		{
			if (NGUIText.ParseSymbol(text, ref i)) continue;
			if (k-- == 0) index = i;
			i++;
		}
		return GetUrlAtCharacterIndex(index);
	}

	public string GetUrlAtCharacterIndex(int characterIndex)
	{
		if (characterIndex == -1 || characterIndex >= text.Length - 6) return null;
		int linkStart = string.CompareOrdinal(text, characterIndex, "[url=", 0, 5) == 0 ? characterIndex : text.LastIndexOf("[url=", characterIndex);
		if (linkStart == -1) return null;
		linkStart += 5;
		int linkEnd = text.IndexOf("]", linkStart);
		if (linkEnd == -1) return null;
		int urlEnd = text.IndexOf("[/url]", linkEnd);
		return urlEnd == -1 || characterIndex <= urlEnd ? text.Substring(linkStart, linkEnd - linkStart) : null;
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	float mFill = 1f;
	public UIAtlas atlas { get; set; }
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UIPanel : UIRect
{
	public int depth;
	public Vector2 clipOffset;
	float mAlpha = 1f;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	protected UISprite mSprite;
	protected float mDelta;
	protected int mIndex;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / framesPerSecond;
		if (rate >= mDelta) return;
		mDelta -= rate;
		if (++mIndex >= mSpriteNames.Count) { mIndex = 0; mActive = loop; }
		if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData s in mSprite.atlas.spriteList)
			if (string.IsNullOrEmpty(namePrefix) || s.name.StartsWith(namePrefix, System.StringComparison.Ordinal)) mSpriteNames.Add(s.name);
		// Ordinal sort; NGUI sorts with the default culture-aware comparison, so names differing
		// in case or symbols may order differently.
		mSpriteNames.Sort(string.CompareOrdinal);
	}

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[0];
	}
}

public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 100;
	protected List<string> mParagraphs = new List<string>();
	UILabel mLabel;

	public UILabel textLabel
	{
		get
		{
			if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
			if (mLabel == null) mLabel = GetComponent<UILabel>();
			return mLabel;
		}
		set { mLabel = value; }
	}

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		// Every kept paragraph goes into the label at once; NGUI's UITextList wraps them to the
		// label and shows only the lines that fit at its scroll position.
		textLabel.text = string.Join("\n", mParagraphs);
	}

	public void Clear()
	{
		mParagraphs.Clear();
		textLabel.text = "";
	}
}
