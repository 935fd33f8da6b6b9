/*
 * Runs the bottom tab bar that switches between five panels: game, store, system, achievements and
 * the mountain view. A static State property holds the current tab, and setting it shows the
 * matching panel and greys the other buttons. Button handlers in Awake first check guards from
 * MountainCtr and mEaster, and show a MessageBox instead of switching when one applies. Static
 * helpers use the single instance set in Awake to refresh the store and achievement badges and to
 * take a delayed screenshot for WeiXin.
 */
using System.Collections;
using UnityEngine;

public class Operate : MonoBehaviour
{
	/// <summary>
	/// The default value 无 matches no panel, so Redraw hides all five panels and greys every button
	/// while the state is 无.
	/// </summary>
	public enum STATE
	{
		无,
		游戏,
		商店,
		系统,
		成就,
		移山
	}

	public Button gameBtn;

	public Button storeBtn;

	public Button systemBtn;

	public Button achiBtn;

	public Button mountainBtn;

	public GameObject gameUI;

	public GameObject storeUI;

	public GameObject systemUI;

	public GameObject achiUI;

	public GameObject mountainUI;

	public UIDragScrollView mainDragScrollView;

	public GameObject eatFlag;

	public GameObject storeFlag;

	public GameObject achiFlag;

	public UILabel achiHitCount;

	/// <summary>
	/// Static, so the current tab is shared through the static State property rather than through a
	/// particular component.
	/// </summary>
	private static STATE _state;

	public static int HitCount = 0;

	public static Operate instance;

	/// <summary>
	/// Assigning the value it already holds only resets the scroll view. A new value redraws the
	/// panels first and then resets the scroll view. Both paths go through instance, so assigning
	/// State before Awake has set instance fails.
	/// </summary>
	public static STATE State
	{
		get
		{
			return _state;
		}
		set
		{
			if (_state == value)
			{
				instance.ResetScrollView();
				return;
			}
			_state = value;
			instance.Redraw();
			instance.ResetScrollView();
		}
	}

