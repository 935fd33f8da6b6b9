/*
 * Holds one production level whose amount and open flag persist under level_{index}; Awake
 * restores them and registers the level in Factory.levels. Speed multiplies the amount, base
 * speed, Factory's per-level multiplier and the global multiplier, while level 11 instead scales
 * from Factory.CurrSpeed. Cost grows by 15% per unit owned.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	public int index = 1;
	public int amount;
	public double cost;
	public string itemName = string.Empty;
	public string itemSprite = string.Empty;
	public float speed = 0.1f;
	public string desc = string.Empty;
	public string background;
	public bool isOpen;
	public double Speed
	{
		get
		{
			// A level with no entry in Factory.levelAdds logs a warning and contributes 0 speed.
			if(!Factory.levelAdds.ContainsKey(index))
			{
				Debug.LogWarning("不存在level:"+index);
				return 0;
			}
			if(index == 11)
			{
				return Factory.CurrSpeed/lv11_speedAdd*0.1*amount;
			}
			return amount * speed * Factory.levelAdds[index] * Factory.GlobalAdd;
		}
	}

	public long Cost
	{
		get
		{
			// The fraction of cost is dropped before multiplying. A base cost of 100 with 2 owned
			// gives 100*1.15^2 = 132.25, truncated to 132.
			return (long)(Mathf.Pow(1.15f, amount) * (long)cost);
		}
	}

	public double lv11_speedAdd
	{
		get
		{
			if(index == 11)
			{
				return amount* 0.1 + 1;
			}
			return 0;
		}
	}

	void Awake()
	{
		Restore();
		Factory.levels[index] = this;
	}

	public void Save()
	{
		PlayerPrefs.SetInt(Key+"_amount", amount);
		PlayerPrefs.SetInt(Key+"_IsOpen", isOpen?1:0);
	}

	public void Restore()
	{
		amount = PlayerPrefs.GetInt(Key+"_amount",0);
		isOpen = (PlayerPrefs.GetInt(Key+"_IsOpen", 0) == 0)? false:true;
	}
	private string Key
	{
		get{return string.Format("level_{0}",index);}
	}
}
