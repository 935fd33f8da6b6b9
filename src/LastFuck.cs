/*
 * Keeps a history of up to four expulsion events in a static list, persisted to PlayerPrefs as
 * fuck_0 to fuck_3, and shows it newest first in four slots. New appends an entry stamped with the
 * current time and drops the oldest beyond four. AddKill and AutoFuck change only the newest
 * entry. The single live instance, set in Awake, redraws after each change, and each button opens
 * a description of the item type recorded in its slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LastFuck : MonoBehaviour {

	public GameObject[] items;
	public Button[] buttons;
	private string[] names = {
		"智叟A型",
		"智叟B型",
		"智叟C型",
		"智叟D型",
		"智叟E型",
		"智叟F型"
	};
	/// <summary>
	/// Indexed by info.index - 1, like names, so recorded indices run from 1 to 6.
	/// </summary>
	private string[] desc = {
	   "街霸玩多了！(最多驱赶当前儿孙的12%)",
		"五美分最终形态！(最多驱赶当前儿孙的18%)",
		"倭文：かげぶんしんのじゅつ！(最多驱赶当前儿孙的25%)",
		"战斗力65536！(最多驱赶当前儿孙的30%)",
		"肛蛋。(最多驱赶当前儿孙的35%)",
		"人类补完计划始动！(最多驱赶当前儿孙的40%)"
	};

	private static LastFuck instance;
	private class Info
	{
		public string dt;//记录时间
		public long kill;//消灭数量
		public int index;//物品索引
		public bool auto;//自动除去
	}

	private static List<Info> infos = new List<Info>();

	public static void Restore()
    {
		infos.Clear();
		// Reads slots 0 to 3 in order and stops at the first slot with no saved time, so a gap
		// ends the list.
		for(int i = 0; i <= 3; i++)
		{
			Info info = new Info();
			string dt = PlayerPrefs.GetString(string.Format("fuck_{0}_dt",i), string.Empty);
			if(string.IsNullOrEmpty(dt))
			{
				return;
			}
			info.dt = dt;
			info.kill = Convert.ToInt64(PlayerPrefs.GetString(string.Format("fuck_{0}_kill",i), "0"));
			info.index = PlayerPrefs.GetInt(string.Format("fuck_{0}_index",i), 0);
			info.auto = PlayerPrefs.GetInt(string.Format("fuck_{0}_auto",i), 0) == 1 ;
			infos.Add(info);
		}
	}

	public static void Save()
	{
		// Slots at or beyond infos.Count are skipped, so any values saved earlier under those keys
		// are left in place.
		for(int i = 3; i >= 0; i--)
		{
			if(infos.Count <= i)
			{
				continue;
			}
			PlayerPrefs.SetString(string.Format("fuck_{0}_dt",i), infos[i].dt);
			PlayerPrefs.SetString(string.Format("fuck_{0}_kill",i), infos[i].kill.ToString());
			PlayerPrefs.SetInt(string.Format("fuck_{0}_index",i), infos[i].index);
			PlayerPrefs.SetInt(string.Format("fuck_{0}_auto",i), infos[i].auto?1:0);
		}
	}

	public static void New(int index)
	{
		Info info = new Info();
		info.auto = false;
		// Local time formatted as two-digit month/day followed by hour:minute.
		info.dt = string.Format("{0:MM/dd HH:mm}",DateTime.Now);
		info.kill = 0;
		info.index = index;

		infos.Add(info);
		// The list runs from oldest to newest. A fifth entry removes the oldest, keeping four.
		if(infos.Count > 4)
		{
			infos.RemoveAt(0);
		}
		if(instance != null)
		{
			instance.Redraw();
		}
	}

	public static void AddKill(long killed)
	{
		// Requires at least one entry; kills always accrue to the latest entry.
		infos[infos.Count - 1].kill += killed;
		if(instance != null)
		{
			instance.Redraw();
		}
	}

	public static void AutoFuck()
	{
		infos[infos.Count - 1].auto = true;

		if(instance != null)
		{
			instance.Redraw();
		}
	}

	void Awake()
	{
		instance = this;
		for(int i = 0; i < buttons.Length; i++)
		{
			RegisterClick(buttons[i], i);
		}
	}

	void RegisterClick(Button btn, int index)
	{
		btn.eClick += (target)=>{
			// Button i opens the i-th newest entry, matching the slot order in Redraw. For
			// example, info.index 3 uses names[2] and sprite id "30030_1".
			Info info = infos[infos.Count - 1 - index];
			
			string id = string.Format("300{0}0_1", info.index);
			MessageBox.Show(id, names[info.index - 1], desc[info.index - 1], string.Empty);
		};
	}
	void OnEnable()
	{
		Redraw();
	}
	void Redraw()
	{
		for(int i = 0; i < 4; i++)
		{
			if(infos.Count <= i)
			{
				items[i].SetActive(false);
			}else
			{
				// Slot i shows the i-th newest entry at x = Util.Width*(i+1)/5. With a width of
				// 1000, slot 0 sits at 200 and slot 3 at 800.
				Info info = infos[infos.Count - 1 - i];
				GameObject go = items[i];
				go.SetActive(true);
				go.transform.FindChild("auto").gameObject.SetActive(info.auto);
				go.transform.FindChild("icon").GetComponent<UISprite>().spriteName = string.Format("300{0}0_1", info.index);
				go.transform.FindChild("time").GetComponent<UILabel>().text = string.Format("{0}\n", info.dt);
				go.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format("{0}", Convert2String(info.kill));
			        go.transform.localPosition = new Vector3((float)Util.Width*(i+1)/5, go.transform.localPosition.y, 0);
			}
		}
	}

	private string Convert2String(long number)
	{
		// Values of 100000000 or more recurse on the quotient and append a suffix. Smaller bands
		// format the integer quotient with a localized pattern, so 25000 falls in the 10000 band
		// and formats 2, while 9999 prints as is.
		if(number >= 100000000)
		{
			return Convert2String((number/100000000)) + TxtReader.LocalString("numberTostring");
		}else if(number  >= 10000000)
		{
			return string.Format(TxtReader.LocalString("numberTostring2"), number/10000000);
		}else if(number >= 1000000)
		{
			return string.Format(TxtReader.LocalString("numberTostring3"), number/1000000);
		}else if(number >= 10000)
		{
			return string.Format(TxtReader.LocalString("numberTostring4"), number/10000);
		}
		return number.ToString();
	}
}
