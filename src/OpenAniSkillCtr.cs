/*
 * Drives one skill button of the opening fight. A click on an unlocked, unused button shows its
 * label and, for indices below 5, runs a 30-second draining bar with a flickering flame. It also
 * starts a one-hour countdown with a fill mask and moves the hint arrows along. Buttons share
 * nothing directly: they coordinate through OpenAni.instance, its skillLabelShow array and its
 * static fields. When four labels are visible, OnSkillUse(1) switches the comment set and starts
 * autoAttrack, which calls hpCostAni every 0.03 s until the bar is empty.
 */
using UnityEngine;
using System.Collections;
using System;

public class OpenAniSkillCtr : MonoBehaviour 
{
    /// <summary>
    /// 1-based: the label shown is skillLabelShow[skillIdx - 1].
    /// </summary>
    public int skillIdx;
    public UISprite mask;
    public UILabel time;
    public UISprite UsingS;
    public UISprite fire;
    public GameObject lockUI;

    private int level;
    private float lastCheckTime;
    private TimeSpan remaining;
    private MountainSkillInfo info;

    public DateTime dateTimeCost;

    public bool onUse;

    /// <summary>
    /// Seconds left on the countdown; isCoolDown holds from 0 up to, not including, timeCost * 60.
    /// </summary>
    private int calculateTime = -1;
    /// <summary>
    /// Minutes, so 60 gives a 3600-second countdown.
    /// </summary>
    private int timeCost = 60;

    public GameObject Arraw;
    public GameObject nextArraw;
    public bool isCoolDown
    {
        get
        {
            return (calculateTime >= 0 && calculateTime < timeCost * 60);
        }
    }

    private void Awake()
    {
        GetComponent<Button>().eClick += delegate(GameObject target)
    {
        // Once onUse is set, later clicks do nothing; locked buttons ignore clicks.
        if (onUse || lockUI.activeSelf) { return; }

        OpenAni.instance.arrawSkill.SetActive(false);
        OpenAni.instance.skillLabelShow[skillIdx - 1].SetActive(true);

        if (skillIdx < 5)
        {
            // Started by name so UseTime can stop itself by name.
            StartCoroutine("UseTime");
        }
        
        if (skillIdx == 1)
        {
            // Played with the current skillState, so entries 5 to 7 while it is still 0.
            OpenAni.instance.CoroutineDanmu();
        }
        if (skillIdx == 1 || skillIdx == 2 || skillIdx == 3)
        {
            nextArraw.SetActive(true);
        }

        Arraw.SetActive(false);

        onUse = true;
        dateTimeCost = DateTime.Now.AddMinutes(timeCost);

        // The second DateTime.Now read comes slightly later, so calculateTime starts at 3599, or
        // 3600 if both reads return the same time.
        remaining = dateTimeCost - DateTime.Now;
        calculateTime = remaining.Seconds + remaining.Minutes * 60 + remaining.Hours * 3600;

        // Every click that leaves four or more labels visible reaches a count of 4 and calls
        // OnSkillUse(1).
        int shown = 0;
        // When the fourth skill label becomes visible the finisher starts, once.
        foreach (var label in OpenAni.instance.skillLabelShow)
        {
            if(label.activeSelf){
                shown++;
            }
            if (shown == 4)
            {
                OnSkillUse(1);
                break;
            }
        }
        
        lastCheckTime = Time.time;
    };
    }

    private void Start()
    {


        // When dateTimeCost lies in the past, the parts of remaining are zero or negative, so
        // calculateTime is not positive and Update skips the countdown.
        remaining = dateTimeCost - DateTime.Now;
        calculateTime = remaining.Seconds + remaining.Minutes * 60 + remaining.Hours * 3600;

        time.gameObject.SetActive(false);
    }

    //技能释放
    private void OnSkillUse(int index)
    {
        // Set before the burst below, so it plays entries 8 to 16.
        OpenAni.skillState = 1;
        OpenAni.instance.CoroutineDanmu();
        

        switch (index)
        {
            case 1: StartCoroutine("autoAttrack");
                // Static, so every later hit drops from 0.00035 to 0.007; case 5 would double it
                // again.
                OpenAni.costValue *= 20;
                break;

            case 2:
                break;

            case 3: OpenAni.instance.baoji = 50;
                break;

            case 4:
                break;

            case 5: OpenAni.costValue *= 2;
                break;

            case 6:
                break;
        }
    }

