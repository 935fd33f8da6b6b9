using UnityEngine;

/// <summary>
/// Single purchase dialog, hidden until Show. Its buy button calls the callback passed to the latest
/// Show only when the price can be paid; the callback does the paying and hides or reopens it.
/// </summary>
public class BuyDialog : MonoBehaviour {

    private static BuyDialog instance;

    public UISprite icon;
    public UILabel nameLabel;
    public UILabel priceLabel;
    public UILabel countLabel;
    public UILabel descLabel;
    public Button buyBtn;
    public Button closeBtn;

    OnBuyCallback cb;
    long price;
    bool isCoin;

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
            ulong have = isCoin ? Factory.TotalCoin : Factory.Total;
            if (have < (ulong)price)
            {
                MessageBox.Show(string.Empty, "提示", TxtReader.LocalString(isCoin ? "buydialog_lack_coin" : "buydialog_lack_son"));
                return;
            }
            if (cb != null)
                cb();
        };
    }

    public static void Hide()
    {
        if (instance != null)
            instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Price in descendants, checked against Factory.Total.
    /// </summary>
    public static void Show(string iconName, string name, long price, int count, string desc, OnBuyCallback cb)
    {
        Open(iconName, name, price, desc, cb, false);
        if (instance != null)
            instance.ShowCount(count);
    }

    /// <summary>
    /// Price in coins, checked against Factory.TotalCoin.
    /// </summary>
    public static void ShowCoin(string iconName, string name, long price, int count, string desc, OnBuyCallback cb)
    {
        Open(iconName, name, price, desc, cb, true);
        if (instance != null)
            instance.ShowCount(count);
    }

    /// <summary>
    /// Price in coins, with no owned count.
    /// </summary>
    public static void ShowCoin2(string iconName, string name, long price, string desc, OnBuyCallback cb)
    {
        Open(iconName, name, price, desc, cb, true);
        if (instance != null)
            instance.countLabel.gameObject.SetActive(false);
    }

    static void Open(string iconName, string name, long price, string desc, OnBuyCallback cb, bool isCoin)
    {
        if (instance == null)
            return;
        instance.cb = cb;
        instance.price = price;
        instance.isCoin = isCoin;
        instance.icon.spriteName = iconName;
        instance.icon.MakePixelPerfect();
        instance.nameLabel.text = name;
        instance.priceLabel.text = string.Format(TxtReader.LocalString(isCoin ? "buydialog_price_coin" : "buydialog_price"), Util.StrNumber(price));
        instance.descLabel.text = desc;
        instance.gameObject.SetActive(true);
    }

    void ShowCount(int count)
    {
        // A negative count means there is none to show, as in ShowCoin2.
        countLabel.gameObject.SetActive(count >= 0);
        countLabel.text = string.Format(TxtReader.LocalString("buydialog_count"), count);
    }
}
