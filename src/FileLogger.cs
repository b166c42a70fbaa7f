using System.IO;
using System.Text;
using UnityEngine;

public class FileLogger : Singleton<FileLogger>, ILogger
{
	const string quote = "\"";
	const string separator = "\",\"";
	const string lineEnding = "<br /> \r\n";
	const string mailto = "support@studio.example";

	StreamWriter SW;
	string sender;
	bool HasError = false;
	bool Sended = false;
	private StringBuilder builder;

	protected void InitOnAwake()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDestroy()
	{
		if (SW != null)
		{
			SW.Close();
		}
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		// After the first error has been sent, all later logs are dropped. Messages matching these
		// substrings are filtered out as noise.
		if (((HasError && Sended) || logString.Contains("listener") || logString.Contains("GI") || logString.Contains("Layout") || logString.Contains("UnityEngine.NavMeshAgent")))
		{
			return;
		}
		if (type == LogType.Log || type == LogType.Warning)
		{
			stackTrace = string.Empty;
			if (logString.Contains("color") && logString.Contains(" "))
			{
				// Messages containing "color" and a space are split at the first space, and the
				// first word becomes the sender.
				sender = logString.Substring(0, logString.IndexOf(" "));
				logString = logString.Substring(logString.IndexOf(" ") + 1);
			}
			else
			{
				sender = string.Empty;
			}
		}
		else if (type == LogType.Assert || type == LogType.Exception || type == LogType.Error)
		{
			// Errors mentioning [EGL] or GLSL do not set HasError, and they keep the previous
			// sender.
			if (!logString.Contains("[EGL]") && !logString.Contains("GLSL"))
			{
				sender = type.ToString();
				HasError = true;
			}
		}
		WriteLog(sender, separator, logString, separator, stackTrace);
		if (HasError && !Sended)
		{
			Sended = true;
			// The writer must be closed before SendLog reads the same file back; the next write
			// opens it again.
			SW.Close();
			SW = null;
			SendLog();
		}
	}

    public void SendLog()
    {
		// This reads back the whole CSV and sends it as a single analytics event label.
		string[] parts = File.ReadAllLines(Application.persistentDataPath + "/Log.csv");
		string body = "I have an Error - see my log below:<br /> \r\n<br /> \r\n";
		foreach (string part in parts)
		{
			body += part + lineEnding;
		}
		Singleton<Dispather>.GetInstance().Analytics.SendEvent("Crash", "Error Message", body);
	}

	public void WriteLog(params object[] input)
	{
		if (SW == null)
		{
			// The file is opened on first write and overwrites any Log.csv from an earlier run;
			// once the error log has been sent it is opened again for appending.
			SW = new StreamWriter(Application.persistentDataPath + "/Log.csv", Sended);
		}
		builder = builder ?? new StringBuilder(256);
		builder.Length = 0;
		// Each row is one quoted CSV record of the form "time","sender","message","trace".
		builder.Append(quote);
		builder.Append(System.DateTime.Now.ToString());
		builder.Append(separator);
		for (int i = 0; i < input.Length; i++)
		{
			builder.Append(input[i]);
		}
		builder.Append(quote);
		SW.WriteLine(builder);
	}
}
