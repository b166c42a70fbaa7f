/*
 * Streams log entries to a remote listener over Unity's legacy networking. InitOnAwake hooks the
 * Unity log callback and starts connecting, with host and port read from environment variables.
 * Every log message and its stack trace then pass through WriteLog, which joins the arguments into
 * one string and sends it as a DebugMessage. Queued entries go out in order, ahead of the current
 * one, on the first write that finds the client connected.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Text;

public class NetworkLogger : Singleton<NetworkLogger>, ILogger
{
    public class DebugMsgType
    {
        public static short DebugMsg = 48;
    }

    /// <summary>
    /// Carries one string. Serialize and Deserialize must write and read that single field the same
    /// way.
    /// </summary>
    public class DebugMessage : MessageBase
    {
        public string logentry;

        override public void Serialize(NetworkWriter writer)
        {
            writer.Write(logentry);
        }

        override public void Deserialize(NetworkReader reader)
        {
            logentry = reader.ReadString();
        }
    }

    private StringBuilder builder;
    private NetworkClient client = new NetworkClient();
    private List<string> pending = new List<string>();
    /// <summary>
    /// One message object is reused for every send by overwriting logentry.
    /// </summary>
    private DebugMessage message = new DebugMessage();
    private void InitOnAwake()
    {
        Application.logMessageReceived += HandleLog;
        // The connect call runs asynchronously, so early logs are queued in pending until
        // isConnected becomes true.
        client.Connect(System.Environment.GetEnvironmentVariable("NETWORK_LOGGER_HOST") ?? "192.168.1.50", int.Parse(System.Environment.GetEnvironmentVariable("NETWORK_LOGGER_PORT") ?? "7777"));
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        WriteLog(logString, stackTrace);
    }

    public void WriteLog(params object[] input)
    {
        builder = builder ?? new StringBuilder(256);
        builder.Length = 0;
        for (int i = 0; i < input.Length; i++)
        {
            builder.Append(input[i]);
        }
        if (client.isConnected)
        {
            if (pending.Count > 0)
            {
                for (int i = 0; i < pending.Count; i++)
                {
                    message.logentry = pending[i];
                    client.Send(DebugMsgType.DebugMsg, message);
                }
                pending.Clear();
            }
            message.logentry = builder.ToString();
            client.Send(DebugMsgType.DebugMsg, message);
        }
        else
        {
            // When not connected, entries build up in pending with no upper bound.
            pending.Add(builder.ToString());
        }
    }

    /// <summary>
    /// Entries go out as they are written, so there is nothing left to send here.
    /// </summary>
    public void SendLog()
    {
    }
}
