/*
 * A modal box shown when a building is purchase-limited. It offers a coin purchase that lifts the
 * limit, or a jump through WeiXinApi. A static instance set in Awake lets Show and Hide work from
 * anywhere, and the box hides itself during Awake, so it stays invisible until Show is called.
 */
using UnityEngine;

public class LevelLimitBox : MonoBehaviour
{

    private static LevelLimitBox instance;
    public Button closeBtn;
    public Button buyBtn;
    public Button wechatBtn;
    public UILabel desc;
    public GameObject codebox;
    string url = "http://social.example/fblikes";
    void Awake()
    {
        instance = this;
        Hide();
        closeBtn.eClick += delegate(GameObject target)
        {
            Hide();
        };
        buyBtn.eClick += delegate(GameObject target)
        {
            Hide();
            BuyDialog.ShowCoin("20505", TxtReader.LocalString("levellimitbox_solve"),
                300, -1,
                TxtReader.LocalString("levellimitbox_open"), new OnBuyCallback(OnBuy));
        };
        wechatBtn.eClick += delegate(GameObject target)
        {
            Hide();
            WeiXinApi.GoTo();
        };
        wechatBtn.gameObject.SetActive(true);
    }

    void Start()
    {
        // The description text depends on the init setting open_gift, read with a default of "0".
        if (Init.GetInitSetting("open_gift", "0").Equals("0"))
        {
            desc.text = TxtReader.LocalString("levellimitbox_open2");
        }
        else
        {
            desc.text = TxtReader.LocalString("levellimitbox_open3");
        }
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
        // Show does nothing until Awake has set the instance.
        if (instance == null)
        {
            return;
        }
        instance.gameObject.SetActive(true);
    }
    void OnBuy()
    {
        BuyDialog.Hide();
        // Records the same 300 coins passed to BuyDialog.ShowCoin, then lifts the limit and saves.
        Factory.HistoryCoinCost += 300;
        Factory.ActivityLimit(0);
        Factory.Save();
        MessageBox.Show(string.Empty, "提示", TxtReader.LocalString("levellimitbox_open_succeed"), string.Empty, null);
        Factory.CheckAchievement();
    }

}
