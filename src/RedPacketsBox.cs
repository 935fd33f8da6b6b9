/*
 * Shows a panel that fills its labels from Init settings. Its button copies the code label to the
 * clipboard and then opens WeiXin.
 */
using UnityEngine;

public class RedPacketsBox : MonoBehaviour
{
	public Button goWeChat;

	public UILabel goWeChatLabel;

	public Button Close;

	public Button OpenBtn;

	public UILabel redPacketNum;

	public UILabel stepLabel;

	public static string shareText = "生娃赚钱两不误，2888元现金带回家！没有最二逼，只有更二逼！";

	private void Awake()
	{
		// Hiding itself in Awake delays Start, and with it the goWeChat and Close handlers, until
		// the box is first shown.
		base.gameObject.SetActive(false);
		OpenBtn.eClick += delegate
		{
			base.gameObject.SetActive(true);
			redPacketNum.text = Init.GetInitSetting("wx_bonus_code", string.Empty);
			goWeChatLabel.text = Init.GetInitSetting("wx_bonus_button", "分享朋友圈");
			stepLabel.text = Init.GetInitSetting("wx_bonus_detail", string.Empty);
		};
		// IsEnableActivity returns false, so the open button is always hidden.
		OpenBtn.gameObject.SetActive(IsEnableActivity());
	}

	public static bool IsEnableActivity()
	{
		return false;
	}

	private void Start()
	{
		goWeChat.eClick += delegate
		{
			// TextEditor is used to copy the code label's text to the system clipboard before
			// WeiXin.Show.
			TextEditor textEditor = new TextEditor();
			textEditor.content = new GUIContent(redPacketNum.text);
			textEditor.OnFocus();
			textEditor.Copy();
			WeiXin.Show(null, -1L);
		};
		Close.eClick += delegate
		{
			base.gameObject.SetActive(false);
		};
	}

	private void Update()
	{
	}
}
