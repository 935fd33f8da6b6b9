/*
 * Keeps player statistics in static fields, saved to and restored from PlayerPrefs as strings so
 * 64-bit counts survive. A UI component's Update rewrites every label from those fields and from
 * Factory and MountainCtr values each frame. Restore and Save are static and share the same keys.
 */
using UnityEngine;

public class Stat : MonoBehaviour 
{
	public static long[] eats = new long[5];
	public static long maxPeople = 0;
	public static long clickTimes = 0;
	public static long eatTimes = 0;
	public static long autoFuck = 0;
	public static long manulFuck = 0;
	public static System.DateTime dt;

	public static long Total
	{
		get
		{
			return (long)(Factory.Total + Factory.HistoryCost + Factory.EatCost);
		}
	}
	
	public static long TotalEat
	{
		get
		{
			long total = 0;
			// Sums the five eaten counts, which are saved under eat0 to eat4.
			foreach(long eaten in eats)
			{
				total += eaten;
			}
			return total;
        }
	}

	public static void Restore()
	{
		for(int i = 0; i < 5; i++)
		{
			// A missing key defaults to "0"; a stored string that is not a number makes
			// Convert.ToInt64 throw here, since only the birth value is parsed inside try.
			eats[i] = System.Convert.ToInt64(PlayerPrefs.GetString("eat" + i, "0"));
		}
		maxPeople = System.Convert.ToInt64(PlayerPrefs.GetString("max_people", "0"));
		clickTimes = System.Convert.ToInt64(PlayerPrefs.GetString("click_times", "0"));
		eatTimes = System.Convert.ToInt64(PlayerPrefs.GetString("eat_times", "0"));
		autoFuck = System.Convert.ToInt64(PlayerPrefs.GetString("auto_fuck", "0"));
		manulFuck = System.Convert.ToInt64(PlayerPrefs.GetString("manul_fuck", "0"));
		string birth = PlayerPrefs.GetString("birth", string.Empty);
		// Birth is stored as a file time; when it is absent or unparsable, dt keeps its previous
		// value.
		if(!string.IsNullOrEmpty(birth))
		{
			try
			{
				dt = System.DateTime.FromFileTime(System.Convert.ToInt64(birth));
			}catch{}
		}
	}
    
	public static void Save()
	{
		for(int i = 0; i < 5; i++)
		{
			PlayerPrefs.SetString("eat" + i, eats[i].ToString());
		}
		PlayerPrefs.SetString("max_people", maxPeople.ToString());
		PlayerPrefs.SetString("click_times", clickTimes.ToString());
		PlayerPrefs.SetString("eat_times", eatTimes.ToString());
		PlayerPrefs.SetString("auto_fuck", autoFuck.ToString());
		PlayerPrefs.SetString("manul_fuck", manulFuck.ToString());
		try
		{
			PlayerPrefs.SetString("birth", dt.ToFileTimeUtc().ToString());
		}catch{}
		// PlayerPrefs.Save writes all keys set above to disk in one step.
		PlayerPrefs.Save();
	}
    
	public static long GetFuckCount()
	{
		return autoFuck + manulFuck;
	}
    
	public UILabel totalLabel;
	public UILabel maxLabel;
	public UILabel birthLabel;
	public UILabel clickTotalLabel;
	public UILabel clickLabel;
	public UILabel eatLabel;
	public UILabel autoFuckLabe;
	public UILabel totalEatLabel;
	public UILabel attCount;
	public UILabel baojiCount;
	public UILabel baojiAttCount;

	void Update () 
	{
		totalLabel.text = string.Format("{0}人", Util.StrNumber(Total));
		maxLabel.text = string.Format("{0}人", Util.StrNumber(maxPeople));
		birthLabel.text = string.Format("{0}", dt.ToString());
		clickTotalLabel.text = string.Format("{0}人", Util.StrNumber(Factory.ManualCount));
		clickLabel.text = string.Format("{0}次", Util.StrNumber(clickTimes));
		eatLabel.text = string.Format("{0}人", Util.StrNumber(eatTimes));
		autoFuckLabe.text = string.Format("{0}次", Util.StrNumber(autoFuck));
		totalEatLabel.text = string.Format("{0}人", Util.StrNumber(TotalEat));
		// The attack line shows the achievement bonus plus one as a multiplier, e.g. a bonus of 2
		// shows 3倍; the crit values are multiplied by 100 for percent.
		attCount.text = string.Format("{0}倍", MountainCtr.achivementAddAtk+1);
		baojiCount.text = string.Format("{0}%", MountainCtr.baoji * 100);
		baojiAttCount.text = string.Format("{0}%", (MountainCtr.achivementAddBaoji+1) * 100);
	}
}
