using UnityEngine;

/// <summary>
/// Scales this transform down on screens narrower than 2:3, also in the editor.
/// </summary>
[ExecuteInEditMode]
public class Ratio : MonoBehaviour
{
	private void Awake()
	{
		float aspect = (float)Screen.width / Screen.height;
		if (aspect > 16f / 24f)
		{
			base.transform.localScale = Vector3.one;
		}
		else
		{
			// Aspect 0.5625 (9:16) gives a scale of 0.84375. Exactly 2:3 also lands here and gives
			// 1.
			base.transform.localScale = Vector3.one * aspect * 960f / 640f;
		}
	}
}
