/*
 * Joins every argument into one reused StringBuilder, adds a blank line and prints the result.
 * SendLog does nothing.
 */
using UnityEngine;
using System.Text;
public class DebugLogger : Singleton<DebugLogger>, ILogger
{
	private StringBuilder builder;
    public void SendLog()
    {
    }
    
	public void WriteLog(params object[] input)
	{
		builder = builder ?? new StringBuilder(256);
		builder.Length = 0;
		for (int i = 0; i < input.Length; i++)
		{
			builder.Append(input[i]);
		}
		builder.Append("\n\n");
		print(builder.ToString());
	}
}
