/*
 * Spawns timed random rewards during mountain play. Every 180 seconds a weighted roll over
 * RandomEvent.currREI, which includes a no-event share, can show a floating button at a random
 * position. Tapping it grants coins or buildings. Separately, when the static clicktimes reaches
 * 600, it may send in a second button. Ten taps on that button clear cooldowns of mountain skills.
 * Button and first-time flags are saved to PlayerPrefs in OnDisable and restored in OnEnable,
 * which runs before Start rebuilds a saved button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomReward : MonoBehaviour
{
	/// <summary>
	/// Weight given to rolling no event. It is added on top of the events' own weights.
	/// </summary>
	private const int NONE_EVENT = 250;

	/// <summary>
	/// Fixed range of the roll that picks a skill-refresh event. Any weight left over beyond the
	/// events' weights rolls nothing.
	/// </summary>
	public const int sonweight = 100;

	/// <summary>
	/// Static and not increased in this class. Update consumes it once it reaches 600.
	/// </summary>
	public static int clicktimes;

	public Vector3[] RewardBtnPos;

	public Button cbReward;

	private RandomEventInfo cbEventInfo;

	private bool cbActive;

	private int cbEventInfoID;

	private Vector3 cbRewardPos;

	public Button sonReward;

	public List<Button> skillBtns;

	private RandomEventInfo sonEventInfo;

	private int clicksontimes;

	private bool getSonReward;

	private bool getFirstReward;

	private bool getFirstSonReward;

	private bool showSonRDdesc;

	private float startTime;

	public GameObject arraw;

	public GameObject arraw2;

	public static bool calculate = true;

	/// <summary>
	/// Weights 50 and 100 give 150 + 250 = 400. Rolls 0 to 49 pick the first event, 50 to 149 pick
	/// the second, and 150 to 399 pick nothing.
	/// </summary>
	public int totalweight
	{
		get
		{
			int sum = 0;
			foreach (RandomEventInfo item in RandomEvent.currREI)
			{
				sum += item.weight;
			}
			return sum + NONE_EVENT;
		}
	}

	private void Hide()
	{
		// Clears the finish callback first so the Hide added on the tap does not fire again on the
		// next reward.
		cbReward.GetComponent<TweenPosition>().onFinished.Clear();
		cbActive = false;
		cbReward.gameObject.SetActive(false);
		cbReward.GetComponent<TweenAlpha>().PlayForward();
		cbReward.GetComponent<TweenAlpha>().ResetToBeginning();
		cbReward.GetComponent<TweenPosition>().ResetToBeginning();
	}

	private void Start()
	{
		startTime = Time.time;
		// cbActive here comes from OnEnable's PlayerPrefs read. The saved event id is looked up in
		// currREI, so nothing reappears if that event is not open now. The button gets a new
		// random position.
		if (cbActive)
		{
			cbActive = false;
			if (cbEventInfoID != 0)
			{
				foreach (RandomEventInfo item in RandomEvent.currREI)
				{
					if (item.eventID == cbEventInfoID)
					{
						cbEventInfo = item;
						CbBtnInfoSetting(item);
					}
				}
			}
		}
		cbReward.eClick += delegate
		{
			if (cbEventInfo != null)
			{
				if (cbEventInfo.eventType == "coin")
				{
					CoinEvent(cbEventInfo);
				}
				else if (cbEventInfo.eventType == "building")
				{
					BuildingEvent(cbEventInfo);
				}
				if (!getFirstReward)
				{
					arraw.SetActive(false);
					getFirstReward = true;
					PlayerPrefs.SetInt("RandomReward_getFirstReward", getFirstReward ? 1 : 0);
				}
				// After the tap the position tween lifts the button while the alpha tween fades
				// it, and the count label reads for example "X500". Hide runs when the tween
				// finishes, and AutoRemove also runs it after 2 seconds.
				cbReward.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(Hide));
				cbReward.transform.FindChild("Label").gameObject.SetActive(true);
				cbReward.transform.GetComponentInChildren<UILabel>().text = string.Format("X{0}", cbEventInfo.count);
				cbReward.GetComponent<TweenPosition>().enabled = true;
				cbReward.GetComponent<TweenAlpha>().PlayReverse();
				StartCoroutine(AutoRemove());
				// The reward is taken: further taps on the floating button grant nothing.
				cbEventInfo = null;
				cbEventInfoID = 0;
			}
		};
		sonReward.eClick += delegate
		{
			// Taps are ignored after the tenth until DelayHide clears getSonReward.
			if (!getSonReward)
			{
				if (!getFirstSonReward)
				{
					arraw2.SetActive(false);
					getFirstSonReward = true;
					PlayerPrefs.SetInt("RandomReward_getFirstSonReward", getFirstSonReward ? 1 : 0);
				}
				// The colour flash restarts only when it is not already running, so rapid taps do
				// not reset it each time.
				if (!sonReward.GetComponent<TweenColor>().enabled)
				{
					sonReward.GetComponent<TweenColor>().onFinished.Clear();
					sonReward.GetComponent<TweenColor>().AddOnFinished(new EventDelegate(ResetColor));
					sonReward.GetComponent<TweenColor>().ResetToBeginning();
					sonReward.GetComponent<TweenColor>().enabled = true;
				}
				clicksontimes++;
				Debug.Log(Time.time + "冷却点击" + clicksontimes);
				// The reward needs exactly ten counted taps, and clicksontimes returns to zero
				// when it is granted or the button is hidden.
				if (clicksontimes == 10 && sonEventInfo != null)
				{
					if (!showSonRDdesc)
					{
						MessageBox.Show(string.Empty, "恭喜", "哎呀被抓住了，真讨厌！那就满足你一个愿望吧……一闪一闪亮……看，你的技能刷新了！");
						showSonRDdesc = true;
						PlayerPrefs.SetInt("RandomReward_showSonRDdesc", showSonRDdesc ? 1 : 0);
					}
					ResetColor();
					sonReward.GetComponent<TweenAlpha>().enabled = true;
					clicksontimes = 0;
					getSonReward = true;
					Debug.Log(sonEventInfo.count + "||" + Time.time);
					SonEvent(sonEventInfo);
				}
			}
		};
	}

	private void ResetColor()
	{
		sonReward.GetComponent<UISprite>().color = Color.white;
	}

	private void Update()
	{
		// Runs only while the mountain is open, its current level unpassed and its lock sprite
		// hidden.
		if (Mountain.isOpen && !Mountain.instance.info.passed && !Mountain.instance.lockSp.gameObject.activeSelf)
		{
			// startTime is set to now inside the loop, so it runs at most once per frame. The
			// elapsed time keeps growing while the outer conditions fail, so an event is rolled as
			// soon as they hold again after 180 seconds.
			while (Time.time - startTime >= 180f)
			{
				startTime = Time.time;
				RandomEventPool();
			}
			if (!sonReward.gameObject.activeSelf)
			{
				// clicktimes resets to zero here even when sonRandomAnimation shows nothing
				// because no skill is cooling.
				while (clicktimes >= 600)
				{
					clicktimes = 0;
					sonRandomAnimation();
				}
			}
		}
	}

	private void OnDisable()
	{
		// Saves the floating button only while it is on screen. Otherwise the stored flag and id
		// are zeroed so Start restores nothing.
		if (cbReward.gameObject.activeSelf)
		{
			cbActive = true;
			PlayerPrefs.SetInt("RandomReward_CbActive", cbActive ? 1 : 0);
			PlayerPrefs.SetInt("RandomReward_CbEventID", cbEventInfoID);
		}
		else
		{
			PlayerPrefs.SetInt("RandomReward_CbActive", 0);
			PlayerPrefs.SetInt("RandomReward_CbEventID", 0);
		}
		PlayerPrefs.SetInt("RandomReward_Clicktimes", clicktimes);
		PlayerPrefs.SetInt("RandomReward_getFirstReward", getFirstReward ? 1 : 0);
		PlayerPrefs.SetInt("RandomReward_getFirstSonReward", getFirstSonReward ? 1 : 0);
		PlayerPrefs.SetInt("RandomReward_showSonRDdesc", showSonRDdesc ? 1 : 0);
	}

	private void OnEnable()
	{
		// With no saved key, the current cbActive is kept.
		cbActive = PlayerPrefs.GetInt("RandomReward_CbActive", cbActive ? 1 : 0) != 0;
		cbEventInfoID = PlayerPrefs.GetInt("RandomReward_CbEventID", 0);
		clicktimes = PlayerPrefs.GetInt("RandomReward_Clicktimes", 0);
		getFirstReward = PlayerPrefs.GetInt("RandomReward_getFirstReward", 0) != 0;
		getFirstSonReward = PlayerPrefs.GetInt("RandomReward_getFirstSonReward", 0) != 0;
		showSonRDdesc = PlayerPrefs.GetInt("RandomReward_showSonRDdesc", 0) != 0;
	}

	private void RandomEventPool()
	{
		// Random.Range with int arguments excludes the maximum, so each event takes exactly its
		// weight of rolls. When the roll falls in the last 250, no event fires.
		int roll = Random.Range(0, totalweight);
		int sum = 0;
		foreach (RandomEventInfo item in RandomEvent.currREI)
		{
			sum += item.weight;
			if (sum > roll)
			{
				// A button already on screen keeps its reward. The newly rolled event is dropped.
				if (cbReward.gameObject.activeSelf)
				{
					Debug.Log("界面上已经存在奖励按钮" + Time.time);
					break;
				}
				Debug.Log(sum + "||" + roll + "||" + totalweight + "||" + Time.time);
				cbEventInfo = item;
				cbEventInfoID = item.eventID;
				CbBtnInfoSetting(item);
				break;
			}
		}
	}

	private void CbBtnInfoSetting(RandomEventInfo rei)
	{
		cbReward.gameObject.SetActive(true);
		if (!getFirstReward)
		{
			arraw.SetActive(true);
		}
		cbReward.transform.FindChild("Label").gameObject.SetActive(false);
		// The int Range excludes 9, so positions 0 to 8 are used and RewardBtnPos needs at least
		// nine entries. The tween rises 100 units from the chosen spot.
		int posIndex = Random.Range(0, 9);
		cbReward.transform.localPosition = RewardBtnPos[posIndex];
		cbReward.GetComponent<TweenPosition>().from = RewardBtnPos[posIndex];
		cbReward.GetComponent<TweenPosition>().to = RewardBtnPos[posIndex] + new Vector3(0f, 100f, 0f);
		cbReward.GetComponent<UISprite>().spriteName = rei.spriteName;
		cbReward.GetComponent<UISprite>().MakePixelPerfect();
	}

	private IEnumerator AutoRemove()
	{
		yield return new WaitForSeconds(2f);
		Hide();
	}

	public void CoinEvent(RandomEventInfo rei)
	{
		Debug.Log(Time.time + "金币增加了" + rei.count);
		Factory.Coin += (ulong)rei.count;
	}

	public void BuildingEvent(RandomEventInfo rei)
	{
		Debug.Log(Time.time + "建筑增加了" + rei.count + Factory.levels[rei.level].itemName);
		Factory.levels[rei.level].amount += rei.count;
	}

	private void sonRandomAnimation()
	{
		int coolingCount = 0;
		foreach (Button skillBtn in skillBtns)
		{
			if (skillBtn.GetComponent<MoutainSkillCtr>().isCoolDown)
			{
				coolingCount++;
			}
		}
		// No son event is rolled unless at least one skill button is cooling.
		if (coolingCount != 0)
		{
			// Weights 30 and 30 in sonEventList: rolls 0 to 29 pick the first, 30 to 59 the
			// second, and 60 to 99 nothing.
			int roll = Random.Range(0, sonweight);
			int sum = 0;
			foreach (RandomEventInfo sonEvent in RandomEvent.sonEventList)
			{
				sum += sonEvent.weight;
				if (sum <= roll)
				{
					continue;
				}
				sonEventInfo = sonEvent;
				if (!getFirstSonReward)
				{
					arraw2.SetActive(true);
				}
				StartCoroutine(sonRewardMove());
				sonReward.gameObject.SetActive(true);
				break;
			}
		}
	}

	private IEnumerator sonRewardMove()
	{
		yield return new WaitForSeconds(2f);
		Vector3 tempPos = sonReward.transform.localPosition;
		float timeCount = 1f;
		// Each step moves 3 units left and drops by 0.375 * timeCount while timeCount grows by
		// 0.075, so the path curves downward. Starting at x = 180, it stops after 111 steps at x =
		// -153.
		while (tempPos.x >= -150f)
		{
			timeCount += 0.075f;
			yield return new WaitForSeconds(0.01f);
			tempPos = new Vector3(tempPos.x - 3f, tempPos.y - 0.375f * timeCount, 0f);
			sonReward.transform.localPosition = tempPos;
		}
		yield return new WaitForSeconds(5f);
		StartCoroutine(DelayHide());
	}

	private IEnumerator DelayHide()
	{
		// Fades the button, then after 5 seconds puts it back at (180, 350) and hides it, which
		// makes it available for the next roll.
		sonReward.GetComponent<TweenAlpha>().enabled = true;
		yield return new WaitForSeconds(5f);
		sonReward.GetComponent<TweenAlpha>().ResetToBeginning();
		sonReward.transform.localPosition = new Vector3(180f, 350f, 0f);
		sonReward.gameObject.SetActive(false);
		getSonReward = false;
		clicksontimes = 0;
	}

	public void SonEvent(RandomEventInfo rei)
	{
		int learnedCount = 0;
		foreach (MountainSkillInfo skill in Factory.mountSkills.Values)
		{
			if (skill.level != 0)
			{
				learnedCount++;
			}
		}
		// Nothing is refreshed unless at least one mountain skill has a nonzero level.
		if (learnedCount == 0)
		{
			return;
		}
		List<MoutainSkillCtr> cooling = new List<MoutainSkillCtr>();
		foreach (Button skillBtn in skillBtns)
		{
			if (skillBtn.GetComponent<MoutainSkillCtr>().isCoolDown)
			{
				cooling.Add(skillBtn.GetComponent<MoutainSkillCtr>());
			}
		}
		// count 1000 refreshes one cooling skill, 1001 refreshes two, and any other value
		// refreshes all of them. The max argument of Random.Range is exclusive, so the list's count
		// lets every skill be picked.
		if (rei.count == 1000)
		{
			if (cooling.Count < 1)
			{
				return;
			}
			if (cooling.Count == 1)
			{
				cooling[0].ClearMask();
				return;
			}
			int index = Random.Range(0, cooling.Count);
			cooling[index].ClearMask();
		}
		else if (rei.count == 1001)
		{
			if (cooling.Count < 2)
			{
				if (cooling.Count == 1)
				{
					cooling[0].ClearMask();
				}
				return;
			}
			// Removing the first pick from the index list keeps the two choices distinct. With
			// three cooling skills and a first pick of 1, the second comes from {0, 2}.
			List<int> indices = new List<int>();
			for (int i = 0; i < cooling.Count; i++)
			{
				indices.Add(i);
			}
			int pick1 = Random.Range(0, indices.Count);
			int first = indices[pick1];
			indices.Remove(indices[pick1]);
			int pick2 = Random.Range(0, indices.Count);
			int second = indices[pick2];
			cooling[first].ClearMask();
			cooling[second].ClearMask();
		}
		else
		{
			if (cooling.Count < 1)
			{
				return;
			}
			foreach (MoutainSkillCtr item in cooling)
			{
				item.ClearMask();
			}
		}
	}
}
