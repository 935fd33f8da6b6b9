/*
 * Runs the tap-to-attack loop for the current mountain stage. Each tap on the mountain button, and
 * each automatic hit from a skill, starts the shake coroutine. Shake works out damage from
 * Factory.Total, applies skill and achievement bonuses and a random critical roll, and subtracts
 * the result from Mountain.instance.info. When HP drops below zero, shake marks the stage passed
 * and either halts or moves on to the next stage, depending on whether a skill is running. Skills
 * are named coroutines started from OnSkillUse; they set shared flags that shake reads, and
 * resetSkill and ReSetSkill clear those flags. Level 70 ends in the scripted FinalMountainShow
 * sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MountainCtr : MonoBehaviour
{
    /// <summary>
    /// Tap target. Start hooks its eClick to OnMoutain, and the button is hidden once a stage is
    /// cleared unless the final show is running.
    /// </summary>
    public Button mountainBtn;
    public GameObject arraw;
    /// <summary>
    /// Hit-flash sprite. OnMoutain moves it to the tap point and playEffect cycles it through the
    /// names in effstr.
    /// </summary>
    public UISprite effect;
    public string[] effstr;
    /// <summary>
    /// Skill buttons by skill index. resetSkill touches the first four, and clearTime picks one by
    /// lastButton.
    /// </summary>
    public List<Button> skill = new List<Button>();
    /// <summary>
    /// Set in Awake, so other scripts can reach this controller from their Start.
    /// </summary>
    public static MountainCtr instance;
    /// <summary>
    /// showHPcost is the damage-label prefab for critical hits and showHPcostN the one for normal
    /// hits; shake instantiates one per hit under showHProot.
    /// </summary>
    public GameObject showHPcost;
    public GameObject showHPcostN;
    public Transform showHProot;
    /// <summary>
    /// shake uses entry 1 when the stage isKiller and entry 0 otherwise.
    /// </summary>
    public Transform[] HProots;

    public List<Vector3> hpUp = new List<Vector3>();
    public List<Vector3> hpDown = new List<Vector3>();


    /// <summary>
    /// Armed by skill 4. The next OnSkillUse call consumes it and sets onDouble on that skill's
    /// 1000+index entry.
    /// </summary>
    private bool valueAdd2 = false;
    /// <summary>
    /// True only while costADD is running.
    /// </summary>
    private bool speedAdd = false;
    /// <summary>
    /// Set by a critical hit so that hit also shakes the background and mountain area. Shake clears
    /// it 0.5 s later; overlapping hits share it.
    /// </summary>
    private bool onBaoJiMove = false;
    /// <summary>
    /// True while attATK runs; shake then multiplies damage by addition.
    /// </summary>
    private bool OnAdd = false;
    /// <summary>
    /// While true, shake copies baoji into baojiTemp on every hit. doubleAtk clears it so its
    /// boosted chance is not overwritten.
    /// </summary>
    private bool onBaoji = true;
    /// <summary>
    /// Set when a stage is cleared so the hit's damage label stays hidden. newFlagCancle resets it
    /// 0.3 s later.
    /// </summary>
    private bool isHP0 = false;

    /// <summary>
    /// Crit chance used for the current hit. It is compared against a uniform roll in [0,1], so
    /// 0.25 gives about one crit in four.
    /// </summary>
    private float baojiTemp = 0;
	//获得最后点击的按钮序号
	public static int lastButton {get;set;}

    public static float baoji{get;set;}

    /// <summary>
    /// costADD rewrites this each second with skillValue times its doubling factor, and sets it to
    /// -1 when it ends.
    /// </summary>
    public static int speedUpCount = 0;


    private bool isHPshow = false;
    /// <summary>
    /// True while a skill coroutine is active. When a stage falls, it decides between stopping and
    /// auto-advancing to the next stage.
    /// </summary>
    public bool isUsing = false;
    public UILabel currHPlab;
    public UILabel hpLengthCount;
    /// <summary>
    /// On levels divisible by 5, HP is drawn as three stacked bars, each covering a third of maxHP.
    /// Other levels use only hplength.
    /// </summary>
    public UIProgressBar hplength;
    public UIProgressBar hplength2;
    public UIProgressBar hplength3;
    public UILabel lastcurrATK;
    public UILabel lastcurrCost;

    [ReadOnly]
    public float attson
    {
        get
        {
            return Factory.Total * rate;
        }
    }
    /// <summary>
    /// Fraction of Factory.Total dealt per hit. shake writes it to lastcurrCost with the percent
    /// format.
    /// </summary>
    private float rate = 0.001f;
    /// <summary>
    /// Lets shake start passedTime only once per stage; it is set back to true when the stage is
    /// cleared.
    /// </summary>
    public bool isCalculate = true;


	/// <summary>
	/// Tutorial tap counter; reset to 0 as soon as the tutorial step advances.
	/// </summary>
	[ReadOnly]
	public static int attTimes = 0;

    [ReadOnly]
    public float addition
    {
        get
        {
            return 1 + Factory.mountSkills[1001].level;

        }
    }

    [ReadOnly]
    public long attHP
    {
        get;
        set;
    }

    /// <summary>
    /// Extra crit multiplier that doubleAtk adds when skill 1002 is level 11 or higher; cleared
    /// when that skill ends.
    /// </summary>
    public static float skillAddBaoji = 0;


    public static float achivementAddAtk { get; set; }
    public static float achivementAddBaoji { get; set; }
    /// <summary>
    /// Taps counted since the last checkClickTimes snapshot. The snapshot copies it into
    /// achivementclickTimes and zeroes it.
    /// </summary>
    public static int achivementclick = 0;
    /// <summary>
    /// Set while autoAtt runs. checkClickTimes then replaces the tap count with the doubled skill
    /// value when skill 1000 is doubled.
    /// </summary>
    public static bool achivementclickAdd = false;
    public static int achivementclickTimes { get; set; }
    public static int achivementbaoji = 0;
    public static int achivementbaojiTimes { get; set; }
    /// <summary>
    /// Base damage divided by Factory.Total, which works out to rate.
    /// </summary>
    public static float achivementCost { get; set;}

    //最终BOSS显示UI
    public GameObject FinalMask;
    public UILabel TimeLimit;
    /// <summary>
    /// Seconds elapsed in a timed stage, counted by calculateTime. A killer stage succeeds only if
    /// it falls while this is below the stage's limit.
    /// </summary>
    public static int timeLimit;
    /// <summary>
    /// True during FinalMountainShow; Redraw keeps the mountain button visible while it is set.
    /// </summary>
    public bool isFinal = false;
    /// <summary>
    /// say[0] and say[1] carry alternating dialogue lines in the final show; say[2] carries the
    /// opening line and then the warning.
    /// </summary>
    public UILabel[] say;
    public Transform finalBg;
    public Transform finalMan;
    /// <summary>
    /// Dialogue lines that FinalMountainShow reads two at a time: said[count] into say[0] and
    /// said[count+1] into say[1].
    /// </summary>
    string[] said = new string[]{"噢，天是那么蓝呀","地是那么宽，嘢","我的WIFI信号就是这么强","嘿嘿，先看看岛国有何新片",
        "资源缓冲中，请稍后……","20%……","60%……","99%……","网络已断开，请重新连接！！","什么情况？我的WIFI又断了……",
        "智叟：哈哈，王屋虽死，还有太行","愚公，你是斗不过我的，看打"};

    //first be called in  Awake
    void Awake()
    {
        // Set in Awake rather than Start so the instance exists before other objects' Start
        // methods run.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Every click on the mountain button is routed into OnMoutain.
        mountainBtn.eClick += delegate(GameObject target)
        {
			OnMoutain();
        };

    }

    void OnDisable()
    {
        // Hides the countdown label whenever this object is disabled.
        TimeLimit.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by calculateTime when the timer runs out. It shows the fail alert and zeroes the
    /// damage taken, so Redraw then recomputes currHP as maxHP minus 0, a full bar.
    /// </summary>
    private void EasterRestart()
    {
        mEaster.visiual = false;
        TimeLimit.text = string.Format("Time : {0}s",Mountain.instance.info.timeLimit );
        TimeLimit.gameObject.SetActive(false);
        mEaster.instance.startBtn.gameObject.SetActive(true);
        mEaster.type = mEaster.AlertType.FAIL;
        mEaster.instance.AlertShow();
        Mountain.instance.info.currAttackHP = 0;
        Mountain.instance.info.currHP = 0;
        Redraw();
        // Ends any running skill. StopAllCoroutines also stops calculateTime and any pending shake
        // on this object.
        if (isUsing)
        {
            ReSetSkill();
            StopAllCoroutines();
        }
    }


    void Update()
    {

    }

    public void OnMoutain()
    {
        // A stage above level 1 cannot be hit until the previous one is passed; level 1 needs
        // Mountain.isOpen.
        if (Mountain.instance.info.level > 1 && !Mountain.instance.info.GetPre().passed)
        {
            return;
        }
        if (Mountain.instance.info.level == 1 && !Mountain.isOpen)
        {
            return;
        }

        var touch = UICamera.currentTouch;
        Vector3 tapPoint = new Vector3(touch.pos.x, touch.pos.y, 0);
        // Converts the touch from screen space to world space, then into this object's local
        // space, so the flash appears where the finger landed.
        tapPoint = UICamera.mainCamera.ScreenToWorldPoint(tapPoint);
        tapPoint = transform.InverseTransformPoint(tapPoint);
        effect.gameObject.transform.localPosition = tapPoint;

		// Tutorial: attTimes reaches 1 on the first tap, so the step moves on at once and skill
		// 1000 is unlocked.
		if (NewBie.step == NewBieStep.CLICK_ATTMOUNTAIN)
		{
			attTimes++;
	        NewBie.Redraw();
			if(attTimes >= 1)
			{
				NewBie.step = NewBieStep.CLICK_STORE2;
				NewBie.Redraw();
                Factory.mountSkills[1000].isOpen = true;
				attTimes = 0;
			}
		}
        if(!isUsing)
        {
            isUsing = false;
        }
        RandomReward.clicktimes++;
        Debug.Log(Time.time + "山体点击"+   RandomReward.clicktimes);
        
		// Started by name, so several taps can run overlapping shake instances.
		StartCoroutine ("shake");
    }

    /// <summary>
    /// Handles one hit: computes damage, applies it to the stage, handles stage clear, and plays
    /// the damage label and tweens. Auto-attack skills call it too.
    /// </summary>
    IEnumerator shake()
    {
        if(Mountain.instance.info.isKiller)
        {
            showHProot = HProots[1];
        }
        else
        {
            showHProot = HProots[0];
        }

        // Every hit starts its own checkClickTimes, which snapshots and zeroes the tap count one
        // second later.
        achivementclick ++;
        StartCoroutine("checkClickTimes");
        // Starts the clear timer once per stage, and only on non-killer stages that still have HP.
        if (Mountain.instance.info.currHP > 0 && isCalculate && !Mountain.instance.info.isKiller)
        {
            StartCoroutine("passedTime");
            isCalculate = false;
        }



        StartCoroutine("playEffect");
        int rd = UnityEngine.Random.Range(0, 4);
        // With no crit skill active, the crit chance falls back to the base value.
        if(onBaoji)
        {
            baojiTemp = baoji;
        }
        float baojiCaculate = UnityEngine.Random.Range(0f, 1f);

        // Damage example: base 50; with OnAdd and addition 3 it becomes 150, and doubled 300. With
        // achivementAddAtk 0.2, another 50 × 0.2 = 10 is added, giving 310.
        attHP = (long)attson;
        if(OnAdd)
        {
            attHP = (long)(attHP * addition);
            if(Factory.mountSkills[1001].onDouble)
            {
                attHP *= 2;
            }
        }
        // The achievement bonus is worked out from the base damage, not from the multiplied value.
        attHP += (long)(attson * achivementAddAtk);




        GameObject hp;
        if (baojiCaculate < baojiTemp)
        {
            onBaoJiMove = true;
            // A crit multiplies by at least 2. With achivementAddBaoji 0.5, 310 becomes 775; the
            // cast truncates any fraction.
            attHP = (long) (attHP * (2 + achivementAddBaoji + skillAddBaoji));
            hp = Util.InstantiateLayer(showHPcost, showHProot);
            achivementbaoji++;
            StartCoroutine("checkBaojiTimes");
        }
        else
        {
            hp = Util.InstantiateLayer(showHPcostN, showHProot);
        }
        lastcurrATK.text = Util.changeNumber(attHP);
        lastcurrCost.text = String.Format("{0:P}", rate);


        // HP is derived as maxHP minus total damage, so it can go negative; the block below
        // handles that and sets it to 0.
        Mountain.instance.info.currAttackHP += attHP;
        Mountain.instance.info.currHP = (long)Mountain.instance.info.maxHP -  Mountain.instance.info.currAttackHP;
        Factory.HistoryCost += (ulong)attson;
        //for reset
        Mountain.instance.info.currCost += (long)attson;
        achivementCost = attson / Factory.Total;
        if(Mountain.instance.info.currHP < 0 )
        {
            if (Mountain.instance.info.isKiller )
            {
                // On a timed killer stage, stops the countdown and shows success only if the stage
                // fell within its time limit.
                StopCoroutine("calculateTime");
                if (timeLimit < Mountain.instance.info.timeLimit)
                {
                    mEaster.Disappear();
                    effect.gameObject.SetActive(false);
                    TimeLimit.gameObject.SetActive(false);
                    Mountain.instance.info.timeCost = timeLimit;
                    mEaster.type = mEaster.AlertType.SUCCEED;
                    mEaster.instance.AlertShow();
                    currHPlab.text = "HP:0";
                    hplength.value = 0;
                }
            }
            // Stops the clear timer and allows the next stage to start its own.
            StopCoroutine("passedTime");
            isCalculate = true;
            if (!Mountain.instance.isZhisou)
            {
                SoundPlay.Stop();
            }
            Mountain.instance.info.passed = true;
            Mountain.instance.info.currHP = 0;
            isHP0 = true;
            int lv = Mountain.instance.info.level ;
            // Clearing level 6 unlocks building 9 and clearing level 10 unlocks building 10, each
            // with a message box.
            if(lv == 6 || lv == 10)
            {
                string buildingName = string.Empty;
                string spName = string.Empty;
                if(lv == 6)
                {
                    Factory.levels[9].isOpen = true;
                    buildingName = "银河系";
                    spName = Factory.levels[9].itemSprite;
                }
                else if(lv == 10)
                {
                    Factory.levels[10].isOpen = true;
                    buildingName = "地狱之门";
                    spName = Factory.levels[10].itemSprite;
                }

                MessageBox.Show(spName, "恭喜", string.Format("成功开启{0}，快去建造新建筑吧！！", buildingName), string.Empty, string.Empty);
            }

            // Clearing level 20 unlocks building 11 and shows the openLevel object.
            if(lv == 20)
            {
                Factory.levels[11].isOpen = true;
                Mountain.openLevelState = 1;
                Mountain.instance.openLevel.gameObject.SetActive(true);
            }

            // The next stage's new flag blinks only the first time it becomes reachable; isNew is
            // then cleared.
            if (Mountain.instance.info.GetNext() != null)
            {
                if (Mountain.instance.info.GetNext().isNew)
                {
                    StartCoroutine("startShowFlag");
                }
                Mountain.instance.info.GetNext().isNew = false;
            }
            // True on levels 10, 20, 30 and so on.
            bool isBefore = Mountain.instance.info.level % 10 == 0 && Mountain.instance.info.level > 1;
            // The game halts here when no skill is running, or on level 70, the zhisou stage, a
            // multiple of 10 or level 5. Otherwise an active skill carries play straight into the
            // next stage.
            if (!isUsing|| Mountain.instance.info.level == 70 || Mountain.instance.isZhisou || isBefore
                || Mountain.instance.info.level == 5)
            {
                if(Mountain.instance.isZhisou || isBefore || Mountain.instance.info.level == 5)
                {
                    ReSetSkill();
                }
                StopCoroutine("autoAtt");
                if(Mountain.instance.info.level != 70)
                {
                    // Hides the mountain button after a clear; level 70 runs the final show
                    // instead.
                    mountainBtn.gameObject.SetActive(false);
                }
                else
                {
                    StartCoroutine("FinalMountainShow");
                }
                if (Mountain.instance.isZhisou)
                {
                    mEaster.instance.say.text = "我一定会回来的！！！";
                    mEaster.instance.say.transform.parent.gameObject.SetActive(true);
                    // This wait is inside shake, so the damage label and tweens for this hit run
                    // three seconds later.
                    yield return new WaitForSeconds(3);
                    SoundPlay.Stop();
                    mEaster.instance.say.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    Mountain.instance.showMomument();
                }
            }
            else if(isUsing && !Mountain.instance.isZhisou)
            {
                if (Mountain.instance.info.GetNext() != null)
                {
                    // Auto-advance replaces info with the next stage. Clearing 15 leads to 16, and
                    // because 16 % 5 == 1 the list scrolls left by 400.
                    Mountain.instance.info = Mountain.instance.info.GetNext();
                }
                if (Mountain.instance.info.level < 69 && Mountain.instance.info.level % 5 == 1)
                {
                    SpringPanel.Begin(Mountain.instance.scrollView.gameObject, Mountain.instance.scrollView.transform.localPosition + new Vector3(- 400,0,0), 5);
                }
                Mountain.instance.Redraw();
            }

            Factory.CheckAchievement();
			RandomEvent.checkCurrREI();
            hplength3.gameObject.SetActive(false);
            hpLengthCount.gameObject.SetActive(false);
            // After 0.3 s, newFlagCancle redraws the stage and lets damage labels show again.
            Invoke("newFlagCancle", 0.3f);
            StartCoroutine("monumentEffect");
        }
            currHPlab.text = String.Format("HP:{0}",Mountain.instance.info.currHP);

            // Levels divisible by 5 use the three-part bar; all others use the single bar.
            if (Mountain.instance.info.level % 5 != 0)
            {
                checkHPLength2();
            }
            else
            {
                checkHPLength();
            }

        if (isHP0 && hp != null)
        {
            hp.SetActive(false);
        }
        if (!isHP0)
        {
            // The label shows the damage as a negative number. Toggling the object off and on
            // re-runs the OnEnable of its components before DamegeCtr.Begin.
            hp.GetComponentInChildren<UILabel>().text = string.Format("-{0}", Util.changeNumber(attHP));
            hp.SetActive(false);
            if (hp != null)
            {
                hp.SetActive(true);
                hp.GetComponent<DamegeCtr>().Begin();
            }
            // A crit also shakes the background and mountain area; a normal hit moves only the
            // button.
            if (onBaoJiMove)
            {
                 StartTween(Mountain.instance.bg.gameObject);
                 StartTween(Mountain.instance.mountainArea.gameObject);
                 StartTween(mountainBtn.gameObject);
            }
            else
            {
                StartTween(mountainBtn.gameObject);
            }

        }



        // After half a second the mountain area returns to its rest position, which differs on the
        // zhisou stage.
        yield return new WaitForSeconds(0.5f);
        if(Mountain.instance.isZhisou)
        {
            Mountain.instance.mountainArea.transform.localPosition = new Vector3(40, 0, 0);
        }
        else
        {
            Mountain.instance.mountainArea.transform.localPosition = new Vector3(40, -46f, 0);
        }
        onBaoJiMove = false;

    }

    /// <summary>
    /// Restarts an object's position and alpha tweens. If either is still playing, it does nothing,
    /// so rapid hits do not cut a tween short.
    /// </summary>
    public void StartTween(GameObject go)
    {
        TweenPosition tp = go.GetComponent<TweenPosition>();
        TweenAlpha ta = go.GetComponent<TweenAlpha>();

        if ((tp != null &&tp.enabled) || (ta != null && ta.enabled))
        {
            return;
        }
        if (tp != null)
        {
            tp.ResetToBeginning();
            tp.enabled = true;
        }
        // The mountain button gets only the position tween, never the alpha fade.
        if (go.Equals(mountainBtn.gameObject))
        {
            return;
        }
        if (ta != null)
        {
            ta.ResetToBeginning();
            ta.enabled = true;
        }
        
    }

    /// <summary>
    /// Unlike StartTween, this restarts position, scale and alpha tweens without checking whether
    /// they are playing. It sets the position tween to ping-pong, which FinalMountainShow later
    /// switches back to Once.
    /// </summary>
    public void StartTween2(GameObject go)
    {
        TweenAlpha ta = go.GetComponent<TweenAlpha>();
        TweenScale ts = go.GetComponent<TweenScale>();
        TweenPosition tp = go.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.style = UITweener.Style.PingPong;
            tp.ResetToBeginning();
            tp.enabled = true;
        }
        if (ts != null)
        {
            ts.ResetToBeginning();
            ts.enabled = true;
        }
        if (ta != null)
        {
            ta.ResetToBeginning();
            ta.enabled = true;
        }
     
    }


    /// <summary>
    /// Skill index maps to mountSkills key 1000 + index: 0 auto attack, 1 damage boost, 2 crit
    /// boost, 3 cost speed-up, 4 doubles the next skill, 5 calls clearTime on the last timed
    /// skill's button.
    /// </summary>
    public void OnSkillUse(int index)
    {
		if (NewBie.step_notify == NewBieStep.CLICK_USESKILL)
		{
			NewBie.step_notify = NewBieStep.END;
			NewBie.step = NewBieStep.END;
	        NewBie.Redraw();
		}
        // Pressing 4 and then 2 sets mountSkills[1002].onDouble, so doubleAtk runs with its factor
        // 2.
        if(valueAdd2)
        {
            valueAdd2 = false;
            Factory.mountSkills[index + 1000].onDouble = true;
        }
        switch(index)
        {
            case 0 :
                StartCoroutine("autoAtt");
                break;
            case 1 :
                StartCoroutine("attATK");
                break;
            case 2 :
                StartCoroutine("doubleAtk");
            break;
            case 3:
                StartCoroutine("costADD");
            break ;
            case 4:
            skillValueAdd();
            break;
            case 5:
            // Skill 5 acts only when lastButton holds an index; returning here also keeps
            // lastButton unchanged.
            if(lastButton >= 0)
            {
                clearTime();
            }
            else
            {
                return;
            }
            break;
        }
		if (index < 4) {
			lastButton = index;	

		}


    }
    //Skill 1 auto to ATT
    IEnumerator autoAtt()
    {
        Factory.mountSkills[1000].onUse = true;
        achivementclickAdd = true;
        double timeCount = 0;
        int add = 1;
        int count = 0;
        // The end time is fixed when the skill starts, from its duration in seconds.
        DateTime time = DateTime.Now.AddSeconds(Factory.mountSkills[1000].duration);
        TimeSpan timespan = time -  DateTime.Now;
        while (true)
        {
            int deal = Factory.mountSkills[1000].level > 10 && Mountain.instance.info.level > 20 ? 2 : 1;
            isUsing = true;
            effect.gameObject.transform.localPosition = new Vector3(-20, 0, 0);
            if(Factory.mountSkills[1000].onDouble)
            {
                 add = 2;
                 deal = 4;
            }
            for (int i = 0; i < deal; i++)
            {
                StartCoroutine("shake");
                count++;
            }
            if (!Factory.mountSkills[1000].onUse)
            {
                isUsing = false;
            }
            // timeCount adds up seconds waited. With skillValue 5 and deal 1, each pass adds 0.2,
            // so the remaining time is re-read every fifth pass.
            timeCount += (double)deal /(Factory.mountSkills[1000].skillValue * add);
            yield return new WaitForSeconds(deal /(Factory.mountSkills[1000].skillValue * add));
            // Because the remaining time is only refreshed once timeCount reaches 1, the end can
            // be noticed up to about a second late.
            if (timeCount >= 1)
            {
                achivementclickAdd = true;
                timeCount = 0;
                timespan = time - DateTime.Now;
            }
            // Remaining whole seconds are built from the Seconds and Minutes parts of the span.
            if(timespan.Seconds + timespan.Minutes*60 <= 0)
            {
                achivementclickAdd = false;
                Factory.mountSkills[1000].onDouble = false;
                isUsing = false;
                Factory.mountSkills[1000].onUse = false;
                // Stopping by name ends this loop at its next yield, so it leaves here before
                // another pass of hits.
                StopCoroutine("autoAtt");
                yield break;
            }
        }
    }

    //御神增益
    IEnumerator attATK()
    {
        Factory.mountSkills[1001].onUse = true;
        int count = 0;
        OnAdd = true;
        while(true)
        {
            count ++;
            isUsing = true;
            if(!Factory.mountSkills[1001].onUse)
            {
                isUsing = false;
            }
            yield return new WaitForSeconds(1f);
            if(count >= Factory.mountSkills[1001].duration)
            {
                OnAdd = false;
                isUsing = false;
                Factory.mountSkills[1001].onDouble = false;
                Factory.mountSkills[1001].onUse = false;
                StopCoroutine("attATK");
            }
        }
    }

    //Skill2
    IEnumerator doubleAtk()
    {
        Factory.mountSkills[1002].onUse = true;
        int count = 0;
        int add = 1;
        onBaoji = false;
        while (true)
        {
            isUsing = true;
            if(Factory.mountSkills[1002].onDouble)
            {
                add = 2;
            }
            count ++;
            if (!onBaoji)
            {
                if(Factory.mountSkills[1002].level < 11)
                {
                    baojiTemp = Factory.mountSkills[1002].skillValue * add + baoji;
                }
                else
                {
                    baojiTemp = 0.5f * add + baoji;
                    skillAddBaoji = Factory.mountSkills[1002].skillValue * add;
                }

            }
            if (!Factory.mountSkills[1002].onUse)
            {
                isUsing = false;
            }
            yield return new WaitForSeconds(1f);
            if(count >= Factory.mountSkills[1002].duration)
            {
                // Restores the base crit chance and lets shake refresh it on each hit again.
                baojiTemp = baoji;
                onBaoji = true;
                Factory.mountSkills[1002].onDouble = false;
                isUsing = false;
                skillAddBaoji = 0;
                Factory.mountSkills[1002].onUse = false;
                StopCoroutine("doubleAtk");
            }
        }
    }

    //Skill3
    IEnumerator costADD()
    {
        int count = 0;
        speedAdd = true;
        int add = 1;
        speedUpCount = 0;
        Factory.mountSkills[1003].onUse = true;
        while(true)
        {
            count ++;
            isUsing = true;
            if (!Factory.mountSkills[1003].onUse)
            {
                isUsing = false;
            }
            if(Factory.mountSkills[1003].onDouble)
            {
                add = 2;
            }
            if (speedUpCount != -1)
            {
                speedUpCount = (int)(Factory.mountSkills[1003].skillValue) * add;
            }
            yield return new WaitForSeconds(1f);
            if(count >= Factory.mountSkills[1003].duration)
            {
                speedAdd = false;
                Factory.mountSkills[1003].onDouble = false;
                isUsing = false;
                speedUpCount = -1;
                Factory.mountSkills[1003].onUse = false;
                StopCoroutine("costADD");
            }
        }
    }

    //Skill4
    void skillValueAdd()
    {
        valueAdd2 = true;
    }

    //Skill5
    void clearTime()
    {
        skill[lastButton].GetComponent<MoutainSkillCtr>().ClearMask();
    }




    /// <summary>
    /// Runs once: waits a second, copies the tap count into achivementclickTimes, checks
    /// achievements, zeroes the counter and stops itself.
    /// </summary>
    IEnumerator checkClickTimes()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            achivementclickTimes = achivementclick;
            if(achivementclickAdd)
            {
                if(Factory.mountSkills[1000].onDouble)
                {
                    achivementclickTimes = (int)Factory.mountSkills[1000].skillValue * 2;
                }
                achivementclickAdd = false;
            }
            Factory.CheckAchievement();
            achivementclick = 0;
            StopCoroutine("checkClickTimes");
        }

    }

    //暴击次数
    IEnumerator checkBaojiTimes()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            achivementbaojiTimes = achivementbaoji;
            Factory.CheckAchievement();
            achivementbaoji = 0;
            StopCoroutine("checkBaojiTimes");
        }

    }

    //通关时间
    IEnumerator passedTime()
    {
        while (true)
        {
            Mountain.instance.info.timeCost++;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Shows five flash frames at 0.05 s each, taken from effstr in order and wrapping around if it
    /// has fewer than five, then hides the flash.
    /// </summary>
    IEnumerator playEffect()
    {
        int count = 0;
        effect.gameObject.SetActive(true);
        while(true)
        {

            foreach (string str in effstr)
            {
                effect.spriteName = str;
                count ++;
                yield return new WaitForSeconds(0.05f);
                if(count >= 5)
                {
                    effect.gameObject.SetActive(false);
                    StopCoroutine("playEffect");
                }
            }
        }
    }

    /// <summary>
    /// Snaps the monument to 2.5× scale and full transparency, then after 0.2 s shrinks it to
    /// normal over 0.1 s and fades it in over 1 s.
    /// </summary>
    IEnumerator monumentEffect()
    {
        TweenScale.Begin(Mountain.instance.momument.gameObject, 0.01f, new Vector3(2.5f, 2.5f, 1f));
        TweenAlpha.Begin(Mountain.instance.momument.gameObject, 0.01f, 0f);

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(Mountain.instance.momument.gameObject, 0.1f, new Vector3(1.0f, 1.0f, 1f));
        TweenAlpha.Begin(Mountain.instance.momument.gameObject, 1f, 1f);
       
    }

    void newFlagCancle()
    {
        Mountain.instance.Redraw();
        Operate.UpdateStoreFlag();
        isHP0 = false;
        // Cancels any pending call to this method, so overlapping Invoke calls from several hits
        // do not redraw again.
        CancelInvoke("newFlagCancle");
    }

    //图标闪烁
    IEnumerator startShowFlag()
    {
        Mountain.instance.obj[Mountain.instance.info.level].transform.Find("newflag").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        if (isUsing)
        {
            foreach (var o in Mountain.instance.obj)
            {
                o.transform.Find("newflag").gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (var o in Mountain.instance.obj)
            {
                if (!o.Equals(Mountain.instance.obj[Mountain.instance.info.level - 1]))
                {
                    o.transform.Find("newflag").gameObject.SetActive(false);
                }
            }
        }
    }

    //天魔解体
    IEnumerator calculateTime()
    {
        timeLimit = 0;
        TimeLimit.text = string.Format("Time : {0}s", Mountain.instance.info.timeLimit);
        while (true)
        {
            TimeLimit.text = string.Format("Time : {0}s", Mountain.instance.info.timeLimit - timeLimit);
            yield return new WaitForSeconds(1);
            timeLimit ++;
            if(timeLimit >= Mountain.instance.info.timeLimit)
            {
                timeLimit = 0;
                EasterRestart();
                StopCoroutine("calculateTime");
            }
        }
    }

    /// <summary>
    /// Rebuilds the stage view from Mountain.instance.info. It clamps HP at 0 and lays out the HP
    /// bars, the button and skill unlocks.
    /// </summary>
    public void Redraw()
    {
        Mountain.instance.bg.transform.localPosition = Vector3.zero;
        if (!isUsing)
        {
            resetSkill();
        }
        Mountain.instance.info.currHP = (long)Mountain.instance.info.maxHP - Mountain.instance.info.currAttackHP;
        if (Mountain.instance.info.currHP < 0)
        {
            Mountain.instance.info.currHP = 0;
        }
        currHPlab.text = String.Format("HP:{0}", Mountain.instance.info.currHP);
        if (Mountain.instance.info.level % 5 == 0)
        {
            // Top third: with maxHP 900 and currHP 700, the upper bar holds the 100 above 600,
            // measured against a third of 900, and the two lower bars stay full.
            if (Mountain.instance.info.currHP >= (long)(Mountain.instance.info.maxHP * 2f / 3f))
            {
                hplength.value = (Mountain.instance.info.currHP - (long)(Mountain.instance.info.maxHP * 2f / 3f)) / (Mountain.instance.info.maxHP / 3);
                hplength2.value = 1;
                hplength3.value = 1;
                hpLengthCount.text = "X3";
            }
            else if (Mountain.instance.info.currHP < (long)(Mountain.instance.info.maxHP * 2f / 3f) && Mountain.instance.info.currHP >= (long)(Mountain.instance.info.maxHP * 1f / 3f))
            {
                hplength.value = 0;
                hplength2.value = (Mountain.instance.info.currHP - (long)(Mountain.instance.info.maxHP * 1f / 3f)) / (Mountain.instance.info.maxHP / 3);
                hplength3.value = 1;
                hpLengthCount.text = "X2";
            }
            else
            {
                hplength.value = 0;
                hplength2.value = 0;
                hplength3.value = Mountain.instance.info.currHP / (Mountain.instance.info.maxHP / 3);
                hpLengthCount.text = "X1";
            }
            // The counter and each bar are shown only when they hold a non-zero value.
            hpLengthCount.gameObject.SetActive(hplength3.value > 0);
            hplength.gameObject.SetActive(!(hplength.value == 0));
            hplength2.gameObject.SetActive(!(hplength2.value == 0));
            hplength3.gameObject.SetActive(!(hplength3.value == 0));
        }
        else
        {
            checkHPLength2();
        }
        if(Mountain.instance.isZhisou)
        {
            mountainBtn.gameObject.SetActive(false);
        }
        else
        {
            // Outside the zhisou stage, the button is visible while the stage is not yet passed or
            // while the final show runs.
            mountainBtn.gameObject.SetActive(!Mountain.instance.info.passed || isFinal);
        }
		checkSkillOpen();

		// Leaving any stage other than zhisou hides the start button and stops and hides the
		// countdown.
		if (mEaster.instance != null && !Mountain.instance.isZhisou) {
			mEaster.instance.startBtn.gameObject.SetActive(false); 
            StopCoroutine("calculateTime");
            TimeLimit.gameObject.SetActive(false);


		}
    }

    /// <summary>
    /// Clears the shared boost flags and resets the first four buttons' usetime sprites to full and
    /// hidden. It does not touch each skill's onUse.
    /// </summary>
    void resetSkill()
    {

        if(OnAdd)
        {
            OnAdd = false;
        }
        if(!onBaoji)
        {
            onBaoji = true;
        }
        if(speedAdd)
        {
            speedAdd = false;
            speedUpCount = 0;
        }
        if(achivementclickAdd)
        {
            achivementclickAdd = false;
        }
        for (int i = 0; i < 4; i++)
        {
            skill[i].transform.Find("usetime").gameObject.GetComponent<UISprite>().fillAmount = 1;
            skill[i].transform.Find("usetime").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Also clears onUse on every entry in Factory.mountSkills and drops isUsing.
    /// </summary>
    private void ReSetSkill()
    {
        resetSkill();
        foreach (MountainSkillInfo skillinfo in Factory.mountSkills.Values)
        {
            skillinfo.onUse = false;
        }
        isUsing = false;

    }

	/// <summary>
	/// Unlock levels by Factory.mountains key: 1001 after 1, 1002 after 5, 1003 after 10, 1004
	/// after 20, 1005 after 25.
	/// </summary>
	void checkSkillOpen()
	{
        if (Factory.mountains[1].passed)
        {
            
            Factory.mountSkills[1001].isOpen = true;
        }
        if (Factory.mountains[5].passed)
        {
            Factory.mountSkills[1002].isOpen = true;
        }

        if (Factory.mountains[10].passed)
        {
            Factory.mountSkills[1003].isOpen = true;
        }
        if (Factory.mountains[20].passed)
        {
            Factory.mountSkills[1004].isOpen = true;
        }
        if (Factory.mountains[25].passed)
        {
            Factory.mountSkills[1005].isOpen = true;
        }
	}

    /// <summary>
    /// Three-part HP bar used by shake on levels divisible by 5. It uses the same thirds of maxHP
    /// as Redraw.
    /// </summary>
    void checkHPLength()
    {
        if (Mountain.instance.info.currHP >= (long)(Mountain.instance.info.maxHP * 2f / 3f))
        {
            hplength.value = (Mountain.instance.info.currHP - (long)(Mountain.instance.info.maxHP * 2f / 3f)) / (Mountain.instance.info.maxHP / 3);
            hplength2.value = 1;
            hplength3.value = 1;
            hpLengthCount.text = "X3";
        }
        else if (Mountain.instance.info.currHP < (long)(Mountain.instance.info.maxHP * 2f / 3f) && Mountain.instance.info.currHP >= (long)(Mountain.instance.info.maxHP * 1f / 3f))
        {
            hplength2.value = (Mountain.instance.info.currHP - (long)(Mountain.instance.info.maxHP * 1f / 3f)) / (Mountain.instance.info.maxHP / 3);
            hplength3.value = 1;
            hplength.gameObject.SetActive(false);
            hpLengthCount.text = "X2";
        }
        else
        {
            hplength.gameObject.SetActive(false);
            hplength2.gameObject.SetActive(false);
            hplength3.value = Mountain.instance.info.currHP / (Mountain.instance.info.maxHP / 3);
            hpLengthCount.text = "X1";
        }
    }

    /// <summary>
    /// Single HP bar: hides the other bars and the counter and fills hplength with currHP over
    /// maxHP.
    /// </summary>
    void checkHPLength2()
    {
        hpLengthCount.gameObject.SetActive(false);
        hplength2.gameObject.SetActive(false);
        hplength3.gameObject.SetActive(false);
        hplength.value = Mountain.instance.info.currHP / Mountain.instance.info.maxHP;
        hplength.gameObject.SetActive(!(hplength.value == 0));

    }

    /// <summary>
    /// Scripted end of level 70. Shrinking the button's collider to zero size stops further taps.
    /// The background shakes ten times, about 2 s, then the dialogue runs, followed by zhisouAtk
    /// and a redraw.
    /// </summary>
    IEnumerator FinalMountainShow()
    {
        isFinal = true;
        SoundPlay.MoveMoutain();
        int count = 0;
        mountainBtn.gameObject.GetComponent<BoxCollider>().size = Vector3.zero;
        StartTween2(mountainBtn.gameObject);
        while (count < 10)
        {
            count++;
            TweenPosition.Begin(Mountain.instance.bg.gameObject,0.1f,new Vector3(-70,35,0));
            yield return new WaitForSeconds(0.1f);
            TweenPosition.Begin(Mountain.instance.bg.gameObject, 0.1f, new Vector3(70, -35, 0));
            yield return new WaitForSeconds(0.1f);
            StartTween(Mountain.instance.mountainArea.gameObject);
            StartTween(mountainBtn.gameObject);
            // From the eighth shake on, the button's position tween plays once instead of
            // ping-ponging.
            if (count == 8)
            {
                mountainBtn.gameObject.GetComponent<TweenPosition>().style = UITweener.Style.Once;
            }
        }
        Mountain.instance.bg.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(1);
        FinalMask.SetActive(true);
        yield return new WaitForSeconds(1);

        say[2].gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        count = 0;
        // said.Length - 1 is 11, so count runs 0, 2, 4, 6, 8, 10: six pairs covering all twelve
        // lines.
        while (count < said.Length - 1)
        {
            if (count == 0)
            {
                yield return new WaitForSeconds(1);
            }
            // At pair 8 a warning banner plays and zhendong starts the background quake before the
            // lines continue.
            if (count == 8)
            {
                StartCoroutine("zhendong");
                say[2].text = "警告! 警告! 警告!";
                say[2].transform.localPosition = new Vector3(0, 350, 0);
                (say[2].GetComponent<TweenColor>()).enabled = true;
                yield return new WaitForSeconds(2);
                say[2].gameObject.SetActive(false);
                yield return new WaitForSeconds(2);
            }
            if (count == 10)
            {
                yield return new WaitForSeconds(1.5f);
                say[0].color = Color.white;
            }
            say[0].text = said[count];
            StartTween(say[0].gameObject);
            yield return new WaitForSeconds(2);
            SetColor(count);
            say[1].text = said[count + 1];
            StartTween(say[1].gameObject);
            if(count == 10)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForSeconds(2);
            }
            // After the pair at count 8 is shown, the three figures freeze in place.
            if (count == 8)
            {
                Amazed();
            }
            count += 2;
        }
        zhisouAtk();
        yield return new WaitForSeconds(2);
        isFinal = false;
        FinalMask.SetActive(false);
        Mountain.instance.Redraw();
    }

    /// <summary>
    /// Jitters finalBg in 0.04 s steps while Bg3's position tween is still enabled. When that tween
    /// finishes, its onFinished calls zhisouShow.
    /// </summary>
    IEnumerator zhendong()
    {
        finalBg.FindChild("Bg3").gameObject.SetActive(true);
        finalBg.FindChild("Bg3").GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(zhisouShow));
        while (finalBg.FindChild("Bg3").GetComponent<TweenPosition>().enabled)
        {
            TweenPosition.Begin(finalBg.gameObject, 0.04f, new Vector3(-20, 90, 0));
            yield return new WaitForSeconds(0.04f);
            TweenPosition.Begin(finalBg.gameObject, 0.04f, new Vector3(20, 90, 0));
            yield return new WaitForSeconds(0.04f);
            TweenPosition.Begin(finalBg.gameObject, 0.04f, new Vector3(0, 90, 0));
            yield return new WaitForSeconds(0.04f);
        }
    }

    public void zhisouShow()
    {
        finalMan.FindChild("MAN4").gameObject.SetActive(true);
    }

    /// <summary>
    /// Swaps MAN4 to a fixed still sprite with its frame animation stopped, moves and resizes it,
    /// and shows Bg4.
    /// </summary>
    public void zhisouAtk()
    {
        finalMan.FindChild("MAN4").GetComponent<UISprite>().SetDimensions(440, 330);
        finalMan.FindChild("MAN4").localPosition = new Vector3(-10, -50, 0);
        finalMan.FindChild("MAN4").GetComponent<FrameSprite>().enabled = false;
        finalMan.FindChild("MAN4").GetComponent<UISprite>().spriteName = "30041_1";
        finalBg.FindChild("Bg4").gameObject.SetActive(true);
    }

    /// <summary>
    /// 精灵移动停止,并停止帧动画
    /// </summary>
    private void Amazed()
    {
        StopSonMove(finalMan.FindChild("MAN1").gameObject,"30001_1");
        StopSonMove(finalMan.FindChild("MAN2").gameObject, "30004_1");
        StopSonMove(finalMan.FindChild("MAN3").gameObject, "30100_3");
    }



    /// <summary>
    /// Stops the figure's movement and frame animation and sets a still sprite. MakePixelPerfect
    /// resizes the widget to that sprite's own size.
    /// </summary>
    void StopSonMove(GameObject go, string spName)
    {
        go.GetComponent<TweenPosition>().enabled = false;
        go.GetComponent<FrameSprite>().enabled = false;
        go.GetComponent<UISprite>().spriteName = spName;
        go.GetComponent<UISprite>().MakePixelPerfect();
    }

    void SetColor(int line)
    {
        if(line == 10)
        {
            say[1].color = Color.white;
        }
    }
}
