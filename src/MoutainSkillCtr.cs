/*
 * Drives one mountain skill button. The click handler runs a chain of checks, then starts the
 * skill and its cooldown; Update counts the cooldown down from the end time stored on the matching
 * MountainSkillInfo. Start fetches that info from Factory.mountSkills by skillIdx and has to run
 * before Update reads it. While a cooldown runs, a click can offer a coin purchase that ends it at
 * once, and ClearMask resets the countdown and plays a star animation. Skills below 1004 also show
 * a 30-second in-use bar with an animated flame.
 */
using UnityEngine;
using System.Collections;
using System;

public class MoutainSkillCtr : MonoBehaviour {

    public int skillIdx = 0;                                 //矿山技能的编号
    public UISprite mask = null;                             //按钮遮罩
    public GameObject lockUI = null;                         //锁死切换用遮罩
    public Button btn = null;                                 //按钮事件
    public UILabel time = null;                              //冷却时间
    public UISprite desc = null;                             //矿山技能的描述
    public UISprite UsingS;                                  //使用中技能提示
    public UISprite fire;                                    //技能触发火焰
    public UISprite star;                                    //技能已充能星星图片
    private int level = 0;                                    //等级
    private float lastCheckTime = 0f;
    private TimeSpan remaining;
    private MountainSkillInfo info = null;
    /// <summary>
    /// Seconds left in the cooldown, or -1 when none is running.
    /// </summary>
    private int calculateTime = -1;

    public bool isCoolDown
    {
        get
        {
            // A cooldown counts only while some time is left and less than the full length
            // remains. For a 10-minute skill that means 1 to 599 seconds.
            return calculateTime > 0 && calculateTime < info.timeCost * 60f;
        }
    }

    void Awake()
    {
        time.fontSize += 6;
        
        btn.eClick += (target) =>
        {
            if (skillIdx == 1005)
            {
                // Skill 1005 can only be used while the skill at MountainCtr.lastButton is cooling
                // down.
                if (!MountainCtr.instance.skill[MountainCtr.lastButton].GetComponent<MoutainSkillCtr>().isCoolDown)
                    return;
            }
            if (!Mountain.isOpen) return;
            // Beyond the first mountain, the previous mountain must already be passed; on the
            // first mountain, skill item 1000 must no longer be new.
            if (Mountain.instance.info.level > 1 && !Mountain.instance.info.GetPre().passed)
                return;
            if (Mountain.instance.info.level == 1 && Factory.skillitems[1000].isNew)
                return;
            if (!Factory.mountSkills[skillIdx].isOpen) return;
            if (Mountain.instance.info.passed)
                return;
            if (Factory.skillitems[skillIdx].isNew) return;
            if (Factory.mountSkills[skillIdx].level < 1) return;
            if (isCoolDown)
            {
                // Skills 1004 and 1005 cannot have their cooldown bought off. The others cost 600
                // coins below 1002 and 1500 from 1002 up, the same prices onBuy deducts.
                if (skillIdx == 1004 || skillIdx == 1005)
                    return;
                string cdstr = string.Format(TxtReader.LocalString("cool_down"), skillIdx < 1002 ? 600 : 1500);
                BuyDialog.ShowCoin2(Factory.skillitems[skillIdx].spriteName, Factory.skillitems[skillIdx].itemName,
                    skillIdx < 1002 ? 600 : 1500, cdstr, onBuy);
                return;
            }
            if (info.onUse)
                return;
            if (mEaster.instance.startBtn.gameObject.activeSelf)
                return;
            if (Mountain.instance.isZhisou)
            {
                if (!MountainCtr.instance.TimeLimit.gameObject.activeSelf) return;
            }
            if (NewBie.step == NewBieStep.CLICK_USESKILL && info.index == 1000)
            {
                NewBie.step = NewBieStep.END;
                transform.Find("arraw").gameObject.SetActive(false);
            }
            
            if (skillIdx < 1004)
                StartCoroutine("UseTime");
            info.onUse = true;
            info.dateTimeCost = DateTime.Now.AddMinutes((int)info.timeCost);
            remaining = (info.dateTimeCost - DateTime.Now);
            // Days are not counted here; Update clears the mask once the remaining span reaches a
            // day.
            calculateTime = remaining.Seconds + remaining.Minutes * 60 + remaining.Hours * 3600;

            // The argument is the skill's offset from 1000, so skill 1002 passes 2.
            MountainCtr.instance.OnSkillUse(skillIdx - 1000);

            lastCheckTime = Time.time;
        };
    }

