/*
 * Holds one random event's data. It is open once the mountain keyed by mlevelLimit is passed, and
 * its sprite name is derived from eventType and level.
 */
using UnityEngine;

public class RandomEventInfo : MonoBehaviour
{
	public int eventID;

	public string eventType;

	public int level;

	public int weight;

	public int count;

	public int mlevelLimit;

	public bool openState
	{
		get
		{
			if (Factory.mountains != null)
			{
				// Returns false if Factory.mountains is null. Otherwise it looks up mlevelLimit as
				// a key of Factory.mountains.
				return Factory.mountains[mlevelLimit].passed;
			}
			return false;
		}
	}

	public string spriteName
	{
		get
		{
			if (eventType == "coin")
			{
				return "70000";
			}
			if (eventType == "building")
			{
				if (level < 10)
				{
					// Levels below 10 are padded with a zero: level 3 gives "20300" and level 12
					// gives "21200".
					return string.Format("20{0}00", level);
				}
				return string.Format("2{0}00", level);
			}
			return "20610";
		}
	}
}