	private void Awake()
	{
		// Must come before the State assignment below, because the setter calls Redraw and
		// ResetScrollView through instance.
		instance = this;
		Factory.achievementListener += OnAchievementReach;
		// _state starts at 无, so this counts as a change and runs Redraw. The buttons therefore
		// get their first colours before any handler is attached.
		State = STATE.游戏;
		gameBtn.eClick += delegate
		{
			// The two warnings apply only while a MountainCtr exists. The unclaimed-reward check
			// below applies in every case.
			if (MountainCtr.instance != null)
			{
				if (MountainCtr.instance.isUsing)
				{
					MessageBox.Show("40045", "警告", TxtReader.LocalString("operate_alert_desc"), TxtReader.LocalString("messagebox_game"), "确定离开");
					return;
				}
				if (mEaster.instance.sprite.enabled)
				{
					MessageBox.Show("40045", "警告", "切换界面将重新进行智叟挑战", TxtReader.LocalString("messagebox_game"), "确定离开");
					return;
				}
			}
			if (mEaster.isOnRewardShow)
			{
				MessageBox.Show(string.Empty, "提示", "你有奖励未领取，请领取奖励后再切换界面。");
			}
			else
			{
				State = STATE.游戏;
				if (GameUI.instance != null)
				{
					GameUI.instance.Redraw();
				}
			}
		};
		storeBtn.eClick += delegate
		{
			// These tutorial steps advance before the guard checks, so they move on even when the
			// switch to the store is then refused.
			if (NewBie.step == NewBieStep.CLICK_STORE)
			{
				NewBie.step = NewBieStep.CLICK_ITEM;
			}
			if (NewBie.step_notify == NewBieStep.CLICK_STORE1)
			{
				NewBie.step_notify = NewBieStep.CLICK_CELL;
			}
			if (NewBie.step == NewBieStep.CLICK_STORE2)
			{
				NewBie.step = NewBieStep.CLICK_SKILL;
			}
			if (NewBie.step == NewBieStep.CLICK_STORE3)
			{
				NewBie.step = NewBieStep.CLICK_SHAREWX;
			}
			if (NewBie.step_notify == NewBieStep.CLICK_STORE4)
			{
				NewBie.step_notify = NewBieStep.CLICK_ITEM2;
			}
			if (MountainCtr.instance != null)
			{
				if (MountainCtr.instance.isUsing)
				{
					MessageBox.Show("40045", "警告", TxtReader.LocalString("operate_alert_desc"), TxtReader.LocalString("messagebox_store"), "确定离开");
					return;
				}
				if (mEaster.instance.sprite.enabled)
				{
					MessageBox.Show("40045", "警告", "切换界面将重新进行智叟挑战", TxtReader.LocalString("messagebox_store"), "确定离开");
					return;
				}
			}
			if (mEaster.isOnRewardShow)
			{
				MessageBox.Show(string.Empty, "提示", "你有奖励未领取，请领取奖励后再切换界面。");
				return;
			}
			// Marks the currently new items as seen and hides the store badge before the store
			// panel is drawn.
			MarkAll();
			State = STATE.商店;
			StoreUI.Redraw();
			ResetScrollView();
		};
		systemBtn.eClick += delegate
		{
			// This tab has no guards and always switches.
			State = STATE.系统;
		};
		achiBtn.eClick += delegate
		{
			if (MountainCtr.instance != null && MountainCtr.instance.isUsing)
			{
				MessageBox.Show("40045", "警告", TxtReader.LocalString("operate_alert_desc"), TxtReader.LocalString("messagebox_achiv"), "确定离开");
			}
			else if (MountainCtr.instance != null && mEaster.instance.sprite.enabled)
			{
				MessageBox.Show("40045", "警告", "切换界面将重新进行智叟挑战", TxtReader.LocalString("messagebox_achiv"), "确定离开");
			}
			else if (mEaster.isOnRewardShow)
			{
				MessageBox.Show(string.Empty, "提示", "你有奖励未领取，请领取奖励后再切换界面。");
			}
			else
			{
				Debug.Log(Stat.GetFuckCount());
				State = STATE.成就;
			}
		};
		mountainBtn.eClick += delegate
		{
			// The tutorial branches on whether mountain skill 1000 is already open. Only one of
			// the two checks can match on a given click.
			if (NewBie.step == NewBieStep.CLICK_MOUNTAIN && !Factory.mountSkills[1000].isOpen)
			{
				NewBie.step = NewBieStep.CLICK_ATTMOUNTAIN;
			}
			if (NewBie.step == NewBieStep.CLICK_MOUNTAIN && Factory.mountSkills[1000].isOpen)
			{
				NewBie.step = NewBieStep.CLICK_USESKILL;
			}
			if (!Mountain.instance.isMoveMountain)
			{
				// Each matching mountain overwrites info, so if several match, the last one in
				// dictionary order becomes current. Level 1 matches only while it is unpassed. Any
				// other level matches only when it is unpassed and its predecessor is passed.
				foreach (MountainInfo mountain in Factory.mountains.Values)
				{
					if (mountain.level == 1 && !mountain.passed)
					{
						Mountain.instance.info = mountain;
					}
					if (mountain.level > 1 && mountain.level < 70 && !mountain.passed && mountain.GetPre().passed)
					{
						Mountain.instance.info = mountain;
						// Every five levels share one 400-unit page, starting at -155. Level 12
						// gives 12/5 = 2, so x = -155 - 800 = -955. Level 10 is a multiple of
						// five, so it uses 10/5 - 1 = 1, which gives -555. Levels 1 to 5 all map
						// to -155.
						if (Mountain.instance.info.level % 5 != 0)
						{
							SpringPanel.Begin(Mountain.instance.scrollView.gameObject, new Vector3(-155f + (Mountain.instance.info.level / 5) * -400f, 0f, 0f), 5f);
						}
						else
						{
							SpringPanel.Begin(Mountain.instance.scrollView.gameObject, new Vector3(-155f + (Mountain.instance.info.level / 5 - 1) * -400f, 0f, 0f), 5f);
						}
					}
					if (mountain.level == 70 && !mountain.passed && mountain.GetPre().passed)
					{
						Mountain.instance.info = mountain;
						// -5355 is the same page formula for level 70: -155 + (70/5 - 1) * -400.
						SpringPanel.Begin(Mountain.instance.scrollView.gameObject, new Vector3(-5355f, 0f, 0f), 5f);
					}
				}
				Mountain.instance.afterAwake = true;
				if (MountainCtr.instance != null)
				{
					// Clears the in-use flag of mountain skills 1000 to 1003 before the mountain
					// view opens.
					for (int i = 1000; i < 1004; i++)
					{
						Factory.mountSkills[i].onUse = false;
					}
					MountainCtr.instance.isCalculate = true;
					MountainCtr.instance.isUsing = false;
				}
				SoundPlay.Stop();
				// obj is indexed from zero by level, so level n uses obj[n - 1]. Its newflag child
				// is hidden once that mountain has been opened.
				Mountain.instance.obj[Mountain.instance.info.level - 1].transform.Find("newflag").gameObject.SetActive(false);
				Mountain.instance.Redraw();
				State = STATE.移山;
			}
		};
		float aspect = (float)Screen.width / Screen.height;
		// 16/24 is the 640x960 design ratio. Screens narrower than that pull the tab buttons' x
		// toward the centre by aspect * 1.5. A 9:16 screen (aspect 0.5625) scales x by 0.84375.
		if (aspect < 16f / 24f)
		{
			gameBtn.transform.localPosition = new Vector3(aspect * 960f / 640f * gameBtn.transform.localPosition.x, gameBtn.transform.localPosition.y, gameBtn.transform.localPosition.z);
			storeBtn.transform.localPosition = new Vector3(aspect * 960f / 640f * storeBtn.transform.localPosition.x, storeBtn.transform.localPosition.y, storeBtn.transform.localPosition.z);
			achiBtn.transform.localPosition = new Vector3(aspect * 960f / 640f * achiBtn.transform.localPosition.x, achiBtn.transform.localPosition.y, achiBtn.transform.localPosition.z);
			systemBtn.transform.localPosition = new Vector3(aspect * 960f / 640f * systemBtn.transform.localPosition.x, systemBtn.transform.localPosition.y, systemBtn.transform.localPosition.z);
		}
	}

