/*
 * Sends a custom Unity Analytics event whose six parameters are registered in Start and
 * overwritten on each Dispatch. Destroying the component dispatches the event once with fixed
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class MyCustomAnalyticsEvent : MonoBehaviour
{
	private const string Name = "my_custom_event";

	private Dictionary<string, object> parameters = new Dictionary<string, object>();

	private void Start()
	{
		parameters.Add("character_class", "Unknown");
		parameters.Add("health", 0);
		parameters.Add("xp", 0);
		parameters.Add("world_x", 0);
		parameters.Add("world_y", 0);
		parameters.Add("world_z", 0);
	}

	private void OnDestroy()
	{
		Dispatch("cat", 10, 10, Vector3.zero);
	}

	/// <summary>
	/// Returns true only when Analytics.CustomEvent reports Ok, and false for any other result.
	/// Position components are stored as floats, while health and xp stay ints.
	/// </summary>
	public bool Dispatch(string characterClass, int health, int experience, Vector3 location)
	{
		parameters["character_class"] = characterClass;
		parameters["health"] = health;
		parameters["xp"] = experience;
		parameters["world_x"] = location.x;
		parameters["world_y"] = location.y;
		parameters["world_z"] = location.z;
		if (Analytics.CustomEvent(Name, parameters) == AnalyticsResult.Ok)
		{
			return true;
		}
		return false;
	}
}