	// Use this for initialization
	void Start () 
    {
        if (!Factory.mountSkills.TryGetValue(skillIdx, out info))
        {
            Debug.Log("Not found moutainskill " + skillIdx);
        }
        // Rebuilding the countdown from the saved end time resumes a cooldown that began in an
        // earlier session.
        remaining = (info.dateTimeCost - DateTime.Now);
        calculateTime = remaining.Seconds + remaining.Minutes * 60 + remaining.Hours * 3600;
        desc.GetComponentInChildren<UILabel>().text = Factory.skillitems[skillIdx].desc;
        time.gameObject.SetActive(false);
        desc.gameObject.SetActive(false);
	}
    private void OnDragOver(GameObject go)
    {
        desc.gameObject.SetActive(true);
        desc.GetComponentInChildren<UILabel>().text = Factory.skillitems[skillIdx].currentdesc;
    }
    private void OnDragOut(GameObject go)
    {
        desc.gameObject.SetActive(false);
    }
	// Update is called once per frame
	void Update () 
    {
        // Because calculateTime drops whole days, a remaining span of a day or more is cleared
        // here instead of being shown.
        if (remaining.Days > 0) ClearMask();
        if (calculateTime > 0)
        {
            time.gameObject.SetActive(true);
            remaining = (info.dateTimeCost - DateTime.Now);
            calculateTime = remaining.Seconds + remaining.Minutes * 60 + remaining.Hours * 3600;
            // value is the elapsed fraction of the cooldown. With timeCost 10 (600 seconds) and
            // 150 seconds left it is 0.75, so the mask keeps a 0.25 fill.
            float value = ((info.timeCost * 60f) - calculateTime) / (info.timeCost * 60f);
            if (value >= 1f)
            {
                time.gameObject.SetActive(false);
                mask.gameObject.SetActive(false);
                ClearMask();
            }
            else
            {
                mask.fillAmount = 1f - value;
            }
        }

        time.text = floatToTime(calculateTime);
        mask.gameObject.SetActive(isCoolDown);
        lockUI.gameObject.SetActive(Factory.mountSkills[skillIdx].level < 1);
	}

    IEnumerator starAnimation()
    {
        star.gameObject.SetActive(true);
        star.GetComponent<TweenScale>().enabled = true;
        while (star.GetComponent<TweenScale>().enabled)
        {
            yield return null;
        }
        star.GetComponent<TweenScale>().ResetToBeginning();
        star.gameObject.SetActive(false);
    }

    public void ClearMask()
    {
        StartCoroutine(starAnimation());
        calculateTime = -1;
        time.gameObject.SetActive(false);
        info.dateTimeCost = DateTime.Now;
        remaining = TimeSpan.Zero;
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss from one hour up, mm:ss from one minute up, and 00:ss below
    /// that. For example, 3725 gives 01:02:05, 125 gives 02:05 and 7 gives 00:07. In the minute
    /// branch, hour and minute hold minutes and seconds.
    /// </summary>
    public string floatToTime(int t)
    {
        int hour; int minute; int second;
        string s1 = string.Empty;
        string s2 = string.Empty;
        string s3 = string.Empty;
        if (t >= 3600)
        {
            hour = t / 3600;
            minute = (t - hour * 3600) / 60;
            second = t - hour * 3600 - minute * 60;
            if (hour < 10) s1 = string.Format("0{0}", hour);
            else s1 = string.Format("{0}", hour);
            if (minute < 10) s2 = string.Format("0{0}", minute);
            else s2 = string.Format("{0}", minute);
            if (second < 10) s3 = string.Format("0{0}", second);
            else s3 = string.Format("{0}", second);
            return string.Format("{0}:{1}:{2}", s1, s2, s3);
        }
        if (t >= 60)
        {
            hour = t / 60;
            minute = t - hour * 60;
            if (hour < 10) s1 = string.Format("0{0}", hour);
            else s1 = string.Format("{0}", hour);
            if (minute < 10) s2 = string.Format("0{0}", minute);
            else s2 = string.Format("{0}", minute);
            return string.Format("{0}:{1}", s1, s2);
        }
        if(t < 60)
        {
            hour = t;
            if (hour < 10) s1 = string.Format("0{0}", hour);
            else s1 = string.Format("{0}", hour);
            return string.Format("00:{0}", s1);
        }
        return string.Empty;
    }

    private void onBuy()
    {
        // Clearing sets the end time to now, so the saved state also shows no cooldown left.
        ClearMask();
        switch (skillIdx)
        {
            case 1000:
            case 1001:
                Factory.Coin -= 600;
                break;
            case 1002:
            case 1003:
                Factory.Coin -= 1500;
                break;
        }
        BuyDialog.Hide();
    }

    IEnumerator UseTime()
    {
        UsingS.gameObject.SetActive(true);
        UsingS.GetComponent<UIProgressBar>().value = 1f;
        float count = 0;
        fire.transform.localPosition = new Vector3(0f, 81f, 0f);
        fire.gameObject.SetActive(true);
        StartCoroutine("fireShine");
        while (true)
        {
            UsingS.GetComponent<UIProgressBar>().value = 1f - (count/30f);
            // Each of the 30 steps moves the flame 2.1 units down from 81, so it ends at 18 after
            // 30 seconds.
            fire.transform.localPosition = fire.transform.localPosition + new Vector3(0f, -2.1f, 0f);
            count++;
            yield return new WaitForSeconds(1f);
            if (count >= 30f)
            {
                UsingS.GetComponent<UIProgressBar>().value = 1f;
                UsingS.gameObject.SetActive(false);
                StopCoroutine("fireShine");
                // The coroutine can stop itself and fireShine by name because both were started by
                // name.
                StopCoroutine("UseTime");
            }
        }
    }

    IEnumerator fireShine()
    {
        // Six frames at 0.1 seconds each make a 0.6-second loop that runs until UseTime stops it.
        string[] firePic = new string[] { "z12", "z13", "z14", "z15", "z16", "z17" };
        while (true)
        {
            foreach (string s in firePic)
            {
                fire.spriteName = s;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
