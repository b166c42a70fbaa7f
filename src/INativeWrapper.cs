/*
 * Native platform bridge: requests app info exposed as AppName and AppCode, sends mail, and shows
 * messages or dialogs with optional OK and cancel actions.
 */
using System;

public interface INativeWrapper
{
	void RequestAppiInfo ();
	string AppName { get; }
	string AppCode { get; }
	void SendMail (string caption, string message, string subject, string mailto);
	void ShowDialog (string title, string message, string ok, string cancel, Action OnOK = null, Action OnCancel = null);
	void ShowMessage (string title, string message);
}
