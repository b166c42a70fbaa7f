/// <summary>
/// Logging contract: WriteLog takes any number of objects as params, and SendLog takes none.
/// </summary>
public interface ILogger
{
	void WriteLog(params object[] input);
	void SendLog();
}
