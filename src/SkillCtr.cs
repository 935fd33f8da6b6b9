/*
 * Binds a SkillItem to a skill button and drives buying it. Clicking shows an info box or a buy
 * dialog priced by the skill's cost type. The dialog's callback OnBuy records the spending, raises
 * the level and calls Redraw. Because OnBuy set isBuy, Redraw then reopens the dialog for the next
 * level or, at the maximum, swaps it for an info box. Level, lock and new flags all come from
 * Factory.mountSkills indexed by item.index.
 */
using UnityEngine;

public class SkillCtr : MonoBehaviour 
{
	private SkillItem _item;
	public UISprite icon;
	public GameObject lockFlag;
	public GameObject arraw;
	public GameObject newFlag;
	public UILabel level;

	public bool onlyShow;
	public bool isBuy;

	/// <summary>
	/// Setting the item redraws immediately, so the referenced UI fields must already be assigned.
	/// </summary>
	public SkillItem item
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

	void Awake ()
	{
		gameObject.GetComponent<UISprite> ().depth = 1;
		GetComponent<Button>().eClick += delegate(GameObject target) 
		{
			Debug.Log("技能" + item.index + "的LV：" + Factory.mountSkills[item.index].level);
			if(onlyShow == true)
			{
				MessageBox.Show(item.spriteName, item.itemName, item.desc, string.Empty);
				return;
			}
			if(lockFlag.activeInHierarchy)
			{
				MessageBox.Show(item.spriteName, item.itemName, item.desc, item.lockDesc);
				return;
			}
			// Below max level the dialog offers level + 1; at max the button becomes display only
			// for every later click.
			if(item.count < Factory.mountSkills[item.index].maxLevel)
			{
				if(item.costType == CostType.Son)
				{
					BuyDialog.Show(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
				}
				else if(item.costType == CostType.Coin)
				{
					BuyDialog.ShowCoin(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
				}
			}else
			{
				onlyShow = true;
				MessageBox.Show(item.spriteName, item.itemName, item.desc, string.Empty);
			}
			item.isNew = false;
			Redraw();
		};
	}
	
	public void Redraw()
	{
		name = item.itemName;
		icon.spriteName = item.spriteName;

		if(onlyShow == true)
		{
			return;
		}
		// isBuy is only true right after OnBuy, so the dialog is reopened for the next purchase
		// only then; it is cleared below so plain redraws never open it.
		if(item.count < Factory.mountSkills[item.index].maxLevel && isBuy == true)
		{
			if(item.costType == CostType.Son)
			{
				BuyDialog.Show(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
			}
			else if(item.costType == CostType.Coin)
			{
				BuyDialog.ShowCoin(item.spriteName, item.itemName, (long)item.cost, Factory.mountSkills[item.index].level + 1, item.desc, OnBuy);
			}
		}else if (item.count == Factory.mountSkills[item.index].maxLevel && isBuy == true) {
			onlyShow = true;
			BuyDialog.Hide();
			MessageBox.Show(item.spriteName, item.itemName, item.desc, string.Empty);
		}
		isBuy = false;
		if (Factory.mountSkills [item.index].isOpen) {
			lockFlag.SetActive (false);
		} else {
			lockFlag.SetActive (item.IsLock);
		}
		level.text = string.Format("LV:{0}", Factory.mountSkills[item.index].level);
		level.gameObject.SetActive(item.count > 0);
		if(item.count > 0)
		{
			item.isNew = false;
		}
		newFlag.SetActive(item.isNew && (!item.IsLock));
	}

	void OnBuy()
	{
		// Must be set before the Redraw at the end so the dialog chain continues.
		isBuy = true;
		if (item.costType == CostType.Coin) {
			Factory.HistoryCoinCost += (ulong)item.cost;
		} else if(item.costType == CostType.Son) {
			Factory.HistoryCost += (ulong)item.cost;
		}

		item.count += 1;
		// The clamp keeps count at maxLevel even if OnBuy runs at the cap.
		if(item.count > (Factory.mountSkills[item.index].maxLevel))
		{
			item.count = Factory.mountSkills[item.index].maxLevel;
		}
		// Tutorial: buying skill 1000 during CLICK_SKILL opens it and advances to CLICK_MOUNTAIN.
		if(item.index == 1000 && NewBie.step == NewBieStep.CLICK_SKILL)
		{
			Factory.mountSkills[1000].isOpen = true;
			NewBie.step = NewBieStep.CLICK_MOUNTAIN;
			NewBie.Redraw();
		}
		Factory.mountSkills [item.index].level = item.count;
		StoreUI.Redraw ();
		Operate.UpdateStoreFlag();
		Redraw();
		Factory.CheckAchievement ();
	}

	void Start () 
	{
	}

	void Update () 
	{
	
	}
}
