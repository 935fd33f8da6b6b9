/*
 * Holds one skill's purchase count and new flag, persisted in PlayerPrefs under skillItem_{index},
 * and registers itself in Factory.skillitems on Awake. Cost, cost type, lock state and
 * descriptions are read live from Factory.mountSkills[index]. ChangeSkillDesc previews the value
 * of the next level and currentDesc shows the current one, each choosing a localized format by
 * index.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour 
{
	public string itemName;
	public string spriteName;
	public int index;
	[HideInInspector]
	public int count;
	public int preAmount = 1;
	public bool isNew = true;



	public CostType costType {
		get {
			return Factory.mountSkills [index].type;
		}
	}
	public float cost
	{
		get
		{ 
			// Son-priced skills use manCost, all others coinCost.
			return Factory.mountSkills [index].type == CostType.Son ? Factory.mountSkills [index].manCost : Factory.mountSkills [index].coinCost;
		}
	}
	public string desc
	{
		get
		{
			return ChangeSkillDesc(index);
		}
	}

	public string currentdesc{
		get{ 
			return currentDesc (index);
		}
	}

	public string lockDesc
	{
		get
		{
			// Keys are offset from the index; index 1000 reads "skill_lockdesc1".
			return TxtReader.LocalString(string.Format("skill_lockdesc{0}", index-999));
		}
	}

	public void Save()
	{
		PlayerPrefs.SetInt(Key + "_count", count);
		PlayerPrefs.SetInt(Key + "_new", isNew? 1: 0);
	}
	
	public void Restore()
	{
		// Defaults are count 0 and isNew true, matching a skill that was never bought.
		count = PlayerPrefs.GetInt(Key + "_count", 0);
		isNew = PlayerPrefs.GetInt (Key + "_new", 1) == 1;
	}
	
	string Key
	{
		get
		{
			return string.Format("skillItem_{0}", index);
		}
	}

	void Awake()
	{
		Restore();
		// With a duplicate index only the first item stays registered; the second still restores
		// its own count but is not reachable through Factory.skillitems.
		if(Factory.skillitems.ContainsKey(index))
		{
			Debug.LogError(string.Format("{0}和{1}的index重复了", itemName, Factory.skillitems[index].itemName));
		}else
		{
			Factory.skillitems.Add(index, this);
		}
	}

	public bool IsLock
	{
		get
		{
			return !Factory.mountSkills[index].isOpen;
		}
	}

	/// <summary>
	/// 更换技能描述
	/// </summary>
	/// <param name="index">Index.</param>
	string ChangeSkillDesc (int index)
	{
		string description = string.Empty;
		// levelStep is 0 at max level so the text shows the final value instead of a level past
		// the cap; e.g. count 3 of 10 previews GetSkillValue(4), count 10 shows GetSkillValue(10).
		int levelStep = count == Factory.mountSkills [index].maxLevel ? 0 : 1;
		switch (index) {
		case 1000:
			description = string.Format (TxtReader.LocalString("skillitem_desc"), Factory.mountSkills [index].GetSkillValue (count + levelStep), Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			break;
		case 1001:
			description = string.Format (TxtReader.LocalString("skillitem_desc2"), Factory.mountSkills [index].GetSkillValue (count + levelStep), Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			break;
		case 1002:
			// The text variant depends on the previewed level: above 10 uses desc31, up to 10
			// desc32; the value is multiplied by 100 in both.
			if (count + levelStep > 10)
			{
				description = string.Format (TxtReader.LocalString("skillitem_desc31"), Factory.mountSkills [index].GetSkillValue (count + levelStep) * 100, Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			} else {
				description = string.Format (TxtReader.LocalString("skillitem_desc32"), Factory.mountSkills [index].GetSkillValue (count + levelStep) * 100, Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			}
			break;
		case 1003:
			description = string.Format (TxtReader.LocalString("skillitem_desc4"), Factory.mountSkills [index].GetSkillValue (count + levelStep), Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			break;
		case 1004:
			// With a level, the preview subtracts 60 per step from timeCost, e.g. 540 becomes 480,
			// or stays 540 at max; level 0 shows the fixed 600.
			description = string.Format (TxtReader.LocalString("skillitem_desc5"), Factory.mountSkills [index].level > 0 ? Factory.mountSkills [index].timeCost - 60 * levelStep : 600);
			break;
		case 1005:
			description = string.Format (TxtReader.LocalString("skillitem_desc6"), Factory.mountSkills [index].level > 0 ? Factory.mountSkills [index].timeCost - 60 * levelStep : 600);
			break;
		// Indexes outside 1000 to 1005 get an empty description.
		default:
			break;
		}
		return description;
	}

	public string currentDesc (int index)
	{
		string description = string.Empty;
		switch (index) {
		case 1000:
			description = string.Format (TxtReader.LocalString("skillitem_desc"), Factory.mountSkills [index].skillValue, Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			break;
		case 1001:
			description = string.Format (TxtReader.LocalString("skillitem_desc2"), Factory.mountSkills [index].skillValue, Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			break;
		case 1002:
			// Unlike the other cases, levels above 10 compute the value from count rather than
			// reading skillValue.
			if (count > 10)
			{
				description = string.Format (TxtReader.LocalString("skillitem_desc31"), Factory.mountSkills [index].GetSkillValue (count) * 100, Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			} else {
				description = string.Format (TxtReader.LocalString("skillitem_desc32"), Factory.mountSkills [index].skillValue * 100, Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			}
			break;
		case 1003:
			description = string.Format (TxtReader.LocalString("skillitem_desc4"), Factory.mountSkills [index].skillValue, Factory.mountSkills [index].duration, Factory.mountSkills [index].timeCost);
			break;
		case 1004:
			description = string.Format (TxtReader.LocalString("skillitem_desc5"), Factory.mountSkills [index].level > 0 ? Factory.mountSkills [index].timeCost : 600);
			break;
		case 1005:
			description = string.Format (TxtReader.LocalString("skillitem_desc6"), Factory.mountSkills [index].level > 0 ? Factory.mountSkills [index].timeCost : 600);
			break;
		default:
			break;
		}
		return description;

	}

	void Start () 
	{
		
	}
    
	void Update () 
	{
	
	}
}
