/*
 * Sorts the RandomEventInfo components on this GameObject by eventType into static lists. It then
 * copies the ones already open into currREI (coin and building) and sonEventList (all others),
 * which RandomReward draws from.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomEvent : MonoBehaviour
{
	private List<RandomEventInfo> coin = new List<RandomEventInfo>();

	private List<RandomEventInfo> building = new List<RandomEventInfo>();

	/// <summary>
	/// Any eventType other than "coin" or "building" ends up in this list.
	/// </summary>
	private List<RandomEventInfo> son = new List<RandomEventInfo>();

	/// <summary>
	/// Static, so it outlives this component. The first list stored under a key stays there for
	/// later adds.
	/// </summary>
	public static Dictionary<string, List<RandomEventInfo>> RandomeventDic = new Dictionary<string, List<RandomEventInfo>>();

	public static List<RandomEventInfo> currREI = new List<RandomEventInfo>();

	public static List<RandomEventInfo> sonEventList = new List<RandomEventInfo>();

	private void Awake()
	{
		RandomEventInfo[] components = transform.GetComponents<RandomEventInfo>();
		foreach (RandomEventInfo randomEventInfo in components)
		{
			if (randomEventInfo.eventType == "coin")
			{
				EventDicAdd("coin", coin, randomEventInfo);
			}
			else if (randomEventInfo.eventType == "building")
			{
				EventDicAdd("building", building, randomEventInfo);
			}
			else
			{
				EventDicAdd("son", son, randomEventInfo);
			}
		}
		checkCurrREI();
	}

	private void Start()
	{
	}

	private void EventDicAdd(string type, List<RandomEventInfo> pool, RandomEventInfo info)
	{
		if (!RandomeventDic.ContainsKey(type))
		{
			// Stores this component's own list the first time a type is seen. After that, events
			// are appended to whichever list is already stored, even if it came from an earlier
			// instance.
			RandomeventDic.Add(type, pool);
			RandomeventDic[type].Add(info);
		}
		else
		{
			RandomeventDic[type].Add(info);
		}
	}

	public static void checkCurrREI()
	{
		// Appends to currREI and sonEventList without clearing them first. An event is added only
		// if its openState is true at the moment of the call.
		foreach (string key in RandomeventDic.Keys)
		{
			foreach (RandomEventInfo item in RandomeventDic[key])
			{
				if (item.openState)
				{
					if (key == "son")
					{
						sonEventList.Add(item);
					}
					else
					{
						currREI.Add(item);
					}
				}
			}
		}
	}
}
