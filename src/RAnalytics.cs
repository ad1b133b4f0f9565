using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// The game's analytics events, sent through the analytics service.
/// </summary>
public static class RAnalytics
{
	public static void CustomEvent(string name)
	{
		CustomEvent(name, new Dictionary<string, object>());
	}

	public static void CustomEvent(string name, Dictionary<string, object> data)
	{
		Analytics.CustomEvent(name, data);
	}

	/// <summary>Sends the event only the first time it is raised on this device; false when already sent.</summary>
	public static bool CustomEventFirstTimeOnly(string name)
	{
		return CustomEventFirstTimeOnly(name, new Dictionary<string, object>());
	}

	public static bool CustomEventFirstTimeOnly(string name, Dictionary<string, object> data)
	{
		string key = "ANALYTICS_SENT_" + name;
		if (PlayerPrefs.GetInt(key, 0) == 1)
			return false;
		PlayerPrefs.SetInt(key, 1);
		CustomEvent(name, data);
		return true;
	}
}
