using UnityEngine;

/// <summary>
/// Changes the color of the sprite based on the slider's current value.
/// </summary>

[RequireComponent(typeof(UIProgressBar))]
[AddComponentMenu("NGUI/Examples/Slider Colors")]
public class UISliderColors : MonoBehaviour
{
	/// <summary>
	/// Sprite that will have its color modified.
	/// </summary>

	public UISprite sprite;

	/// <summary>
	/// Different colors ordered from the beginning of the slider's value
	/// to its end. If you have only one value, then the sprite's color
	/// will always stay that value. If you have two, it will be used for
	/// both the start and the end of the slider. And so on.
	/// </summary>

	public Color[] colors = new Color[] { Color.red, Color.yellow, Color.green };

	UIProgressBar mBar;

	void Start ()
	{
		mBar = GetComponent<UIProgressBar>();
		Update();
	}

	void Update ()
	{
		if (sprite == null || colors.Length == 0) return;
		float val = mBar.value;
		// Scales the value onto the colour segments; with three colours, 0.75 becomes 1.5, halfway
		// between colours 1 and 2.
		val *= (colors.Length - 1);

		int index = Mathf.FloorToInt(val);
		Color c = colors[0];

		// A negative index keeps the first colour, and an index past the end uses the last.
		if (index >= 0)
		{
			if (index + 1 < colors.Length)
			{
				float lerp = val - index;
				c = Color.Lerp(colors[index], colors[index + 1], lerp);
			}
			else if (index < colors.Length)
			{
				c = colors[index];
			}
			else
			{
				c = colors[colors.Length - 1];
			}
		}

		// The sprite keeps its own alpha; only RGB follows the slider.
		c.a = sprite.color.a;
		sprite.color = c;
	}
}
