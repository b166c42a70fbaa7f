/*
 * Forwards analytics calls to Unity Analytics custom events named after the view or action.
 * Category is dropped, and a label becomes the value keyed by the action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalytics : Singleton<UnityAnalytics>, IAnalytics
{
	public void Init()
	{
	}

	public void SendView(string viewName)
	{
		Analytics.CustomEvent(viewName, null);
	}

	public void SendEvent(string category, string action)
	{
		Analytics.CustomEvent(action, null);
	}

	public void SendEvent(string category, string action, string label)
	{
		Analytics.CustomEvent(action, new Dictionary<string, object> { { action, label } });
	}
}
