/*
 * Keeps a persisted static count of bought items, capped by the largest globalAdd among owned
 * items of type 宠物盒子. A click, either on the attached Button or through the static OnClick, opens
 * a BuyDialog priced at 100 × 10^count. At the cap it shows a message instead, unless the cap is
 * 10 or more. Each purchase reopens the dialog at the next price until the cap is reached. Setting
 * count refreshes this panel's labels when an instance exists, and refreshes Lighting in every
 * case.
 */
using UnityEngine;

public class Toy : MonoBehaviour {
    private static Toy instance;
    private static int _count = 0;
    public static int count
    {
        get { return _count; }
        // Restore also goes through this setter, so a loaded count redraws the labels at once.
        set
        {
            _count = value;
            if (instance != null)
                instance.Redraw();

            Lighting.Redraw();
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("toy_count", count);
    }
    public static void Restore()
    {
        count = PlayerPrefs.GetInt("toy_count", 0);
    }

    public UILabel currLabel;
    public UILabel maxLabel;

    void Awake()
    {
        instance = this;
        GetComponent<Button>().eClick += delegate(GameObject target)
        {
            if (count >= MaxCount)
            {
                // At a cap of 10 or more the click does nothing. A cap of 0 shows the second
                // description and sets the tutorial notify step.
                if (MaxCount >= 10)
                    return;
                if (MaxCount != 0)
                    MessageBox.Show("21040", TxtReader.LocalString("toy_electric_shock"), TxtReader.LocalString("toy_electric_shock_desc"), string.Empty, null);
                else
                {
                    MessageBox.Show("21040", TxtReader.LocalString("toy_electric_shock"), TxtReader.LocalString("toy_electric_shock_desc2"), string.Empty, null);
                    NewBie.step_notify = NewBieStep.CLICK_CELL;
                }
                return;
            }

            BuyDialog.Show("21040", TxtReader.LocalString("toy_electric_shock"), Cost, count, TxtReader.LocalString("toy_electric_shock_desc"), OnBuy);
        };
    }

    /// <summary>
    /// Runs the same checks as the Button handler in Awake, but at cap 0 it sets step CLICK_STORE1
    /// and redraws NewBie instead of setting CLICK_CELL.
    /// </summary>
    public static void OnClick()
    {
        if (count >= MaxCount)
        {
            if (MaxCount >= 10)
                return;
            if (MaxCount != 0)
                MessageBox.Show("21040", TxtReader.LocalString("toy_electric_shock"), TxtReader.LocalString("toy_electric_shock_desc"), string.Empty, null);
            else
            {
                MessageBox.Show("21040", TxtReader.LocalString("toy_electric_shock"), TxtReader.LocalString("toy_electric_shock_desc2"), string.Empty, null);
                NewBie.step_notify = NewBieStep.CLICK_STORE1;
                NewBie.Redraw();
            }
            return;
        }

        BuyDialog.Show("21040", TxtReader.LocalString("toy_electric_shock"), Cost, count, TxtReader.LocalString("toy_electric_shock_desc"), OnBuy);
    }

    void OnEnable()
    {
        Redraw();
    }

    void Redraw()
    {
        currLabel.text = string.Format("X{0}", count);
        maxLabel.text = string.Format("（最大：{0}）", MaxCount);
    }

    static int MaxCount
    {
        get
        {
            int maxCount = 0;
            foreach (Item item in Factory.items.Values)
            {
                if (item.type != Item.TYPE.宠物盒子 || item.count == 0)
                    continue;
                if ((int)item.globalAdd > maxCount)
                    maxCount = (int)item.globalAdd;
            }
            return maxCount;
        }
    }

    static long Cost
    {
        get
        {
            // A count of 0 costs 100, 1 costs 1,000 and 2 costs 10,000.
            return (long)(100f * Mathf.Pow(10, count));
        }
    }

    static void OnBuy()
    {
        // Cost is read before count rises, so the price charged is the one the dialog showed; the
        // increment then raises the next Cost tenfold.
        Factory.HistoryCost += (ulong)Cost;
        ++count;
        Operate.UpdateStoreFlag();

        if (MaxCount <= count)
        {
            BuyDialog.Hide();
            return;
        }

        BuyDialog.Show("21040", TxtReader.LocalString("toy_electric_shock"), Cost, count, TxtReader.LocalString("toy_electric_shock_desc"), OnBuy);
    }
}
