/*
 * Runs the main screen. Start builds one row per configured level, people are spawned and removed
 * through PersonPool, and the house handles taps. Each tap adds ManualSpeed to
 * Factory.ManualCount, spawns a person and counts toward a 10-second window whose total becomes
 * clickHouseTimes. HighFrame goes false on low-end devices, or when CheckHigh sees six seconds at
 * 20 fps or below, which halves Factory.MaxVisual. LateUpdate refreshes the drawing depth of every
 * Man in Man.mans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUI : MonoBehaviour
{
    public Button house;
    /// <summary>
    /// Awake overwrites x and width from Util.Width before the rect is passed to Man.Init.
    /// </summary>
    public Rect rect = new Rect(0, -101, 0, -395);
    public Vector3 outPos;
    public GameObject personPrefab;
    public Transform root;
    public GameObject levelPrefab;
    public static GameUI instance;
    public GameObject arraw;
    public int clickHouseTimes = 0; //每次闲置击中家的次数
    int checkClickHouse = 0;//计数击中家的次数

    public static bool HighFrame = true;
    /// <summary>
    /// Started by the first tap of a window. After 10 s it publishes the tap count, resets it so
    /// the next tap opens a new window, checks achievements and stops. Example: 37 taps within 10 s
    /// leave clickHouseTimes at 37.
    /// </summary>
    IEnumerator checkClickHouseTimes()
    {
        while (true)
        {
            yield return new WaitForSeconds(10f);
            clickHouseTimes = checkClickHouse;
            checkClickHouse = 0;
            Factory.CheckAchievement();
            StopCoroutine("checkClickHouseTimes");
        }
    }

    /// <summary>
    /// Sets instance before PersonPool.Init, which instantiates from instance.personPrefab.
    /// </summary>
    private void Awake()
    {
        if (FrameControl.IsLow)
        {
            HighFrame = false;
        }
        instance = this;
        house.eClick += delegate(GameObject target)
        {
            OnHouse();
        };

        rect.x = -Util.Width / 2;
        rect.width = Util.Width / 2;
        Debug.Log("显示范围：" + rect);
        PersonPool.Init(root);
    }
    /// <summary>
    /// Stacks level rows 198 units apart: level i sits (i − 1) × 198 below the prefab's position,
    /// e.g. level 3 at −396. Missing levels are logged and leave their slot empty. Levels 1 and 2
    /// hand their arrows to NewBie.
    /// </summary>
    void Start()
    {
        for (int i = 1; i <= 11; ++i)
        {
            if (!Factory.levels.ContainsKey(i))
            {
                Debug.LogWarning(string.Format("场景{0}没有配置信息", i));
                continue;
            }
            float height = (i - 1) * 198;
            GameObject go = Util.InstantiateLayer(levelPrefab, transform);
            go.name = "level" + i;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y - height, go.transform.localPosition.z);
            LevelInfo info = go.GetComponent<LevelInfo>();
            info.level = Factory.levels[i];
            info.Redraw();
            if (i == 1)
            {
                NewBie.arraw1 = info.arraw;
                NewBie.Redraw();
            }
            if (i == 2)
            {
                NewBie.arraw5 = info.arraw;
                info.arrawDesc.text = "这么快就100个儿孙了，不错不错！九日神功在此，快点击修练此功吧！";
                NewBie.Redraw();
            }
        }
        Redraw();
    }

    void OnEnable()
    {
        // A 10-second window cut off when this screen was hidden ended with it; the next tap opens
        // a new one.
        checkClickHouse = 0;
        if (!HighFrame)
        {
            return;
        }
        StartCoroutine(CheckHigh());
    }
    /// <summary>
    /// Samples FrameControl.frame once a second for up to 6 s. Any sample above 20 ends the round,
    /// followed by a 3 s pause. Six low samples in a row turn HighFrame off, redraw and end the
    /// loop.
    /// </summary>
    IEnumerator CheckHigh()
    {
        while (true)
        {
            bool isLow = true;
            for (int i = 0; i < 6; ++i)
            {
                yield return new WaitForSeconds(1.0f);
                if (FrameControl.frame > 20)
                {
                    isLow = false;
                    break;
                }
            }
            if (isLow)
            {
                HighFrame = false;
                instance.Redraw();
                yield break;
            }
            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Chooses the house sprite by ManualSpeed. The values 1, 20, 400, 10000 and 1000000 each have
    /// their own sprite; any other value is logged as an error and keeps the current sprite. Each
    /// level row is then redrawn, and the scroll view springs when level 2's arrow is showing.
    /// </summary>
    public void Redraw()
    {
        UISprite bkgSprite = house.GetComponent<UISprite>();
        long manualSpeed = Factory.ManualSpeed;
        if (manualSpeed == 1)
        {
            bkgSprite.spriteName = "10000";
        }
        else if (manualSpeed == 20)
        {
            bkgSprite.spriteName = "10010";
        }
        else if (manualSpeed == 400)
        {
            bkgSprite.spriteName = "10020";
        }
        else if (manualSpeed == 10000)
        {
            bkgSprite.spriteName = "10030";
        }
        else if (manualSpeed == 1000000)
        {
            bkgSprite.spriteName = "10040_2";
        }
        else
        {
            Debug.LogError(manualSpeed);
        }
        bkgSprite.MakePixelPerfect();
        //30%的放大系数
        bkgSprite.width = (int)(bkgSprite.width * 1.3f);
        bkgSprite.height = (int)(bkgSprite.height * 1.3f);

        foreach (Transform child in this.transform)
        {
            LevelInfo info = child.GetComponent<LevelInfo>();
            if (info != null)
            {
                info.Redraw();
                if (info.level.index == 2 && info.arraw.activeInHierarchy)
                {
                    SpringPanel.Begin(transform.parent.GetComponent<UIScrollView>().gameObject, new Vector3(0, 50, 0), 5);
                }
            }
        }
    }

    /// <summary>
    /// Takes a person from the pool and starts it at outPos. An automatic spawn beyond MaxVisual
    /// starts in 出来就死掉 status, while a tap always gets 正常出来. Pop has already counted this person,
    /// hence the − 1.
    /// </summary>
    public void New(bool isClick = false)
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        GameObject go = PersonPool.Pop(root);
        go.SetActive(true);
        if (!isClick)
        {
            go.GetComponent<Man>().Init(outPos, rect, PersonPool.Count - 1 >= Factory.MaxVisual ? Man.STATUS.出来就死掉 : Man.STATUS.正常出来 );
        }
        else
        {
            go.GetComponent<Man>().Init(outPos, rect, PersonPool.Count - 1 >= Factory.MaxVisual ?  Man.STATUS.正常出来 : Man.STATUS.正常出来);
        }
        go.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Looks only at the first active child: it is killed if in 正常出来 status, and otherwise nothing
    /// is removed on this call.
    /// </summary>
    public void Delete()
    {
        foreach (Transform child in root)
        {
            if (child.gameObject.activeInHierarchy)
            {
                Man man = child.GetComponent<Man>();
                if (man.status == Man.STATUS.正常出来)
                {
                    man.StartCoroutine(man.Kill());
                }
                return;
            }
        }
    }

    /// <summary>
    /// The first tap of a window starts checkClickHouseTimes, and the very first tap overall
    /// records Stat.dt.
    /// </summary>
    void OnHouse()
    {
        if (checkClickHouse == 0)
        {
            StartCoroutine("checkClickHouseTimes");
        }
        ++checkClickHouse;
        Factory.ManualCount += (ulong)Factory.ManualSpeed;
        ++Stat.clickTimes;
        if (Stat.clickTimes == 1)
        {
            Stat.dt = DateTime.Now;
        }
        New(true);
        HpCtr.Play(house.transform, Factory.ManualSpeed); //玩家抢夺子孙的效果
        // After 15 taps on the first tutorial step, the store flag is updated and the tutorial
        // moves to the add step.
        if (Stat.clickTimes >= 15 && NewBie.step == NewBieStep.CLICK_HOUSE)
        {
            Operate.UpdateStoreFlag();
            NewBie.step = NewBieStep.CLICK_ADD;
        }
        Factory.CheckAchievement();
    }

    void LateUpdate()
    {
        foreach (Man man in Man.mans)
        {
            man.UpdateDepth();
        }
    }
}
