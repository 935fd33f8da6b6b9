/*
 * Describes one purchasable item whose owned count and "new" flag persist in PlayerPrefs under
 * item_{index}. Awake restores that state and registers the item in Factory.items by index; a
 * duplicate index is logged and the existing entry is kept. IsLock and Visial decide availability
 * from the activation kind. Level items depend on Factory level amounts or open state.
 * Prerequisite items depend on click count, specific level amounts and the owned count of the item
 * named by preItem, which PreItem finds by linear search.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	#region enum
	public enum ACTIVITE
	{
		无,
		关卡物品,
		前置物品,
	}
	public enum TYPE
	{
		点击物,
		增加部分产量,
		增加整体产量,
		宠物玩具,
		宠物盒子,
	}
	#endregion

	public ACTIVITE activite;
	public TYPE type;
	public string itemName;
	public int preAmount = 1;
	public string preItem;
	public int level;
	public string spriteName;
	public int index;

	public CostType costType;
	public float cost = 1.0f;
	public string desc;
	public string lockDesc;
	#region add
	public float globalAdd = 1.0f;
	public float click = 1.0f;
	public int add = 1;
	#endregion
	[HideInInspector]
	public long count;
	public bool isNew = true;

	void Awake()
	{
		Restore();
		if(Factory.items.ContainsKey(index))
		{
			Debug.LogError(string.Format("{0}和{1}的index重复了", this.itemName, Factory.items[index].itemName));
		}else
		{
			Factory.items.Add(index, this);
		}
		// Items with no activation requirement are set to count 1 after Restore, except index 10,
		// which keeps its restored value.
		if(activite == ACTIVITE.无)
		{
			if(index != 10)
				count = 1;
		}
	}

	private string Key
	{
		get{return string.Format("item_{0}",index);}
	}

	#region Save And Restore
	public void Save()
	{
		PlayerPrefs.SetInt(Key+"_count", (int)count);
		PlayerPrefs.SetInt(Key+"_new", isNew?1:0);
	}

	public void Restore()
	{
		count = PlayerPrefs.GetInt(Key+"_count", 0);
		// isNew defaults to true when nothing has been saved yet.
		isNew = (PlayerPrefs.GetInt(Key+"_new",1)) == 1? true:false;
	}
	#endregion

	public bool IsLock
	{
		get
		{
			// Owned items and items with no requirement are never locked, whatever the rules below
			// say.
			if(activite == ACTIVITE.无 || count > 0)
				return false;
			switch(activite)
			{
			case ACTIVITE.关卡物品:
				return Factory.GetLevelAmount(level)<preAmount;
			case ACTIVITE.前置物品:
				// Index 2 unlocks after 100 clicks. Indices 3, 4 and 5 also need at least one of
				// level 5, 7 or 9 respectively; for example, index 4 stays locked while
				// Factory.levels[7].amount is 0. Index 5 applies its level check only when its
				// prerequisite item is visible.
				if(index == 2)
				{
					return Stat.clickTimes < 100;
				}
				else if(index == 3)
				{
					return Factory.levels[5].amount == 0 || PreItem.count == 0;
				}
				else if(index == 4)
				{
					return Factory.levels[7].amount == 0 || PreItem.count == 0;
				}else if(index == 5 && PreItem.Visial)
				{
					return Factory.levels[9].amount == 0 || PreItem.count == 0;
				}
				return PreItem.count == 0;
			default:
				return true;
			}
		}
	}

	public bool Visial
	{
		get
		{
			if(activite == ACTIVITE.无 || count > 0)
				return true; 
			if(activite == ACTIVITE.关卡物品)
			{
				return Factory.IsOpen(level);
			}else if(activite == ACTIVITE.前置物品)
			{
				// Indices 2 to 5 stay visible while locked. Other prerequisite items are hidden
				// until they unlock.
				if(index >= 2 && index <=5)
					return true;
				if(IsLock)
					return false;
			}
			return true;
		}
	}

	public Item PreItem
	{
		get
		{
			if(string.IsNullOrEmpty(preItem))
				return null;
			foreach(Item item in Factory.items.Values)
			{
				if(preItem.Equals(item.itemName))
					return item;
			}
			// A preItem name that matches no registered item logs this warning and returns null.
			Debug.LogWarning(string.Format("找到{0}的前置物品：{1}",itemName,preItem));
			return null;
		}
	}
}
