/*
 * Runs the mountain selection screen. _Init fills each MountainInfo component from its CSV row,
 * registers it in Factory.mountains, builds one level button per mountain and picks the current
 * mountain. Redraw then updates buttons, lock, HP bar, monument and background for info. The
 * button row pages in 400-unit steps of five 80-unit buttons, either by dragging (snapped in
 * onDragFinished) or through getNext and getPre. getReward pays out a passed mountain's rewards
 * and plays rewardeffect, and its onRewardGetting flag blocks level clicks meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mountain : MonoBehaviour
{
    public MountainInfo info;
    public UISprite lockSp;
    public UILabel lockedDesc;
    public UIScrollView scrollView;

    public Button next;
    public Button pre;
    public UIGrid grid;
    public GameObject smallPrefab;

    public UILabel currHp;
    public UISprite hplength; 

    public UILabel mountainName;

    public UISprite moutainB;
    public UISprite moutainF;
    public GameObject skillarraw;

    public Button baiji;
    public UISprite bg;
    public UISprite mountainArea;
    public UISprite momument;
    public UILabel passData;
    public UISprite rewardson;
    public UISprite rewardcoin;
    public UISprite rewardspeed;

    public float[] distance;
    public static bool isOpen { get; set; }
    /// <summary>
    /// A value of +1 pages toward earlier levels (the content moves right) and -1 toward later
    /// ones; move multiplies it by 400.
    /// </summary>
    public int direction = 1;
    /// <summary>
    /// True while no paging move runs. getNext and getPre clear it and move sets it again after 1.5
    /// s, so clicks during a move are ignored.
    /// </summary>
    private bool isMoving = true;
    public List<GameObject> obj = new List<GameObject>();
    public static Mountain instance;

    public bool isMoveMountain = true;

    /// <summary>
    /// Row position from the previous drag, shifted by +155 so page boundaries fall on multiples of
    /// 400; it tells which way the last drag went.
    /// </summary>
    float lastScrollViewPosX;

    //特效类
    public Button openLevel;
    /// <summary>
    /// Set while rewardeffect runs. getReward and the level buttons refuse to act while it is set,
    /// and Redraw clears it.
    /// </summary>
    public static bool onRewardGetting = false;
    /// <summary>
    /// A value of 1 makes Awake show the openLevel button. OnDisable saves it to PlayerPrefs, and
    /// clicking that button clears it.
    /// </summary>
    public static int openLevelState;
    public UISprite zhisouArraw;
    public bool arrawShowed;
    public bool afterAwake;
    /// <summary>
    /// Below level 10 only level 6 counts; from 10 on, every level ending in 1 counts. For example,
    /// 11 and 21 are true, while 10 and 16 are false.
    /// </summary>
    public bool isZhisou { get { return info.level < 10 ? info.level == 6 : info.level % 10 == 1; } }
    public GameObject SystemError;
    
    void Awake()
    {
        instance = this;

        arrawShowed = PlayerPrefs.GetInt("mountain_arrawShowed", 0) == 0 ? false : true;
        openLevelState = PlayerPrefs.GetInt("mountain_openLevelState", 0);
        if (openLevelState == 1)
        {
            openLevel.gameObject.SetActive(true);
        }
        // _Init must run first because it fills obj and sets info, and the next line uses both.
        _Init();
        obj[info.level - 1].transform.Find("select").gameObject.GetComponent<UISprite>().gameObject.SetActive(true);
        lastScrollViewPosX = scrollView.transform.localPosition.x + 155;
        // Snaps the row to a page after a drag. Example: x -355 gives posX -200. Moving left from
        // 0, (-200 - 399) / 400 truncates to -1, so the row springs to -555, page two. Moving
        // right, -200 / 400 truncates to 0 and the row returns to -155.
        scrollView.onDragFinished = delegate()
        {
            float posX = scrollView.transform.localPosition.x + 155;
            float newPosX = 0;
            int totalCount = 0;
            // A position already on a page boundary is not moved, but lastScrollViewPosX is still
            // updated below.
            if (posX%400 != 0) {
                if (posX < lastScrollViewPosX) {
                    newPosX = ((int)posX - 399) / 400 * 400 - 155;
                } else {
                    newPosX = (int)posX / 400 * 400 - 155;
                }
                foreach(GameObject o in obj) {
                    if (o.activeInHierarchy) {
                        totalCount++;
                    }
                }
                // Clamps to the last page at five active buttons per page; with 10 active buttons
                // the lowest position is -155 - 400 = -555.
                if (newPosX <= -155 - (totalCount / 5 - 1) * 400) {
                    newPosX = -155 - (totalCount / 5 - 1) * 400;
                }
                Vector3 pos = new Vector3(newPosX, 0, 0);
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                SpringPanel.Begin(scrollView.gameObject, pos, 5);
            }
            lastScrollViewPosX = posX;
        };
    }

    void Start()
    {
        next.eClick += delegate(GameObject target)
        {
            getNext();
        };
        pre.eClick += delegate(GameObject target)
        {
            getPre();
        };
        baiji.eClick += delegate(GameObject target)
        {
            getReward();
        };
        // Slides the button up 100 while fading it, sets Factory.levels[11].amount and shows a
        // message with empty lock and submit text. That message has no submit action and closes
        // through its close or background button. OnDisable saves the cleared openLevelState.
        openLevel.eClick += delegate(GameObject target)
		{
			openLevel.GetComponent<TweenPosition>().from = openLevel.transform.localPosition;
			openLevel.GetComponent<TweenPosition>().to = openLevel.transform.localPosition + new Vector3(0,100,0);
			openLevel.GetComponent<TweenPosition>().enabled = true;
			openLevel.GetComponent<TweenAlpha>().PlayReverse();
			openLevel.transform.FindChild("newbie").gameObject.SetActive(false);
			Factory.levels[11].amount = 1;
			MessageBox.Show("21005","恭喜","成功开启超维宇宙，快去建造新建筑吧！！",string.Empty,string.Empty);
            openLevelState = 0;
        };

        MountainCtr.instance.Redraw();
    }

    void _Init()
    {
        info = null;
        MountainInfo[] infos = base.gameObject.GetComponents<MountainInfo>();
        // Reparses CSV file 7 on each call; rows are addressed by level - 1, so row 0 is level 1.
        CSVLoad.instance.mountain2 = CSVLoad.ParseCsv(CSVLoad.instance.files[7].text);
        foreach (MountainInfo m in infos)
        {
            m.name = CSVLoad.instance.mountain2[m.level - 1]["name"];
            // level is overwritten from the CSV before the following fields are read with the new
            // level - 1. Each row's level column must therefore equal its row position + 1 for the
            // rest of the row to match.
            m.level = int.Parse(CSVLoad.instance.mountain2[m.level - 1]["level"]);
            m.coinReward = int.Parse(CSVLoad.instance.mountain2[m.level - 1]["coinReward"]);
            m.speedReward = int.Parse(CSVLoad.instance.mountain2[m.level - 1]["speedReward"]);
            m.show = CSVLoad.instance.mountain2[m.level - 1]["show"];
            // sound keeps its component value when the column is null.
            if (CSVLoad.instance.mountain2[m.level - 1]["sound"] != null)
            {
                m.sound = CSVLoad.instance.mountain2[m.level - 1]["sound"];
            }
            m.maxHP = float.Parse(CSVLoad.instance.mountain2[m.level - 1]["max_hp"]);
            // Only the text "0" means not a killer; any other value, including empty, means
            // killer.
            m.isKiller = CSVLoad.instance.mountain2[m.level - 1]["iskiller"] == "0" ? false : true;
            m.clickSound = CSVLoad.instance.mountain2[m.level - 1]["attacksound"];
        }

        foreach (MountainInfo m in infos)
        {
            m.Restore();
            // A repeated level is logged and skipped, so that component gets no button and is
            // never registered.
            if (Factory.mountains.ContainsKey(m.level))
            {
                Debug.LogError(string.Format("{0}和{1}的index重复了", m.name, Factory.mountains[m.level].name));
            }
            else
            {
                Factory.mountains.Add(m.level, m);
                GameObject small = Util.InstantiateLayer(smallPrefab, grid.transform);
                small.GetComponentInChildren<UILabel>().text = m.level.ToString();
                // Every fifth level gets the z4 sprite and the others z3; at 80 units apart, five
                // buttons fill one 400-unit page.
                small.GetComponent<UISprite>().spriteName = m.level % 5 == 0 ? "z4" : "z3";
                small.transform.localPosition = new Vector3((m.level - 1) * 80, 0, 0);
                small.GetComponent<Button>().eClick += delegate(GameObject target)
                {
                    // Ignores clicks while a reward plays, while MountainCtr is in use, while the
                    // zhisou arrow is up, or while mEaster shows its reward.
                    if (onRewardGetting || MountainCtr.instance.isUsing)
                    {
                        return;
                    }
                    if (zhisouArraw.gameObject.activeSelf || mEaster.isOnRewardShow)
                        return;
                    SoundPlay.Stop();
                    foreach (GameObject g in obj)
                    {
                        g.transform.Find("select").gameObject.GetComponent<UISprite>().gameObject.SetActive(false);
                    }
                    small.transform.Find("select").gameObject.GetComponent<UISprite>().gameObject.SetActive(true);
                    // Reads the index back from the label set above.
                    int index = int.Parse(small.GetComponentInChildren<UILabel>().text.ToString());
                    info = Factory.mountains[index];
                    small.transform.Find("newflag").gameObject.SetActive(false);
                    Redraw();
                    MountainCtr.instance.Redraw();
                };
                // obj is indexed elsewhere as obj[level - 1], which holds only if the components
                // arrive in level order with no gaps or duplicates. Buttons start hidden until
                // Redraw reveals them.
                obj.Add(small);
                small.SetActive(false);
            }
        }
        // Picks the starting mountain. Level 1 is the default. Otherwise it takes the first level
        // from 2 to 69 that is unpassed, with its predecessor passed and its successor unpassed;
        // if levels 1–3 are passed, that is level 4. Level 70 is taken when its predecessor is
        // passed and no earlier match ended the loop.
        foreach (MountainInfo m in Factory.mountains.Values)
        {
            if (m.level == 1)
            {
                info = Factory.mountains[1];
            }
            if (m.level > 1 && m.level < 70)
            {
                if (m.GetNext() == null)
                {
                    Debug.Log("ddd");
                }
                if (!m.GetNext().passed && m.GetPre().passed && !m.passed)
                {
                    info = m;
                    break;
                }
            }
            if (m.level == 70 && m.GetPre().passed)
            {
				info = Factory.mountains[70];
            }
        }

        // Visits levels 6, 11, 16 … 46, the isZhisou levels up to 46. Each passed one is marked
        // knocked out with attack HP at its maximum, so Redraw shows 0 HP. All nine must be
        // registered, or the lookup throws.
        for (int i = 6; i <= 50; i += 5 ) 
        {
            if (Factory.mountains[i].passed)
            {
                Factory.mountains[i].isKiller_KO = true;
                Factory.mountains[i].currAttackHP = (long)Factory.mountains[i].maxHP;
            }
        }

        Redraw();
    }

    void Update()
    {
    }

    /// <summary>
    /// In play mode, leaving the screen restores background sound, stops mountain movement and
    /// resets MountainCtr's speed-up count. The arrow is hidden and openLevelState saved either
    /// way.
    /// </summary>
    void OnDisable()
    {
        if(Application.isPlaying){
            SoundPlay.Background();
            isMoveMountain = false;
            MountainCtr.speedUpCount = -1;
        }
        zhisouArraw.gameObject.SetActive(false);
        PlayerPrefs.SetInt("mountain_openLevelState", openLevelState);
    }

    public void Redraw()
    {
		if(instance == null)
			return;
        // Clears the reward flag, so level buttons accept clicks again after any redraw.
        onRewardGetting = false;
        isMoveMountain = true;
        mountainName.text = info.name;
        changeMountain();
		if (NewBie.step == NewBieStep.CLICK_USESKILL) {
			NewBie.arrawSkillU = skillarraw;
			NewBie.Redraw();
		}
        // The first five buttons are always visible. Each passed fifth level below 70 reveals the
        // next five: level 5 passed shows obj[5..9] (levels 6–10), and level 65 passed shows
        // levels 66–70.
        foreach (MountainInfo m in Factory.mountains.Values)
        {
            if (m.level <= 5)
            {
                obj[m.level - 1].SetActive(true);
            }
            if (m.level % 5 == 0 && m.level != 70 && m.passed)
            {
                for (int i = 0; i < 5; i++)
                {
                    obj[i + m.level].SetActive(true);
                }
            }
            // Passed buttons take the passed sprite (z19 on fifth levels, z20 otherwise) and show
            // a reward flag until the reward is taken.
            if (m.passed)
            {
                obj[m.level - 1].GetComponent<UISprite>().spriteName = m.level % 5 == 0 ? "z19" : "z20";
                obj[m.level - 1].transform.Find("rewardflag").gameObject.SetActive(!m.isGetReward);
            }
        }

        // A fifth level plays the move sound as soon as it is unlocked, passed or not.
        if (info.level % 5 == 0 && info.GetPre().passed && !info.passed)
            SoundPlay.MoveMoutain();
        if (info.passed)
            if (info.level % 5 == 0)
            {
                SoundPlay.MoveMoutain();
            }

        if (isZhisou && !info.passed) {
            mEaster.type = mEaster.AlertType.NONE;
			SoundPlay.mEaterMusic();
		}
		// For a passed mountain the monument shows, with baiji shown only until the reward is
		// taken; on isZhisou levels mEaster's start button is hidden instead. The next check hides
		// both for unpassed or isZhisou mountains.
		if (info.passed) {
			if(isZhisou)
				mEaster.instance.startBtn.gameObject.SetActive(false);
			if(!isZhisou){
				momument.gameObject.SetActive (true);
	            baiji.gameObject.SetActive(info.passed && !info.isGetReward);
	            momument.spriteName = info.level % 5 == 0 ? "z6" : "z5";
	            passData.text = string.Format("总耗时：\n{0}秒\n消耗儿孙：\n{1}", info.timeCost, Util.changeNumber(info.currCost));
			}
		}
        if (!info.passed || isZhisou)
        {
            baiji.gameObject.SetActive(false);
            momument.gameObject.SetActive(false);
        }

        momumentTransform();

        foreach (GameObject go in obj)
        {
            go.transform.Find("select").gameObject.GetComponent<UISprite>().gameObject.SetActive(false);
        }

        obj[info.level - 1].transform.Find("select").gameObject.GetComponent<UISprite>().gameObject.SetActive(true);
        // HP left is maxHP minus attack HP, floored at 0. For example, maxHP 1000 and attack 250
        // give 750 and a fill of 0.75; dividing by the float maxHP keeps the fraction.
        info.currHP = (long)info.maxHP - info.currAttackHP;
        if (info.currHP < 0) info.currHP = 0;
        currHp.text = string.Format("HP:{0}", info.currHP);
        hplength.fillAmount = info.currHP / info.maxHP;

        // The three lock checks run in order and later ones win. A level with an unpassed
        // predecessor stays locked with need_move text even when isOpen is set, and level 1 stays
        // locked with need_speed text until isOpen is set.
        if (isOpen || (info.level > 1 ? info.GetPre().passed : false)) //解锁了新山//已通过
        {
            instance.lockSp.gameObject.SetActive(false);
            instance.lockedDesc.gameObject.SetActive(false);
        }
        if (info.level > 1 && !info.GetPre().passed)
        {
            instance.lockSp.gameObject.SetActive(true);
            instance.lockedDesc.gameObject.SetActive(true);
            instance.lockedDesc.text = TxtReader.LocalString("mountain_need_move");
        }
        if (info.level == 1 && !isOpen)
        {
            instance.lockSp.gameObject.SetActive(true);
            instance.lockedDesc.gameObject.SetActive(true);
            instance.lockedDesc.text = TxtReader.LocalString("mountain_need_speed");
        }

        // Destroys every child of mountainBtn except the one named effect before MountainCtr
        // redraws; isFinal also hides baiji and the monument.
        if (MountainCtr.instance != null)
        {
            foreach (Transform t in MountainCtr.instance.mountainBtn.transform)
            {
                if (!t.name.Equals("effect"))
                {
                    Destroy(t.gameObject);
                }
            }
			if(MountainCtr.instance.isFinal){
				baiji.gameObject.SetActive(false);
	            momument.gameObject.SetActive(false);
			}
            MountainCtr.instance.effect.gameObject.SetActive(false);
            MountainCtr.instance.Redraw();
        }

        // isZhisou mountains sit 46 higher and move baiji and the monument up by 50. The tween
        // then runs from this position to x 10 at the same height.
        if (isZhisou)
        {
            mountainArea.transform.localPosition = new Vector3(40, 0, 0);
            mountainArea.GetComponent<TweenPosition>().to = new Vector3(10, 0, 0);
            baiji.transform.localPosition = new Vector3(45, -40, 0);
            momument.transform.localPosition = new Vector3(50, 160, 0);
        }
        else
        {
            mountainArea.transform.localPosition = new Vector3(40, -46, 0);
            mountainArea.GetComponent<TweenPosition>().to = new Vector3(10, -46, 0);
            baiji.transform.localPosition = new Vector3(45, -90, 0);
            momument.transform.localPosition = new Vector3(50, 110, 0);
        }
        mountainArea.GetComponent<TweenPosition>().from = mountainArea.transform.localPosition;
		
		// The first isZhisou redraw sets mEaster.visiual and hides the MountainCtr/mountain child;
		// later redraws skip this.
		if (!mEaster.visiual && isZhisou) {
			mEaster.visiual = true;
			transform.FindChild("MountainCtr").FindChild("mountain").gameObject.SetActive(false);
		}

        // The zhisou arrow is shown only once, because the flag is written to PlayerPrefs right
        // away and read back in Awake. It also waits for afterAwake, and it hides itself when its
        // alpha tween finishes.
        if (isZhisou && !info.passed && !arrawShowed && afterAwake)
        {
            arrawShowed = true;
            PlayerPrefs.SetInt("mountain_arrawShowed", arrawShowed ? 1 : 0);
            zhisouArraw.GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(zhiSouArrawHide));
            zhisouArraw.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows baiji and the monument directly, with the same sprite and pass text Redraw uses. On
    /// level 1 it also shows baiji's prompt, which getReward hides.
    /// </summary>
    public void showMomument()
    {
        baiji.gameObject.SetActive(true);
        momument.gameObject.SetActive(true);
        if (info.level == 1)
        {
            baiji.gameObject.transform.Find("prompt").gameObject.SetActive(true);
        }
        momument.spriteName = info.level % 5 == 0 ? "z6" : "z5";
        passData.text = string.Format("总耗时：\n{0}秒\n消耗儿孙：\n{1}", instance.info.timeCost, Util.changeNumber(instance.info.currCost));
        momumentTransform();
    }

    /// <summary>
    /// Angles and places passData to fit the monument sprite: z6 on fifth levels, z5 otherwise.
    /// </summary>
    public void momumentTransform()
    {
        if (info.level % 5 == 0)
        {
            passData.transform.localRotation = Quaternion.Euler(new Vector3(2, 40, -10));
            passData.transform.localPosition = new Vector3(5, -35, 0);
        }
        else
        {
            passData.transform.localRotation = Quaternion.Euler(new Vector3(5, 50, -15));
            passData.transform.localPosition = new Vector3(22, -60, 0);
        }
    }

    /// <summary>
    /// direction is set before the isMoving check, so it changes even when the click is ignored.
    /// Paging stops at the last page (the same limit as onDragFinished) or when level 70 is
    /// selected.
    /// </summary>
    void getNext()
    {
        if (!isOpen)
            return;
        direction = -1;

        if (!isMoving)
            return;
        if (info.level == 70)
            return;
        int totalCount = 0;
        foreach (GameObject o in obj)
        {
            if (o.activeInHierarchy)
            {
                totalCount++;
            }
        }
        if (scrollView.transform.localPosition.x <= -155 - (totalCount / 5 - 1) * 400)
        {
            return;
        }

        isMoving = false;
        // Started by name to match the StopCoroutine("move") inside move.
        StartCoroutine("move");
    }

    void getPre()
    {
        if(!isOpen)
            return;
        direction = 1;
        if (!isMoving)
            return;
        // -155 is the first page, so paging back stops there.
        if (scrollView.transform.localPosition.x >= -155)
        {
            return;
        }

        isMoving = false;
        StartCoroutine("move");
    }

    /// <summary>
    /// Springs the row one 400-unit page in direction from where it is now, and reopens paging
    /// after 1.5 s.
    /// </summary>
    IEnumerator move()
    {
        SpringPanel.Begin(scrollView.gameObject, new Vector3(direction * 400, 0, 0) + scrollView.transform.localPosition, 5);
        yield return new WaitForSeconds(1.5f);
        isMoving = true;
        StopCoroutine("move");
    }

    void zhiSouArrawHide()
    {
        zhisouArraw.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks background and back-mountain sprites by bands of five levels; level 27 gives b2 and
    /// d2, and levels 46 and up use b3 and d6. Killer mountains swap the back mountain for d7 below
    /// level 20, d8 below 40 and d9 otherwise, so a killer level 27 gets d8.
    /// </summary>
    void changeMountain()
    {
        if (info == null)
            return;
        moutainB.spriteName = info.show;
        string backGround = string.Empty;
        string backMountain = string.Empty;
        //地图区分背景
        if (info.level < 6)
        {
            backGround = "b1";
            backMountain = "d1";
        }
        else if (info.level >= 6 && info.level < 11)
        {
            backGround = "b1";
            backMountain = "d2";
        }
        else if (info.level >= 11 && info.level < 16)
        {
            backGround = "b1";
            backMountain = "d3";
        }
        else if (info.level >= 16 && info.level < 21)
        {
            backGround = "b1";
            backMountain = "d4";
        }
        else if (info.level >= 21 && info.level < 26)
        {
            backGround = "b1";
            backMountain = "d5";
        }
        else if (info.level >= 26 && info.level < 31)
        {
            backGround = "b2";
            backMountain = "d2";
        }
        else if (info.level >= 31 && info.level < 36)
        {
            backGround = "b2";
            backMountain = "d5";
        }
        else if (info.level >= 36 && info.level < 41)
        {
            backGround = "b2";
            backMountain = "d4";
        }
        else if (info.level >= 41 && info.level < 46)
        {
            backGround = "b2";
            backMountain = "d6";
        }
        else
        {
            backGround = "b3";
            backMountain = "d6";
        }
        if (info.isKiller)
        {
            backMountain = info.level < 20 ? "d7" : info.level < 40 ? "d8" : "d9";
        }

        bg.spriteName = backGround;
        mountainArea.spriteName = backMountain;
    }

    /// <summary>
    /// Pays out only for a passed mountain and not during an animation. isGetReward is not read
    /// here; Redraw and rewardeffect hide baiji instead.
    /// </summary>
    public void getReward()
    {
        if (!info.passed)
            return;

        if (onRewardGetting)
            return;

        baiji.gameObject.transform.Find("prompt").gameObject.SetActive(false);
        if (info.level == 16)
        {
            SoundPlay.SystemError();
            SystemError.SetActive(true);
        }
        // Adds 20% of currCost, truncated. For example, currCost 1234 adds 246, the same figure
        // rewardeffect shows.
        Factory.HistoryCount += (ulong)(info.currCost * 0.2);
        Factory.Coin += (ulong)info.coinReward;

        // From level 60 the speed reward is a percentage: 5 adds 0.05 to baijiSpeedAdd2, matching
        // the "+5%" label. Below 60 it is added whole to baijiSpeedAdd.
        if (info.level >= 60)
            Factory.baijiSpeedAdd2 += info.speedReward / 100f;
        else
            Factory.baijiSpeedAdd += info.speedReward;

        StartCoroutine("rewardeffect");
        info.isGetReward = true;
        obj[info.level - 1].transform.Find("rewardflag").gameObject.SetActive(false);
    }

    IEnumerator rewardeffect()
    {
        // The three pop-ups start 0.5 s apart and are hidden together 1.5 s after the first, when
        // its position tween ends; the level buttons wait for the same moment (onRewardGetting).
        onRewardGetting = true;
        Vector3 pos = new Vector3(0, -50, 0);
        
        baiji.gameObject.SetActive(false);

        rewardson.gameObject.SetActive(true);
        rewardson.alpha = 1;
        rewardson.gameObject.transform.localPosition = pos;
        rewardson.gameObject.GetComponentInChildren<UILabel>().text = string.Format("+{0}",(long)(info.currCost * 0.2));
        TweenAlpha.Begin(rewardson.gameObject, 1f, 0);
        TweenPosition.Begin(rewardson.gameObject, 1.5f, new Vector3(0, 100, 0) + rewardson.gameObject.transform.localPosition);
        yield return new WaitForSeconds(0.5f);
		
        rewardcoin.gameObject.SetActive(true);
        rewardcoin.alpha = 1;
        rewardcoin.gameObject.transform.localPosition = pos;
        rewardcoin.gameObject.GetComponentInChildren<UILabel>().text = string.Format("+{0}", info.coinReward);
        TweenAlpha.Begin(rewardcoin.gameObject, 1f, 0);
        TweenPosition.Begin(rewardcoin.gameObject, 1.5f, new Vector3(0, 100, 0) + rewardcoin.gameObject.transform.localPosition);
        yield return new WaitForSeconds(0.5f);
		
        rewardspeed.gameObject.SetActive(true);
        rewardspeed.alpha = 1;
        rewardspeed.gameObject.transform.localPosition = pos;
        if (info.level >= 60)
            rewardspeed.gameObject.GetComponentInChildren<UILabel>().text = string.Format("+{0}%",info.speedReward);
        else
            rewardspeed.gameObject.GetComponentInChildren<UILabel>().text = string.Format("+{0}", info.speedReward);
        TweenAlpha.Begin(rewardspeed.gameObject, 1f, 0);
        TweenPosition.Begin(rewardspeed.gameObject, 1.5f, new Vector3(0, 100, 0) + rewardspeed.gameObject.transform.localPosition);
        yield return new WaitForSeconds(0.5f);
        rewardson.gameObject.SetActive(false);
        rewardcoin.gameObject.SetActive(false);
        rewardspeed.gameObject.SetActive(false);
        onRewardGetting = false;
    }
}
