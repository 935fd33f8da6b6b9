/*
 * Drives the share panel. Show prepares either an achievement share or a general share and records
 * which one in lastShareType. The submit button sends the input text and the panel texture, as
 * PNG, through WeiXinApi.ShareLink. The wechatApiResult handler set in Awake then pays the reward
 * for that type. General shares pay only once per DELTA_TIME after the time kept in dt, which Save
 * and Restore persist through PlayerPrefs. The panel and its button stay hidden when IsEnableShare
 * is false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeiXin : MonoBehaviour {

    public int lastShareType = 0; //最近一次分享类型  1：添加 2：添加成就
    public UIInput input;
    public Button submit;
    public Button shareBtn;
    public Button fbLogin;
    public Button close;
    public UITexture texture;
    public UILabel desc;
    /// <summary>
    /// Sets the cooldown between rewarded general shares in seconds: 3 × 3600 = 10,800, or three
    /// hours.
    /// </summary>
    public const int DELTA_TIME = 3 * 3600;
    private static WeiXin instance;
    public static DateTime dt;
    /// <summary>
    /// Coins paid for a later general share or for an achievement share.
    /// </summary>
    public const int bonux = 20;
    public int achiSharedID = 0;
    public GameObject arraw;
    public static void Save()
    {
        try
        {
            // Stores dt as the decimal text of its UTC file time. Any exception during the save is
            // swallowed, and the previously stored value is left in place.
            PlayerPrefs.SetString("weixin", dt.ToFileTimeUtc().ToString());
        }
        catch { }
    }
    public static void Restore()
    {
        string savedTime = PlayerPrefs.GetString("weixin", string.Empty);
        // With nothing saved, or with an unparsable value, dt keeps its default DateTime, so the
        // first general share is already past the cooldown.
        if (!string.IsNullOrEmpty(savedTime))
        {
            try
            {
                dt = DateTime.FromFileTime(Convert.ToInt64(savedTime));
            }
            catch { }
        }
    }
    void Awake()
    {
        instance = this;
        // The handler reads lastShareType and achiSharedID as Show last set them, so Show must run
        // before the share result arrives.
        WeiXinApi.wechatApiResult += delegate(string r)
        {
            Hide();
            if (lastShareType == 1)
            {
               
                // dt is restored from its UTC file time as local time, like DateTime.Now.
                if (DateTime.Now.Subtract(dt).TotalSeconds >= DELTA_TIME)
                {//分享后的操作

                    // The first share ever adds 5000 to the history count instead of coins,
                    // hides the tutorial arrow and ends the share step.
                    if (Factory.ShareCount == 0)
                    {
                        if (NewBie.step == NewBieStep.CLICK_SHAREWX)
                            NewBie.step = NewBieStep.END;
                        Factory.ShareCount++;
                        Factory.HistoryCount += 5000;
                        dt = DateTime.Now;
                        try
                        {
                            Debug.Log("******************************Share_Success");
                            DCEvent.onEventCount("Only_Share_Success");
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        MessageBox.Show("60005", "提示", string.Format(TxtReader.LocalString("weixin_share_succeed_desc"), 5000), string.Empty, null);
                        arraw.SetActive(false);
                        Factory.CheckAchievement();
                    }
                    else
                    {
                        Factory.ShareCount++;
                        Factory.Coin += bonux;
                        dt = DateTime.Now;
                        try
                        {
                            Debug.Log("******************************Share_Success");
                            DCEvent.onEventCount("Only_Share_Success");
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        MessageBox.Show("60005", "提示", string.Format(TxtReader.LocalString("weixin_share_succeed_desc2"), bonux), string.Empty, null);
                    }
                }
                else
                {
                    try
                    {
                        Debug.Log("******************************Only_Share_Success");
                        DCEvent.onEventCount("Only_Share_Success");
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    MessageBox.Show("60005", "提示", "分享成功！", string.Empty, null);
                }
                // Saves after every general share, whether rewarded or not.
                Main.instance.Save();
            }
            else if (lastShareType == 2)
            {
                Factory.Coin += bonux;
                try
                {
                    Debug.Log("******************************Share_Success");
                    DCEvent.onEventCount("Only_Share_Success");
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                // Marks this achievement as shared under a key built from its id, for example
                // achivmentID7isShare for id 7. Achievement shares have no cooldown.
                PlayerPrefs.SetInt("achivmentID" + achiSharedID + "isShare", 1);
                MessageBox.Show("60005", "提示", string.Format(TxtReader.LocalString("weixin_share_succeed_desc2"),bonux), string.Empty, null);

               
            }
            else if (lastShareType == 3)
            {
                try
                {
                    Debug.Log("******************************Only_Share_Success");
                    DCEvent.onEventCount("Only_Share_Success");
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                MessageBox.Show("60006", "提示", "分享成功！", string.Empty, null);
            }
        };
     
        Hide();
        close.eClick += delegate(GameObject target)
        {
            Hide();
        };

        shareBtn.eClick += delegate(GameObject target)
        {
            // Passes the running total; Show treats it as an achievement id when
            // Factory.achievement has that key.
            Show(null, (long)Factory.Total);
        };
        // The button is hidden only at startup; IsEnableShare is checked again on each Show.
        if(!IsEnableShare()){
            shareBtn.gameObject.SetActive(false);
        }
        submit.eClick += delegate(GameObject target)
        {
            WeiXinApi.ShareLink(true, WeiXinApi.shareURL, input.value, input.value.Trim(),((Texture2D)texture.mainTexture).EncodeToPNG());
        };
        if (fbLogin != null)
        {
            fbLogin.gameObject.SetActive(false);
        }
        // At runtime, submit is resized to 300 × 90 with a matching collider and placed at y =
        // -315.
        submit.gameObject.GetComponent<UISprite>().SetDimensions(300, 90);
        submit.gameObject.GetComponent<BoxCollider>().size = new Vector3(300,90,0);
        submit.gameObject.transform.localPosition = new Vector3(0,-315,0);
    }
    public static bool IsEnableShare(){
        // Both switches must allow sharing: the init setting wx_share must be exactly "1"
        // (defaulting to "1"), and the external config value must be nonzero (defaulting to 1).
        return "1".Equals(Init.GetInitSetting("wx_share","1"))
            && ExternConfig.GetValue("wx_share", 1) != 0;
    }

    public static void Hide()
    {
        if (instance != null)
            instance.gameObject.SetActive(false);
    }

    static AchievementInfo achi = new AchievementInfo();

    public static void Show(Texture t, long total)
    {
        if(!IsEnableShare()){
            return;
        }
        if (instance == null)
            return;

        instance.gameObject.SetActive(true);
       
        // total doubles as an achievement id here: a match picks the achievement share, and any
        // other value picks the general share.
        if (Factory.achievement.ContainsKey((int)total))
        {
           
            foreach(List<AchievementInfo> achis in Achievement.allAch.Values)
            {
               
                // achi ends as the last AchievementInfo with this id across all lists.
                foreach(AchievementInfo ac in achis)
                {
                    if(ac.id==(int)total)
                    {
                        achi = ac;
                    }
                }
            }
          
            instance.input.value = instance.getdesc((int)total);
            instance.lastShareType = 2;
            instance.desc.text = TxtReader.LocalString("weixin_share_desc2");

            instance.achiSharedID = (int)total;
            
        }
        else
        {
           
            // The first general share uses a different message and description from later ones,
            // matching its larger reward.
            instance.input.value = Factory.ShareCount == 0 ? "别刷朋友圈了！有本事进来和我比生孩子！" : string.Format("进来帮我一起生！我已经繁衍了{0}个儿孙，即将成为世界之王！", Factory.Total.ToString());
            instance.lastShareType = 1;
            if (Factory.ShareCount == 0)
            {
                instance.desc.text = TxtReader.LocalString("weixin_share_desc");
            }
            else
            {
                instance.desc.text = TxtReader.LocalString("weixin_share_desc2");
            }
           
        }
    }

    private string getdesc(int id)
    {
        // Returns the shareDesc of the first achievement with this id, scanning every list, or an
        // empty string when none matches.
        foreach(List<AchievementInfo> achis in Achievement.allAch.Values)
        {
            foreach(AchievementInfo ac in achis)
            {
                if(ac.id==id)
                {
                    return string.Format("{0}",ac.shareDesc);

                }
            }
        }
        return string.Empty;
    }
}
