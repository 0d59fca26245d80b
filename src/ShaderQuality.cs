using UnityEngine;

/// <summary>
/// Example script showing how you can adjust the shader LOD based on the quality selected in Quality Settings.
/// </summary>

[AddComponentMenu("NGUI/Examples/Shader Quality")]
[ExecuteInEditMode]
public class ShaderQuality : MonoBehaviour
{
	/// <summary>
	/// Starting at 600 means the first Update applies the LOD, unless the quality level is 5.
	/// </summary>
	int mCurrent = 600;

	void Update ()
	{
		// Quality level 0 maps to LOD 100, and level 2 to 300.
		int level = (QualitySettings.GetQualityLevel() + 1) * 100;

		if (mCurrent != level)
		{
			mCurrent = level;
			Shader.globalMaximumLOD = mCurrent;
		}
	}
}
