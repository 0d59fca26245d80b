using UnityEngine;

/// <summary>
/// Example script showing how you can use an On Click notification to load a new level.
/// </summary>

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	/// <summary>
	/// An empty or unset level name makes the click do nothing.
	/// </summary>
	void OnClick() { if (!string.IsNullOrEmpty(levelName)) Application.LoadLevel(levelName); }
}
