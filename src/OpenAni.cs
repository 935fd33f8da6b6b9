/*
 * Runs the opening fight scene: after an alert, a character wanders a bounded area while the
 * player taps it to drain a health bar, with floating damage numbers and scrolling comment text.
 * Awake starts showConversation, which hands off to the movement loop in Appear. The fifth tap
 * starts showConversation2, which unlocks the skill buttons handled by OpenAniSkillCtr through the
 * static instance. Emptying the bar, by taps or by hpCostAni calls from a skill, starts
 * Disappear2, whose knockout chains into showConversation3, and that deactivates this object.
 * costValue and skillState are static and are changed by OpenAniSkillCtr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class OpenAni : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; OpenAniSkillCtr reaches this scene only through it.
    /// </summary>
    public static OpenAni instance;
    /// <summary>
    /// Only entries 1 and 2 are put on the say label by the coroutines below.
    /// </summary>
    private string[] sayContent = new string[] 
    { 
        "智叟：好弱的攻击啊，来，用点力，用点力！", 
        "愚公：自己作死，看我神之左手！（点击技能攻击智叟）", 
        "愚公：天上掉下个小茅屋，我们快拉起窗帘造宝宝吧。" 
    };

    //弹幕
    private string[] danmuContent = new string[] 
    { 
        "雅", 
        "蠛", 
        "蝶", 
        "战五渣", 
        "点毛", 
        "快坐好，有人要装B了", 
        "加腾英之手", 
        "屌炸天了", 
        "点你妹", 
        "曰了狗了", 
        "WHY are you so 屌 ",
        "顶",
        "踩", 
        "SO 屌，你家里人知道吗！", 
        "喜大普奔", 
        "有子孙就是这么任性", 
        "我只想安静的做个美男子" 
    };
    private Color[] colors = new Color[] { Color.blue, Color.cyan, Color.magenta, Color.red, Color.white, Color.yellow };

    public GameObject fightBg;
    //上方血条区域
    public UISprite area;
    public UISprite bg;
    public UIProgressBar hpLen;

    //角色
    public Button zhiMan;
    /// <summary>
    /// Walking frames, cycled by move every 0.1 s; the first one is also the resting frame after
    /// each walk and at knockout.
    /// </summary>
    private string[] moveSp = new string[] { "30010_1", "30010_2" };
    /// <summary>
    /// Attack frames, cycled by kill every 0.75 s.
    /// </summary>
    private string[] killSp = new string[] { "30011_2", "30011_3" };

    //箭头
    public GameObject arrawZhiMan;
    public GameObject arrawSkill;

    //愚公点击智叟的次数统计
    private int clickManTimes = 0;

    //对话
    public UILabel say;

    //掉血AniPerfab
    public GameObject hpPerfab;
    public GameObject BaojiPerfab;
    public GameObject star;

    public GameObject house;

    //掉血的飘字
    public Transform hpRoot;

    //警示
    public UILabel alert;
    public UISprite deadSay;

    public GameObject[] skillLabelShow;

    //智叟的技能
    public List<GameObject> skill = new List<GameObject>();

    //智叟面朝（移动）的方向
    private DIR dir = DIR.左;
    /// <summary>
    /// Critical threshold compared with a roll of 0 to 99 in hpCostAni; OpenAniSkillCtr can raise
    /// it to 50.
    /// </summary>
    public int baoji = 30;

    //弹幕位置
    public Transform danmuRoot;
    public GameObject danmuPerfab;

    /// <summary>
    /// Fraction of the bar removed per hit: with a full bar at 1, 0.00035 needs 2858 hits (1 /
    /// 0.00035 ≈ 2857.1). Being static, multipliers applied by OpenAniSkillCtr outlive this
    /// instance.
    /// </summary>
    public static float costValue = 0.00035f;
    /// <summary>
    /// Starts at -1 for the first SoundPlay.OpenAniMusic call, is set to 0 before the second and to
    /// 1 at knockout.
    /// </summary>
    public static int openAniMusic = -1;
    /// <summary>
    /// Stays 0 until OnSkillUse sets it to 1; it selects which entries the timed comment burst
    /// plays.
    /// </summary>
    public static int skillState = 0;
    private void Awake()
    {
        // The coroutine runs at once up to its first yield, so fightBg is active and music has
        // started before instance is assigned.
        StartCoroutine(showConversation());
        instance = this;
        // Same point Disappear2 flies the character to, so the star appears where the character
        // vanishes.
        star.transform.localPosition = new Vector3(Util.Width / 2 - 20, 250, 0);
    }

    private void ResetColor()
    {
        zhiMan.GetComponent<UISprite>().color = Color.white;
    }
    void Start () 
    {
        zhiMan.eClick += delegate(GameObject target)
            {
                // Taps are ignored while the intro arrow is visible, once the bar has emptied and
                // been hidden, and while the alert (intro warning or K.O. text) is showing.
                if (arrawZhiMan.transform.FindChild("arrawM").GetComponent<UISprite>().alpha > 0) { return; }
                if (!hpLen.gameObject.activeSelf) { return; }
                if (alert.gameObject.activeSelf) { return; }

                hpCostAni();

                //显示弹幕
                if (clickManTimes < 5)
                {
                    // Taps with clickManTimes 0 to 4 each launch one comment, entries 0 to 4.
                    createDanmu(danmuContent[clickManTimes]);
                }
                

                //止蛮舞动
                if (!zhiMan.GetComponent<TweenColor>().enabled)
                {
                    // The flash restarts only after the previous one ends; clearing first keeps a
                    // single ResetColor callback registered.
                    zhiMan.GetComponent<TweenColor>().onFinished.Clear();
                    zhiMan.GetComponent<TweenColor>().AddOnFinished(new EventDelegate(ResetColor));
                    zhiMan.GetComponent<TweenColor>().ResetToBeginning();
                    zhiMan.GetComponent<TweenColor>().enabled = true;
                }

                clickManTimes++;

                //根据点击智叟的次数，显示dialog
                if (clickManTimes == 5)
                {
                    // Checked after the increment, so only the fifth tap starts it.
                    StartCoroutine(showConversation2());
                }

                //血条空了
                if (hpLen.value <= 0)
                {
                    // If hpCostAni just emptied the bar, it has already started a Disappear2; this
                    // call ends that one together with Appear, move, kill and any conversation on
                    // this component, leaving only the Disappear2 started next.
                    StopAllCoroutines();
                    StartCoroutine(Disappear2());
                    hpLen.gameObject.SetActive(false);
                }
            };
	}

    public void hpCostAni()
    {
        // PlayShock leaves a running shake alone, so rapid taps do not restart it.
        PlayShock(area.GetComponent<TweenPosition>());
        PlayShock(bg.GetComponent<TweenPosition>());

        //掉血
        GameObject popup;
        // With baoji 30, rolls 31 to 99 pick the normal popup and 0 to 30 the critical one, 31 of
        // 100.
        if (UnityEngine.Random.Range(0, 100) > baoji)
        {
            popup = Util.InstantiateLayer(hpPerfab, hpRoot);
        }
        else
        {
            popup = Util.InstantiateLayer(BaojiPerfab, hpRoot);
        }

        long damage = 0;
        if (clickManTimes < 5)
        {
            // The int overload excludes the upper bound: 10,000,000 to 999,999,999.
            damage = UnityEngine.Random.Range(10000000, 1000000000);
        }
        else
        {
            // After five taps the float overload gives roughly 1e9 to 1e11, truncated to long. The
            // number is only displayed; the bar always loses costValue.
            damage = (long)UnityEngine.Random.Range(1000000000, (float)long.Parse("99999999999"));
        }
        

        popup.GetComponentInChildren<UILabel>().text = string.Format("-{0}", Util.changeNumber(damage));
        if (popup != null)
        {
            popup.SetActive(true);
            popup.GetComponent<DamegeCtr>().Begin();
        }
        // With the ×20 skill multiplier this is 0.007, so about 143 hits empty a full bar.
        hpLen.value -= costValue;

        if (hpLen.value <= 0 && hpLen.gameObject.activeSelf)
        {
            // The bar is hidden at once, so hits after the one that empties it start no second
            // knockout.
            StartCoroutine(Disappear2());
            hpLen.gameObject.SetActive(false);
        }
    }
	
	void Update () 
    {

	}

    IEnumerator showConversation()
    {
        fightBg.SetActive(true);
        SoundPlay.OpenAniMusic();

        yield return new WaitForSeconds(1f);

        openAniMusic = 0;
        SoundPlay.OpenAniMusic();

        //智叟出现时的警示
        alert.gameObject.SetActive(true);
        // Polls each frame until the alert's fade tween disables itself on finishing.
        while (alert.GetComponent<TweenAlpha>().enabled)
        {
            yield return null;
        }
        alert.gameObject.SetActive(false);

        StartCoroutine(Appear());

        yield return null;
    }

    IEnumerator showConversation2()
    {
        say.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.5f);

        say.text = sayContent[1];
        AniContentReset();

        yield return new WaitForSeconds(1.5f);

        say.GetComponent<TweenAlpha>().PlayReverse();

        arrawSkill.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            skill[i].transform.FindChild("lock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rewinds and re-enables slide and fade so each new line animates from its start.
    /// </summary>
    private void AniContentReset()
    {
        say.GetComponent<TweenPosition>().ResetToBeginning();
        say.GetComponent<TweenAlpha>().ResetToBeginning();

        say.GetComponent<TweenPosition>().enabled = true;
        say.GetComponent<TweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Last step after the knockout. Deactivating this object at the end also halts any coroutine
    /// still running on it.
    /// </summary>
    IEnumerator showConversation3()
    {
        house.SetActive(true);

        yield return new WaitForSeconds(1f);

        say.text = sayContent[2];
        // Fades the label back in after showConversation2 reversed it.
        say.GetComponent<TweenAlpha>().PlayForward();
        AniContentReset();

        yield return new WaitForSeconds(3f);

        fightBg.SetActive(false);
        SoundPlay.Background();

        this.gameObject.SetActive(false);

    }

    //移动动画序列
    IEnumerator move()
    {
        // Ends by itself once the knockout's TweenRotation is enabled; otherwise Appear stops it
        // by name.
        while (true)
        {
            if (zhiMan.GetComponent<TweenRotation>().enabled)
            {
                break;
            }

            foreach (var sp in moveSp)
            {
                zhiMan.GetComponent<UISprite>().spriteName = sp;
                zhiMan.GetComponent<UISprite>().MakePixelPerfect();
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    //杀人序列
    IEnumerator kill()
    {
        // Stops when the bar reads 0; Appear stops it by name after 1.5 s, covering the frames at
        // 0 s and 0.75 s.
        while (true)
        {
            foreach (var sp in killSp)
            {
                if (hpLen.value == 0) { break; }
                zhiMan.GetComponent<UISprite>().spriteName = sp;
                zhiMan.GetComponent<UISprite>().MakePixelPerfect();
                yield return new WaitForSeconds(0.75f);
            }

            if (hpLen.value == 0) { break; }
        }
    }

    /// <summary>
    /// Waits for the intro arrow's fade, then loops until the bar is empty: a 10% chance of 1.5 s
    /// of attack frames, a 0.1 to 0.2 s pause, then a walk to a random point.
    /// </summary>
    IEnumerator Appear()
    {
        zhiMan.GetComponent<UISprite>().MakePixelPerfect();
        arrawZhiMan.SetActive(true);
        TweenAlpha arrawTA = arrawZhiMan.transform.FindChild("arrawM").GetComponent<TweenAlpha>();
        arrawTA.enabled = true;
        while (arrawTA.enabled)
        {
            yield return null;
        }

        while (true)
        {
            //智叟被揍死
            if (hpLen.value <= 0f) { break; }

            if (UnityEngine.Random.Range(0f, 1f) > 0.9f)
            {
                StartCoroutine("kill");
                yield return new WaitForSeconds(1.5f);
                StopCoroutine("kill");
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
            // The bar may have emptied during the pauses; the knockout then owns the tween.
            if (hpLen.value <= 0f) { break; }

            //移动
            float k = 0.6f;
            // x is an int from -85 to 214; y lies between two lines through x, so the area narrows
            // toward both ends: x = 0 gives -172..-60, x = 65 gives -211..-21, x = 200 gives
            // -140..-92.
            float x2 = UnityEngine.Random.Range(-85, 215);
            float y2 = (x2 <= 65) ? UnityEngine.Random.Range(-k * x2 - 172f, k * x2 - 60f) : UnityEngine.Random.Range(k * x2 - 260f, -k * x2 + 28f);

            TweenPosition tp = zhiMan.transform.parent.GetComponent<TweenPosition>();
            Vector3 now = zhiMan.transform.parent.localPosition;
            Vector3 to = new Vector3(x2, y2, 0f);
            tp.from = now;
            tp.to = to;
            // Constant speed of 175 units per second: a 350-unit walk lasts 2 s.
            tp.duration = Vector3.Distance(now, to) / 175;
            tp.ResetToBeginning();
            tp.PlayForward();
            SetDir(tp.to);

            StartCoroutine("move");
            // The wait also ends when Disappear2 disables the tween; the empty-bar check then
            // exits the loop.
            while (tp.enabled)
            {
                yield return null;
            }
            StopCoroutine("move");
            zhiMan.GetComponent<UISprite>().spriteName = moveSp[0];
            zhiMan.GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    /// <summary>
    /// Removes every floating damage number under hpRoot so none remain during the knockout.
    /// </summary>
    private void ReSetHProot()
    {
        foreach (Transform child in hpRoot)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Shows K.O., freezes the walk, and after 0.2 s flies the character to the star's point over 1
    /// s while scaling and spinning it. It then hides the character, plays the star, and 1 s later
    /// starts showConversation3.
    /// </summary>
    IEnumerator Disappear2()
    {
        area.transform.localPosition = new Vector3(50f, -170f, 0f);
        openAniMusic = 1;
        SoundPlay.OpenAniMusic();

        deadSay.gameObject.SetActive(true);   //ko

        alert.text = "K.O!!";
        alert.gameObject.SetActive(true);
        alert.GetComponent<TweenPosition>().ResetToBeginning();
        alert.GetComponent<TweenAlpha>().ResetToBeginning();
        alert.GetComponent<TweenPosition>().enabled = true;
        alert.GetComponent<TweenAlpha>().enabled = true;

        ReSetHProot();//重置血条飘字

        zhiMan.GetComponent<UISprite>().spriteName = moveSp[0];
        zhiMan.GetComponent<UISprite>().MakePixelPerfect();
        zhiMan.transform.parent.GetComponent<TweenPosition>().enabled = false;

        yield return new WaitForSeconds(0.2f);

        TweenPosition tp = zhiMan.transform.parent.GetComponent<TweenPosition>();
        Vector3 now = zhiMan.transform.parent.transform.localPosition;
        tp.from = now;
        tp.to = new Vector3(Util.Width / 2 - 20, 250f, 0f);
        tp.duration = 1f;
        tp.ResetToBeginning();
        tp.PlayForward();

        TweenScale ts = zhiMan.GetComponent<TweenScale>();
        ts.enabled = true;

        TweenRotation tr = zhiMan.GetComponent<TweenRotation>();
        tr.ResetToBeginning();
        // An enabled TweenRotation also makes move exit on its next pass.
        tr.PlayForward();

        // Only scale and position are awaited; the spin is switched off below.
        while (ts.enabled || tp.enabled)
        {
            yield return null;
        }

        zhiMan.gameObject.SetActive(false);
        tr.enabled = false;
        zhiMan.transform.localRotation = new Quaternion(0, 0, 0, 1);

        star.SetActive(true);
        star.GetComponent<TweenScale>().enabled = true;

        while (star.GetComponent<TweenScale>().enabled)
        {
            yield return null;
        }
        // Rewound so the star scale can play again from the start.
        star.GetComponent<TweenScale>().ResetToBeginning();
        star.SetActive(false);
        alert.gameObject.SetActive(false);
        deadSay.gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);

        StartCoroutine(showConversation3());
    }


    /// <summary>
    /// Spawns a comment at x = 500 and a random height from -180 to 120 with one of six colors,
    /// then tweens it to x = -800 at that height; the duration comes from the prefab.
    /// </summary>
    private void createDanmu(string text)
    {
        GameObject danmu = Util.InstantiateLayer(danmuPerfab, danmuRoot);
        float startY = UnityEngine.Random.Range(-180f, 120f);
        danmu.transform.localPosition = new Vector3(500, startY, 0);
        int colorIdx = UnityEngine.Random.Range(0, colors.Length);
        danmu.GetComponent<UILabel>().color = colors[colorIdx];
        danmu.GetComponent<UILabel>().text = text;
        TweenPosition tp = danmu.GetComponent<TweenPosition>();
        tp.from = danmu.transform.localPosition;
        tp.to = new Vector3(-800, startY, 0);
        tp.enabled = true;
    }

    public void CoroutineDanmu()
    {
        StartCoroutine(createDanmu());
    }
    /// <summary>
    /// One comment every 0.5 s: with skillState 0, entries 5 to 7; otherwise entries 8 to 16, the
    /// last of the 17.
    /// </summary>
    private IEnumerator createDanmu()
    {
        int down = 0;
        int up = 0;
        if (skillState == 0)
        {
            down = 5;
            up = 8;
        }
        else
        {
            down = 8;
            up = 17;
        }
        for (int i = down; i < up; i++)
        {
            yield return new WaitForSeconds(0.5f);
            createDanmu(danmuContent[i]);
        }
    }

    #region SimpleMethods
    private void PlayShock(TweenPosition tp)
    {
        if (tp.enabled) { return; }
        tp.ResetToBeginning();
        tp.enabled = true;
    }

    /// <summary>
    /// Mirrors the parent: scale x is 1 for a target to the right and -1 otherwise, including a
    /// target straight above or below.
    /// </summary>
    private void SetDir(Vector3 to)
    {
        // Movement tweens the parent, so the facing is decided against the parent's position.
        Vector3 pos = zhiMan.transform.parent.localPosition;
        if(to.x > pos.x)
        {
            dir = DIR.右;
            //以y轴为对称轴，做图像对称
            zhiMan.transform.parent.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            dir = DIR.左;
            zhiMan.transform.parent.localScale = new Vector3(-1, 1, 1);
        }
    }
    #endregion

}