	private void Start()
	{
		UpdateStoreFlag();
		UpdateAchiFlag();
	}

	private void Redraw()
	{
		// At most one panel is active. The panel drag scroll view is off only in the mountain
		// view.
		gameUI.SetActive(State == STATE.游戏);
		storeUI.SetActive(State == STATE.商店);
		systemUI.SetActive(State == STATE.系统);
		achiUI.SetActive(State == STATE.成就);
		mountainUI.SetActive(State == STATE.移山);
		mainDragScrollView.enabled = State != STATE.移山;
		SetGray(gameBtn, State != STATE.游戏);
		SetGray(storeBtn, State != STATE.商店);
		SetGray(systemBtn, State != STATE.系统);
		SetGray(achiBtn, State != STATE.成就);
		SetGray(mountainBtn, State != STATE.移山);
		NewBie.Redraw();
	}

	public void ResetScrollView()
	{
		// Always resets the scroll view found above gameUI, whichever tab is active.
		NGUITools.FindInParents<UIScrollView>(gameUI.gameObject).ResetPosition();
	}

	private void SetGray(Button button, bool gray = true)
	{
		// The active tab stays white. The others get 0.4 grey.
		if (!gray)
		{
			button.GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			button.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f);
		}
	}

	public static void EatFlag(bool show = true)
	{
		if (!(instance == null))
		{
			instance.eatFlag.SetActive(show);
		}
	}

	/// <summary>
	/// Turns the store badge on if any unlocked, visible item with count 0 is not yet in
	/// StoreUI.list, or if any unlocked skill item has count 0. It returns at the first match, and
	/// turns the badge off only when nothing matches.
	/// </summary>
	public static void UpdateStoreFlag()
	{
		if (instance == null)
		{
			return;
		}
		foreach (Item item in Factory.items.Values)
		{
			if (!item.IsLock && item.Visial && item.count == 0L && !StoreUI.list.Contains(item.index))
			{
				instance.storeFlag.SetActive(true);
				return;
			}
		}
		foreach (SkillItem skillItem in Factory.skillitems.Values)
		{
			if (!skillItem.IsLock && skillItem.count == 0)
			{
				instance.storeFlag.SetActive(true);
				return;
			}
		}
		instance.storeFlag.SetActive(false);
	}

	public static void UpdateAchiFlag()
	{
		if (instance != null)
		{
			// HitCount is kept in a static field, and the badge and its label show it only when it
			// is above zero.
			HitCount = Factory.GetAchievementBounsCount();
			instance.achiFlag.SetActive(HitCount > 0);
			instance.achiHitCount.text = HitCount.ToString();
		}
	}

	public static void Shot()
	{
		if (!(instance == null))
		{
			// Switches to the game tab first so that the game view is what gets captured.
			State = STATE.游戏;
			if (GameUI.instance != null)
			{
				GameUI.instance.Redraw();
			}
			instance.StartCoroutine(instance._Shot());
		}
	}

	private IEnumerator _Shot()
	{
		// The half-second wait gives the tab switch time to draw before Util.ScreenShot runs.
		yield return new WaitForSeconds(0.5f);
		long total = (long)Factory.Total;
		WeiXin.Show(Util.ScreenShot(), total);
	}

	/// <summary>
	/// Adds every item that would light the store badge to StoreUI.list, so UpdateStoreFlag skips
	/// those items afterwards. Skill items are not recorded, so they can still light the badge
	/// later.
	/// </summary>
	public static void MarkAll()
	{
		foreach (Item item in Factory.items.Values)
		{
			if (!item.IsLock && item.Visial && item.count == 0L && !StoreUI.list.Contains(item.index))
			{
				StoreUI.list.Add(item.index);
			}
		}
		instance.storeFlag.SetActive(false);
	}

	/// <summary>
	/// Subscribed to Factory.achievementListener in Awake. The reached achievement itself is
	/// ignored, and the badge is recounted from Factory.
	/// </summary>
	private void OnAchievementReach(AchievementInfo info)
	{
		UpdateAchiFlag();
	}
}
