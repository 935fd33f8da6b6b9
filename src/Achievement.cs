/*
 * Builds and runs the achievement panel. AchievementTypeCtr lays out one AchievementCtr cell for
 * each AchievementInfo of its type. Each cell shows its entry's status, reward and share button,
 * and grants the reward when clicked. A cell redraws when Factory.achievementListener reports its
 * id, and the reward and share flags are kept in PlayerPrefs under keys built from the id.
 * ActivityCodeBox is a separate single-instance dialog that posts an activation code and the
 * device identifier to a server, then applies the reward type in the JSON reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// One achievement cell. SetAchievement must run before Start: Redraw returns early when info is
/// null, but Update reads info.id with no null check.
/// </summary>
public class AchievementCtr : MonoBehaviour
{
    AchievementInfo info;
    public UILabel bonus;
    public UILabel coinNum;
    public UILabel name;
    public UILabel desc;
    Button btn;

    void Awake()
    {
        btn = gameObject.GetComponent<Button>();
        if (btn != null)
            btn.eClick += delegate(GameObject target) { OnClick(); };
        // The lambda reads info when the click happens, not when it is registered, so it picks up
        // whatever SetAchievement assigned later.
        transform.FindChild("share").GetComponent<Button>().eClick += delegate (GameObject target) { WeiXin.Show (null, info.id);};
        // The listener is a static event, so OnDestroy must remove this handler; otherwise the
        // event would keep calling a destroyed cell.
        Factory.achievementListener += OnAchievementReach;
    }

    void OnDestroy()
    {
        Factory.achievementListener -= OnAchievementReach;
    }

    void Start()
    {
        Redraw();
    }

    void Update()
    { 
        // Polled every frame, so a share recorded under this PlayerPrefs key hides the button
        // without a redraw. This path only ever hides the button, never shows it again.
        info.isShared = (PlayerPrefs.GetInt ("achivmentID" + info.id + "isShare", 0) != 0);
        if (info.isShared) 
            transform.FindChild("share").gameObject.SetActive(false);
    }

    void OnClick()
    {
        if (info == null)
            return;
        // The bonus marker is hidden before the status check, so even a click that grants nothing
        // clears it.
        bonus.gameObject.SetActive(false);
        int isCom = Factory.GetAchievementStatus(info.id);

        // The share button appears only at status exactly 0, when the entry is not yet shared and
        // has a non-empty share text. The IsEnableShare check that follows can still hide it.
        if (isCom == 0 && info.isShared == false && info.shareDesc != string.Empty)
            transform.FindChild("share").gameObject.SetActive(true);
        else
            transform.FindChild("share").gameObject.SetActive(false);

        if (!WeiXin.IsEnableShare())
            transform.FindChild("share").gameObject.SetActive(false);

        // Only a status of 1 or more grants a reward. Lower values return here, after the share
        // button has been updated.
        if (isCom < 1)
        {
            return;
        }
        // Writes 0 for this id and lowers the pending count before the reward is applied;
        // Operate.UpdateAchiFlag runs after both changes.
        Factory.achievement[info.id] = 0;
        Factory.achieveCount--;
        Operate.UpdateAchiFlag();
        // Percentage rewards convert gold to a fraction. For example, gold 5 adds 0.05 to the
        // speed, crit or attack bonus, and only the speed path calls UpdateSpeed.
        if (info.type == AchievementType.Item || info.type == AchievementType.MoveMoutain)
        {
            Factory.chengjiuSpeedAdd += info.gold / 100.0f;
            Factory.UpdateSpeed();
        }
        else if (info.type == AchievementType.Lucky)
        {
            MountainCtr.achivementAddBaoji += info.gold / 100.0f;
        }
        else if (info.type == AchievementType.Excavate)
        {
            MountainCtr.achivementAddAtk += info.gold / 100.0f;
        }
        else
            Factory.Coin += (ulong)info.RealGold;
        StartCoroutine("coinMoveShow");

        // These listed ids open the share view on every claim, whatever their type.
        if (info.id == 101 || info.id == 201 || info.id == 501 || info.id == 601 ||
            info.id == 703 || info.id == 102 || info.id == 301 || info.id == 202 ||
            info.id == 401 || info.id == 714)
            WeiXin.Show(null, info.id);

        // For these types the share view also opens when the id ends in 08. For example, a Kill
        // entry with id 308 gives 308 % 100 == 8.
        if (info.type == AchievementType.None || info.type == AchievementType.Son || 
            info.type == AchievementType.HitCount || info.type == AchievementType.Building || 
            info.type == AchievementType.Kill || info.type == AchievementType.Excavate)
        {
            if (info.id % 100 == 8)
                WeiXin.Show(null, info.id);
        }
        else if (info.type == AchievementType.Item)
        {
            if (info.id % 100 == 10)
                WeiXin.Show(null, info.id);
        }
        else if (info.type == AchievementType.MoveMoutain)
        {
            //do nothing
        }
        else if (info.id % 100 == 6)
            WeiXin.Show(null, info.id);
    }

    /// <summary>
    /// Rebuilds the whole cell from the status and the two PlayerPrefs flags. AchievementTypeCtr
    /// calls it right after SetAchievement, and so do Start and the achievement listener.
    /// </summary>
    public void Redraw()
    {
        if (info == null)
            return;

        // A negative status greys the button. Zero and above keep it white.
        int isCom = Factory.GetAchievementStatus(info.id);
        //change color
        if (isCom >= 0)
            btn.GetComponent<UISprite>().color = Color.white;
        else
            btn.GetComponent<UISprite>().color = Color.gray;

        //change icon
        if (info.type == AchievementType.Lucky)
        {
            transform.Find("coin_icon").GetComponent<UISprite>().spriteName = "21040";
        }
        if (info.type == AchievementType.Excavate)
            transform.Find("coin_icon").GetComponent<UISprite>().spriteName = "21045_5";
        if (info.type == AchievementType.MoveMoutain || info.type == AchievementType.Item) 
        {
            // The icon drops one depth only when it first becomes 10045, not on every redraw.
            if (transform.Find("coin_icon").GetComponent<UISprite>().spriteName != "10045")
                transform.Find("coin_icon").GetComponent<UISprite>().depth--;
            transform.Find("coin_icon").GetComponent<UISprite>().spriteName = "10045";
        }
        // Both flags are reloaded from PlayerPrefs, so any value held in memory is overwritten on
        // each redraw.
        info.isGetReward = (PlayerPrefs.GetInt("achivRewardIsGeted" + info.id, 0) != 0);
        info.isShared = (PlayerPrefs.GetInt("achivmentID" + info.id + "isShare", 0) != 0);
        if (isCom == 0 && info.isShared == false && info.shareDesc != string.Empty)
            transform.FindChild("share").gameObject.SetActive(true);
        else
            transform.FindChild("share").gameObject.SetActive(false);
        // The bonus marker shows only when a reward is waiting, that is, when the status is above
        // zero.
        bonus.gameObject.SetActive(isCom > 0);
        // Percentage types show the raw gold, so gold 5 shows "x5%". Coin types show RealGold, so
        // gold 20 shows "x28" when sharing is disabled.
        if (info.type == AchievementType.MoveMoutain || info.type == AchievementType.Item || info.type == AchievementType.Lucky || info.type == AchievementType.Excavate)
            coinNum.text = string.Format("x{0}%", info.gold);
        else
        	coinNum.text = string.Format("x{0}", info.RealGold);
        name.text = info.name;
        desc.text = info.desc;
        // The reward stays visible until it is collected, or while the bonus marker is active in
        // the hierarchy. A collected entry with status 0 hides both the icon and the number.
        bool coinIsActive = !info.isGetReward || bonus.gameObject.activeInHierarchy;
        coinNum.gameObject.SetActive(coinIsActive);
        transform.Find("coin_icon").gameObject.SetActive(coinIsActive);

        //rewarddesc
        if (coinNum.gameObject.activeInHierarchy == false)
            transform.Find ("rewarddesc").gameObject.SetActive (false);

        // Applied last so that a disabled share feature overrides every earlier rule that showed
        // the button.
        if (!WeiXin.IsEnableShare())
            transform.FindChild("share").gameObject.SetActive(false);
    }

    /// <summary>
    /// The parameter shadows the field; this.info is the cell's own entry, compared here by id.
    /// </summary>
    void OnAchievementReach(AchievementInfo info)
    {
        if (info.id == this.info.id)
            Redraw();
    }

    public void SetAchievement(AchievementInfo info)
    {
        this.info = info;
    }

    /// <summary>
    /// Moves the number and icon up 50 units and fades them over 0.5 s, then deactivates both.
    /// </summary>
    IEnumerator coinMoveShow()
    {
        TweenPosition.Begin(coinNum.gameObject, 0.5f, coinNum.transform.localPosition + new Vector3(0f, 50f, 0f));
        TweenPosition.Begin(transform.Find("coin_icon").gameObject, 0.5f, transform.Find("coin_icon").localPosition + new Vector3(0f, 50f, 0f));
        TweenAlpha.Begin(coinNum.gameObject, 0.5f, 0f);
        TweenAlpha.Begin(transform.Find("coin_icon").gameObject, 0.5f, 0f);
        // The collected flag is saved before the wait, so it persists even if the cell is
        // destroyed mid-animation.
        PlayerPrefs.SetInt("achivRewardIsGeted" + info.id, 1);
        yield return new WaitForSeconds(0.5f);
        transform.Find("coin_icon").gameObject.SetActive(false);
        coinNum.gameObject.SetActive(false);
    }
}

/// <summary>
/// Data record for one achievement. The gold field is read as a percentage or as a coin count
/// depending on type.
/// </summary>
public class AchievementInfo : MonoBehaviour
{
    public AchievementType type;
    public int id;
    public string name;
    public string desc;
    public double value;
    public int gold;
    public string shareDesc;
    public bool isShared;
    public bool isGetReward;
    /// <summary>
    /// When sharing is unavailable, coin rewards get 8 extra. For example, gold 20 becomes 28.
    /// </summary>
    public int RealGold
    { 
        get { 
            return WeiXin.IsEnableShare() ? gold : gold + 8; 
        } 
    }
}
/// <summary>
/// One collapsible section that lists every achievement of a single type and shows a badge counting
/// the rewards waiting in it.
/// </summary>
public class AchievementTypeCtr : MonoBehaviour
{
    public AchievementType type;
    public GameObject achiRoot;
    List<AchievementInfo> contains;
    public UISprite achiCount;
    void Start()
    {
        SetAchievement();
        achiCount.gameObject.SetActive(false);
    }
    void Update()
    {
        // Recounts every frame. The badge is shown only while Factory reports at least one pending
        // bonus.
        if (Factory.GetAchievementBounsCount() > 0)
            showAchiCount();
        else
            achiCount.gameObject.SetActive(false);
        // While this section's Detail is tweening, every sibling whose Detail is at full height is
        // reversed, so only one section stays open. Every sibling needs a Detail child with a
        // TweenScale.
        if (transform.FindChild("Detail").gameObject.GetComponent<TweenScale>().enabled)
        {
            foreach (Transform tf in this.transform.parent)
            {
                if (tf.FindChild("Detail").localScale.y == 1 && !tf.Equals(this.transform))
                {
                    tf.FindChild("Detail").gameObject.GetComponent<TweenScale>().PlayReverse();
                }
            }
        }
    }
    /// <summary>
    /// Counts the cells whose bonus child is active in the hierarchy and puts the count on the
    /// badge. Every child of achiRoot needs a bonus child.
    /// </summary>
    public void showAchiCount()
    {
        int sum = 0;
        for (int i = 0; i < achiRoot.transform.childCount; i++)
        {
            GameObject bonus = achiRoot.transform.GetChild(i).Find("bonus").gameObject;
            if (bonus.activeInHierarchy)
                sum++;
            achiCount.gameObject.SetActive((sum > 0));
            if (sum > 0)
                achiCount.GetComponentInChildren<UILabel>().text = sum.ToString();
        }
    }

    void SetAchievement()
    {
        // A type with no list in Achievement.allAch gets an empty list, so only the background
        // size is set.
        contains = Achievement.allAch.ContainsKey(type) ? Achievement.allAch[type] : new List<AchievementInfo>();
        UISprite rootSprite = achiRoot.GetComponent<UISprite>();
        // Layout is designed for a width of 640 and scaled by the real width; a width of 320 gives
        // a ratio of 0.5.
        float ratio = rootSprite.width / 640.0f;
        // Two cells per row, 90 units per row, plus 40 of margin. For example, 5 cells give
        // (5+1)/2 = 3 rows, so 3*90+40 = 310 before scaling.
        rootSprite.height = (int)(((contains.Count + 1) / 2 * 90 + 40) * ratio);

        for (int i = 0; i < contains.Count; i++)
        {
            // Even indexes go in the left column and odd ones in the right. For example, i = 3
            // gives x = 15+310 = 325 and y = -1*90-20 = -110, before scaling.
            float x =  ratio * (15 + i % 2 * 310);
            float y = ratio * (- i / 2 * 90 - 20);
            GameObject cell = Util.InstantiateLayer(Achievement.GetAchievementPrefab(), achiRoot.transform);
            // Each cell forwards drag events to the nearest parent scroll view, so dragging on a
            // cell scrolls the list.
            cell.GetComponent<UIDragScrollView>().scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            AchievementCtr ctr = cell.GetComponent<AchievementCtr>();
            ctr.SetAchievement(contains[i]);
            cell.transform.localPosition = new Vector3(x, y, 1);
            cell.transform.localScale = new Vector3(ratio, ratio, 1);
            ctr.Redraw();
        }
    }
}

 /// <summary>
 /// Single-instance dialog for entering an activation code; the static Show and Hide methods reach
 /// it through instance.
 /// </summary>
 public class ActivityCodeBox : MonoBehaviour
{
    /// <summary>
    /// Holds whichever box ran Awake last. Show and Hide do nothing while it is null.
    /// </summary>
    private static ActivityCodeBox instance = null;
    public Button closeBtn;
    public Button sendBtn;
    public Button openBtn;
    public Button wechatBtn;
    public UIInput activityCode;
    private static readonly string ActivateURL =  "http://hd.example/ygys/activate";
    private void Awake()
    {
        instance = this;
        // The box hides itself as soon as it wakes, so it stays closed until openBtn or Show opens
        // it.
        Hide();

        closeBtn.eClick += delegate(GameObject target)
        {
            Hide();
        };

        openBtn.eClick += delegate(GameObject target)
        {
            Show();
        };

        sendBtn.eClick += delegate(GameObject target)
        {
            StartCoroutine(Activity());
        };

        wechatBtn.eClick += delegate(GameObject target)
        {
            WeiXinApi.GoTo();
        };
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void Show()
    {
        if (instance == null)
        {
            return;
        }
        instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Posts the code as field c and the device id as field u, then branches on the reply's errno
    /// and data.type. Every failure shows a message box and stops.
    /// </summary>
    IEnumerator Activity()
    {
        string code = activityCode.value;
        if (string.IsNullOrEmpty(code))
        {
            MessageBox.Show(string.Empty, "提示", "还未输入激活码！", string.Empty);
            yield break;
        }

        WWWForm form = new WWWForm();
        form.AddField("c", code);
        form.AddField("u", SystemInfo.deviceUniqueIdentifier);
        WWW www = new WWW(ActivateURL, form);
        yield return www;
        // This counts as a network failure only when there is an error and also no body; an error
        // that comes with a body still goes on to parsing.
        if (!string.IsNullOrEmpty(www.error) && string.IsNullOrEmpty(www.text))
        {
            MessageBox.Show(string.Empty, "提示", "网络异常，请重试!", string.Empty);
            yield break;
        }
        string jsonStr = www.text.Trim();
        // Anything from the first "<script" onward is cut off before parsing, so markup appended
        // to the JSON does not break the parse.
        int n = jsonStr.IndexOf("<script");
        if (n >= 0)
        {
            jsonStr = jsonStr.Substring(0, n);
        }
        IDictionary dic = null;
        try
        {
            JsonReader jr = new JsonReader(jsonStr);
            JsonData data = JsonMapper.ToObject(jr);
            // LitJson's JsonData implements IDictionary, which lets the checks below use Contains
            // and indexers.
            dic = data;
        }
        catch (Exception)
        {
            MessageBox.Show(string.Empty, "提示", "网络异常，请重试!", string.Empty);
            yield break;
        }
        // Success requires errno to be present and equal to "0". Otherwise the server's errmsg is
        // shown if there is one, or else the network message.
        if (dic == null || !dic.Contains("errno") || dic["errno"].ToString() != "0")
        {
            if (dic != null && dic.Contains("errmsg"))
            {
                MessageBox.Show(string.Empty, "提示", "激活码领取错误," + dic["errmsg"] + "!", string.Empty);
            }
            else
            {
                MessageBox.Show(string.Empty, "提示", "网络异常，请重试!", string.Empty);
            }
            yield break;
        }
        if (dic.Contains("data"))
        {
            // The input is cleared once a data object is present, even if the type later turns out
            // to be unrecognised.
            activityCode.value = string.Empty;
            IDictionary bonus = dic["data"] as IDictionary;
            if (bonus.Contains("type"))
            {
                int type = Convert.ToInt32(bonus["type"].ToString());
                
                // Type 1 calls Factory.ActivityLimit(0) and saves, but only when
                // Factory.IsLimit(0) is true; otherwise it shows a localized message.
                if (type == 1)
                {
                    if (!Factory.IsLimit(0))
                        MessageBox.Show(string.Empty, "提示", TxtReader.LocalString("activityCodeBox_prompt_desc8"), string.Empty);
                    else
                    {
                        Factory.ActivityLimit(0);
                        Factory.Save();
                        MessageBox.Show(string.Empty, "提示", "激活码激活成功,已激活5~8关卡!", string.Empty);
                    }
                    yield break;
                }
                else if (type == 2)
                {
                    // Type 2 passes the code and num to ActivateAddCoin. A false result is
                    // reported as a code that was already used.
                    if (Factory.ActivateAddCoin(code, Convert.ToInt32(bonus["num"].ToString())))
                    {
                        MessageBox.Show(string.Empty, "提示", "激活码激活成功," + bonus["memo"].ToString() + "!", string.Empty);
                        yield break;
                    }
                    else
                    {
                        MessageBox.Show(string.Empty, "提示", "激活码领取失败，该激活码已使用过，请勿重复使用!", string.Empty);
                        yield break;
                    }
                }
            }
        }
        // Reached whenever data, type or a known type value is missing.
        MessageBox.Show(string.Empty, "提示", "无效的激活码!", string.Empty);
    }
}
