/*
 * Drives one shop slot's UI for an Item. Assigning item redraws the icon and flags, and the Button
 * click handler either shows an info box or opens a buy dialog. Items that are not visible get the
 * placeholder sprite "40075", which the click handler also uses to ignore taps. On a confirmed
 * purchase, OnBuy adds the cost to Factory's history totals, increments the count, rebuilds level
 * multipliers and speed, refreshes the store and tutorial UI, and checks achievements.
 */
using UnityEngine;

public class ItemCtr : MonoBehaviour {

	private Item _item;
	public Item item
	{
		get
		{
			return _item;
		}
		set
		{
			_item = value;
			Redraw();
		}
	}
	public UISprite icon;
	public GameObject lockFlag;
	public GameObject buyFlag;
	public GameObject arraw;
	public GameObject newFlag;
	public bool onlyShow;

	void Awake()
	{
		GetComponent<Button>().eClick += (target)=>{

            // Tutorial hooks run before any other check, so tapping these named items advances the
            // tutorial even when the tap only shows info.
            if (item.itemName.Equals("印度草") && NewBie.step == NewBieStep.CLICK_ITEM)
            {
                NewBie.step = NewBieStep.WAIT_100SON;
            }

            if (item.itemName.Equals("5号电池") && NewBie.step_notify == NewBieStep.CLICK_CELL)
			{
				NewBie.step_notify = NewBieStep.END;
			}

			// Check order matters: show-only, then hidden, then owned, then locked; only an item
			// that passes all four reaches the buy dialog.
			if(onlyShow)
			{
				MessageBox.Show(item.spriteName, item.itemName, item.desc, string.Empty);
				return;
			}
			if(icon.spriteName.Equals("40075"))
				return;
			if(item.count > 0)
			{
				MessageBox.Show(item.spriteName, item.itemName, item.desc, string.Empty);
				return;
			}
			if(lockFlag.activeInHierarchy)
			{
				MessageBox.Show(item.spriteName, item.itemName, item.desc, item.lockDesc);
				return;
			}
			if(item.costType == CostType.Son)
			{
				BuyDialog.Show(item.spriteName, item.itemName, (long)item.cost, 0, item.desc, OnBuy);
			}else if(item.costType == CostType.Coin)
			{
				BuyDialog.ShowCoin(item.spriteName, item.itemName, (long)item.cost, 0, item.desc, OnBuy);
			}
			// Opening a buy dialog clears the new flag even if the purchase is never confirmed.
			item.isNew = false;
			Redraw();
		};
	}
	public void Redraw()
	{
		name = item.itemName;
		if(item.Visial)
		{
			icon.spriteName = item.spriteName;
		}else
		{
			icon.spriteName = "40075";
		}
		icon.MakePixelPerfect();

		if(onlyShow)
			return;
		// The lock flag is hidden on placeholder icons so hidden items show no lock.
		if(icon.spriteName == "40075")
		{
			lockFlag.SetActive(false);
		}else
		{
			lockFlag.SetActive(item.IsLock);
		}
		buyFlag.SetActive(item.count > 0);
		if(item.count > 0)
			item.isNew = false;
		// The new badge needs an item that is new, unlocked and visible. Owning it has already
		// cleared isNew above.
		newFlag.SetActive(item.isNew && !item.IsLock && item.Visial);
	}

	private void OnBuy()
	{
		BuyDialog.Hide();
		if(item.costType == CostType.Coin)
		{
			// cost is a float, so any fraction is dropped by the ulong cast before it is added to
			// the history totals.
			Factory.HistoryCoinCost += (ulong)item.cost;
		}else if(item.costType == CostType.Son)
		{
			Factory.HistoryCost += (ulong)item.cost;
		}
		item.count++;
		// Level items multiply their level's speed through Factory.levelAdds, built from owned items.
		Factory.InitLevelAdd();
		Factory.UpdateSpeed();
		StoreUI.Redraw();
		Operate.UpdateStoreFlag();
		Toy.count = Toy.count;
		if(item.index == 20)
		{
			GameUI.instance.arraw.SetActive(false);
			MessageBox.Show(string.Empty, string.Empty, "哈哈，繁殖速度又提升了2倍，不错！再告诉你一个秘密，近日发现某武林秘籍，繁殖能力是草丛5倍噢。想学，先造100个儿孙再说！（继续创造100个儿孙）", string.Empty);
		}
        // Buying item 2 or 10 hides this slot's arrow and ends the notify tutorial.
        if (item.index == 2||item.index == 10)
        {
            arraw.SetActive(false);
            NewBie.step_notify = NewBieStep.END;
            NewBie.Redraw();
        }
        Factory.CheckAchievement();

    }
}
