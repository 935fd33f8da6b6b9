/*
 * Builds the store panel and keeps it current. Start lays out one icon for each item found in
 * Factory.items as a centered grid, and a row of skill icons under sroot. It also hands the arrows
 * of some icons to NewBie for tutorial prompts. The static Redraw, reached through the instance
 * set in Awake, then refreshes the icons, the share arrow and the store flag. A static id list is
 * kept between sessions by Save and Restore as a comma-separated PlayerPrefs string.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreUI : MonoBehaviour 
{
    /// <summary>
    /// LEN is the icon cell size and SEP the gap between cells, both in the same units as
    /// Util.Width.
    /// </summary>
    public const int LEN = 110;
    public const int SEP = 20;
    public Transform root;
    public GameObject itemPrefab;
    public Transform sroot;
    public GameObject sitemPrefab;
    private static StoreUI instance;
    private bool isInit = false;
    public UIScrollView scroll;
    public static List<int> list = new List<int>();
    public GameObject arrawShare;
    public static void Save()
	{
		string stored = string.Empty;
		foreach(int id in list)
		{
			// Every id is followed by a comma, so [3, 7] is stored as "3,7,"; Restore drops the
			// trailing empty entry through RemoveEmptyEntries.
			stored += (id + ",");
		}
		PlayerPrefs.SetString("store_list", stored);
	}
	public static void Restore()
	{
		string[] ids = PlayerPrefs.GetString("store_list", string.Empty).Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string id in ids)
		{
			list.Add(System.Convert.ToInt32(id));
		}
	}
	void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Finds how many columns fit, then the left margin that centres them plus half a cell to
        // reach an icon's centre. With Util.Width 540: perRow = 520 / 130 = 4 and offset = (540 -
        // 440 - 60) / 2 + 55 = 75, so the columns sit at x = -195, -65, 65 and 195.
        int perRow = (Util.Width - SEP) / (LEN + SEP);
        int offset = ((Util.Width - perRow * LEN - (perRow-1) * SEP) / 2) + LEN / 2;
        // i counts only the icons placed, so ids missing from Factory.items leave no gaps in the
        // grid.
        int i = 0;
        for (int id = 0; id < 400; id++)
        {
            if (Factory.items.ContainsKey(id) == false)
                continue;
			GameObject icon = Util.InstantiateLayer(itemPrefab, root);
            ItemCtr ctr = icon.GetComponent<ItemCtr>();
            ctr.item = Factory.items[id];
            int x = -Util.Width / 2 + offset + (LEN + SEP) * (i % perRow);
            // Rows step down by LEN + SEP from the y that the copy kept from the prefab.
            int y = (int)(icon.transform.localPosition.y - (LEN + SEP) * (i / perRow));
			icon.transform.localPosition = new Vector3(x, y, 0);
            icon.GetComponent<UIDragScrollView>().scrollView = transform.parent.GetComponent<UIScrollView>();
            if (ctr.item.index == 20)
            {
                NewBie.arraw4 = ctr.arraw;
                NewBie.Redraw();
            }
            if (ctr.item.index == 10)
            {
                NewBie.arrawCell = ctr.arraw;
                NewBie.Redraw();
            }
            if (ctr.item.index == 2)
            {
                NewBie.arrawHouse = ctr.arraw;
                NewBie.Redraw();
            }
            i++;
        }

        for (int id = 1000; id < 1006; id++)
        {
            if (Factory.skillitems.ContainsKey(id) == false)
                return;
            GameObject icon = Util.InstantiateLayer(sitemPrefab, sroot);
            SkillCtr ctr = icon.GetComponent<SkillCtr>();
            ctr.item = Factory.skillitems[id];
            // Skill icons sit in one fixed row 90 apart: id 1000 at x = -225 through id 1005 at x
            // = 225.
            icon.transform.localPosition = new Vector3(-225 + 90 * (id - 1000), -65, 0);
            icon.GetComponent<UIDragScrollView>().scrollView = transform.parent.GetComponent<UIScrollView>();

            if (ctr.item.index == 1000)
            {
                NewBie.arrawSkill = ctr.arraw;
                NewBie.Redraw();
            }
        }
        isInit = true;
        Redraw();
    }
    public static void Redraw()
    {
        // Redraw can be called before Start has built the icons; it is ignored until then, and Start draws once built.
        if (instance == null || instance.isInit == false)
            return;
        foreach (Transform child in instance.root)
        {
            ItemCtr ctr = child.GetComponent<ItemCtr>();
            if (ctr != null)
                ctr.Redraw();
        }
        if (NewBie.step == NewBieStep.CLICK_SKILL)
            NewBie.Redraw();

        if (NewBie.step_notify == NewBieStep.CLICK_ITEM2)
        {
            NewBie.Redraw();
        }

        // The share arrow shows until the first share, which marks the tutorial finished.
        if (Factory.ShareCount == 0 && NewBie.step == NewBieStep.CLICK_SHAREWX)
        {
            instance.arrawShare.SetActive(true);
        }
        else
        {
            instance.arrawShare.SetActive(false);
        }

        foreach (Transform child in instance.sroot)
        {
            SkillCtr ctr = child.GetComponent<SkillCtr>();
            if (ctr != null)
                ctr.Redraw();
        }

        Operate.UpdateStoreFlag();
    }
}
