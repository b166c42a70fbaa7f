/*
 * Placeholder native layer: both app properties return the same fixed string, and mail, dialogs
 * and messages are only written to the Unity log. The dialog callbacks are not invoked.
 */
using System;
using UnityEngine;

public class DummyNativeWrapper : Singleton<DummyNativeWrapper>, INativeWrapper
{
	public string AppName
	{
		get
		{
			return "Standalone";
		}
	}
	public string AppCode
	{
		get
		{
			return "Standalone";
		}
	}

	public void SendMail(string caption, string message, string subject, string mailto)
	{
		Debug.Log("Mail sent");
	}

	public void RequestAppiInfo()
	{
	}

	public void ShowDialog(string title, string message, string ok, string cancel, Action OnOK = null, Action OnCancel = null)
	{
		Debug.Log("Show dialogue " + title + message);
	}

	public void ShowMessage(string title, string message)
	{
		Debug.Log("Show Message " + title + " " + message);
	}
}
