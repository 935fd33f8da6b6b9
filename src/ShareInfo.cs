/*
 * Each frame, counts down three hours from WeiXin.dt and then shows the share prompt, and sets the
 * function label by Factory.ShareCount.
 */
using UnityEngine;

public class ShareInfo : MonoBehaviour 
{
	public UILabel func;
	public UILabel desc;
	public UISprite icon;

	void Update () {
		if (System.DateTime.Now.Subtract (WeiXin.dt).TotalSeconds >= 10800) {
			icon.spriteName = "60005";
			icon.height = 60;
			desc.text = "分享微信";
		} else {
			// Remaining seconds out of 10800 (three hours); e.g. 3725 left formats as "1:02:05".
			int seconds = 10800 - (int)System.DateTime.Now.Subtract (WeiXin.dt).TotalSeconds;
			desc.text = string.Format ("{0}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
		}

		// The text is only reassigned when it differs.
		if (Factory.ShareCount == 0 && func.text != TxtReader.LocalString("shareinfo_label2")) {
			func.text = TxtReader.LocalString("shareinfo_label2");
		} else if (Factory.ShareCount > 0 && func.text != TxtReader.LocalString("shareinfo_label3")) {
			func.text = TxtReader.LocalString("shareinfo_label3");
		}
	}
}
