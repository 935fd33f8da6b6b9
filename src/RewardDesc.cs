/*
 * Shows a sibling hint only while this sprite is held down; Start picks the hint's localized text
 * from this object's sprite name and then hides the hint.
 */
using UnityEngine;

public class RewardDesc : MonoBehaviour 
{
	private UISprite desc;

	void Start () 
	{
		// The hint must be a sibling named "rewarddesc" under the same parent.
		desc = transform.parent.Find ("rewarddesc").gameObject.GetComponent<UISprite>();

		if (gameObject.GetComponent<UISprite>().spriteName.Equals("21045_5")) {
			desc.GetComponentInChildren<UILabel>().text = TxtReader.LocalString("reward_desc");
		}
		else if (gameObject.GetComponent<UISprite>().spriteName.Equals("21040")) {
			desc.GetComponentInChildren<UILabel>().text = TxtReader.LocalString("reward_desc2");
		}
		else if (gameObject.GetComponent<UISprite>().spriteName.Equals("10045")) { 
			desc.GetComponentInChildren<UILabel>().text = TxtReader.LocalString("reward_desc3");
		}
		else {
			// Any sprite name not matched above falls back to the fourth text.
			desc.GetComponentInChildren<UILabel>().text = TxtReader.LocalString("reward_desc4");
		}
		desc.gameObject.SetActive(false);
	}

	void OnPress (bool isPress) 
	{
		desc.gameObject.SetActive(isPress);
	}
}
