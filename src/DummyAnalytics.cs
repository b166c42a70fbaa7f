/*
 * Stands in for analytics by writing each call and its arguments to the Unity console with
 * Debug.Log. Nothing is sent anywhere, and Init only logs one line.
 */
using UnityEngine;
using UnityEngine.Analytics;
public class DummyAnalytics : Singleton<DummyAnalytics>, IAnalytics
{
		public void Init()
		{
				Debug.Log("Analytics inited");
		}

		public void SendView(string viewName)
		{
				Debug.Log("Analytics send view " + viewName);
		}

		public void SendEvent(string category, string action)
		{
				Debug.Log("Analytics send event " + action + " in " + category);
		}

		public void SendEvent(string category, string action, string label)
		{
				Debug.Log("Analytics send event " + action + " in " + category + " with " + label);
		}
}