    //第一个技能：自动攻击
    private IEnumerator autoAttrack()
    {
        // This runs on the skill component, so StopAllCoroutines in OpenAni does not end it; the
        // empty-bar check does.
        yield return new WaitForSeconds(1f);
        foreach (var go in OpenAni.instance.skillLabelShow)
        {
            go.GetComponent<TweenScale>().to = new Vector3(5, 5, 1);
            go.GetComponent<TweenScale>().ResetToBeginning();
            go.GetComponent<TweenScale>().enabled = true;
            go.GetComponent<TweenAlpha>().enabled = true;
        }

        while(OpenAni.instance.hpLen.value > 0)
        {
            OpenAni.instance.hpCostAni();
            yield return new WaitForSeconds(0.03f);
        }
        
        OpenAni.instance.hpLen.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Progress is the used fraction: 900 s left gives (3600 - 900) / 3600 = 0.75, a mask fill
        // of 0.25.
        if(calculateTime > 0)
        {
            time.gameObject.SetActive(true);

            remaining = dateTimeCost - DateTime.Now;
            calculateTime = remaining.Seconds + remaining.Minutes * 60 + remaining.Hours * 3600;
            float progress = ((float)timeCost * 60 - calculateTime) / (timeCost * 60);
            if (progress >= 1)
            {
                time.gameObject.SetActive(false);
                mask.gameObject.SetActive(false);
            }
            else
            {
                mask.fillAmount = 1 - progress;
            }
            
        }

        time.text = floatToTime(calculateTime);

        // Visibility is set from isCoolDown every frame, after the branch above.
        mask.gameObject.SetActive(isCoolDown);
    }

    /// <summary>
    /// Zero-pads every field and drops hours below one hour: 3725 gives 01:02:05, 125 gives 02:05,
    /// 7 gives 00:07.
    /// </summary>
    public string floatToTime(int t)
    {
        int hour, minute, second;
        string hourStr = string.Empty;
        string minuteStr = string.Empty;
        string secondStr = string.Empty;

        if (t >= 3600)
        {
            hour = t / 3600;
            minute = (t - hour * 3600) / 60;
            second = t - hour * 3600 - minute * 60;
            if (hour < 10)
                hourStr = string.Format("0{0}", hour);
            else
                hourStr = string.Format("{0}", hour);

            if (minute < 10)
                minuteStr = string.Format("0{0}", minute);
            else
                minuteStr = string.Format("{0}", minute);

            if (second < 10)
                secondStr = string.Format("0{0}", second);
            else
                secondStr = string.Format("{0}", second);

            return string.Format("{0}:{1}:{2}", hourStr, minuteStr, secondStr);
        }
        else if (t >= 60)
        {
            minute = t / 60;
            second = t - minute * 60;
            if (minute < 10)
                minuteStr = string.Format("0{0}", minute);
            else
                minuteStr = string.Format("{0}", minute);

            if (second < 10)
                secondStr = string.Format("0{0}", second);
            else
                secondStr = string.Format("{0}", second);

            return string.Format("{0}:{1}", minuteStr, secondStr);
        }
        else if (t < 60)
        {
            second = t;
            if (second < 10)
                secondStr = string.Format("0{0}", second);
            else
                secondStr = string.Format("{0}", second);

            return string.Format("00:{0}", secondStr);
        }
        return string.Empty;
    }

    //计时特效
    private IEnumerator UseTime()
    {
        // Each second the bar loses 1/30 and the flame moves 2.1 down from y = 81; after 30 steps
        // the bar is refilled and hidden and both coroutines are stopped by name.
        UsingS.gameObject.SetActive(true);
        UsingS.GetComponent<UIProgressBar>().value = 1f;
        float count = 0;

        fire.transform.localPosition = new Vector3(0, 81, 0);
        fire.gameObject.SetActive(true);
        StartCoroutine("fireShine");
        while(true)
        {
            UsingS.GetComponent<UIProgressBar>().value = 1f - (count / 30);

            fire.transform.localPosition = fire.transform.localPosition + new Vector3(0, -2.1f, 0);
            
            count++;
            yield return new WaitForSeconds(1f);
            if (count >= 30)
            {
                UsingS.GetComponent<UIProgressBar>().value = 1f;
                UsingS.gameObject.SetActive(false);
                StopCoroutine("fireShine");
                StopCoroutine("UseTime");
            }
        }
    }

    //火苗闪烁
    private IEnumerator fireShine()
    {
        // Six frames at 0.1 s each, a 0.6 s loop that runs until UseTime stops it.
        string[] firePic = new string[] { "z12", "z13", "z14", "z15", "z16", "z17" };

        while(true)
        {
            foreach (var s in firePic)
            {
                fire.spriteName = s;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
