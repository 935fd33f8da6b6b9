/*
 * Keeps one static popup that Show fills and opens and Hide closes. Both do nothing until Awake
 * has registered the instance, and Awake hides the popup at once. The submit button's action is
 * chosen by the lockDesc text passed to Show.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour {

	static MessageBox instance = null;

	public UILabel titleLabel;
	public UILabel clueLabel;
	public UILabel lockLabel;
	public UILabel submitLabel;
	public Button closeBtn;
	public Button backgroundBtn;
	public Button submitBtn;
	public Button submitBtn2;
	public UISprite icon;
	
	void Awake() {
		instance = this;
		Hide();
		closeBtn.eClick += target => Hide();
		backgroundBtn.eClick += delegate(GameObject target) {
			Hide ();
		};
		submitBtn2.eClick += delegate(GameObject target) {
			Hide ();
		};
		submitBtn.eClick += delegate(GameObject target) {
			// Matches the lock label against three localized keys to pick the screen to switch to;
			// any other text only clears MountainCtr's in-use flag and closes.
			if(lockLabel.text.Equals(TxtReader.LocalString("messagebox_game"))){
				Operate.State = Operate.STATE.游戏;
				if (GameUI.instance != null){
					GameUI.instance.Redraw();
				}
			}else if(lockLabel.text.Equals(TxtReader.LocalString("messagebox_store"))){
				Operate.MarkAll();
				Operate.State = Operate.STATE.商店;
				StoreUI.Redraw ();
				Operate.instance.ResetScrollView();
			}else if(lockLabel.text.Equals(TxtReader.LocalString("messagebox_achiv"))){
				Operate.State = Operate.STATE.成就;
			}
			MountainCtr.instance.isUsing = false;
			Hide();
		};
	}

	public static void Hide(){
		if (instance != null)
			instance.gameObject.SetActive(false);
	}
	
	public static void Show(string iconName,string title,string desc,string lockDesc = null,string submit = null){
		if (instance == null)
			return;
		// For this exact title submitBtn shifts to x -105 so submitBtn2 can sit beside it; any
		// other title centres submitBtn and hides submitBtn2.
		if(title.Equals("警告")){
			instance.submitBtn.transform.localPosition = new Vector3(-105f,-94f,0f);
			instance.submitBtn2.gameObject.SetActive(true);
		}else{
			instance.submitBtn.transform.localPosition = new Vector3(0f,-94f,0f);
			instance.submitBtn2.gameObject.SetActive(false);
		}
		instance.titleLabel.text = title;
		instance.clueLabel.text = desc;
		instance.lockLabel.text = lockDesc;
		instance.icon.spriteName = iconName;
		instance.icon.MakePixelPerfect();
		
		// A null or empty submit hides submitBtn even after it was placed above, leaving at most
		// submitBtn2.
		if (string.IsNullOrEmpty(submit)) {
			instance.submitBtn.gameObject.SetActive(false);
		} else {
			instance.submitBtn.gameObject.SetActive(true);
			instance.submitLabel.text = submit;
		}
		
		instance.gameObject.SetActive(true);
	}
}
