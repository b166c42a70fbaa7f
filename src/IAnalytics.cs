/// <summary>
/// Analytics contract: initialization, screen views, and events with an optional label.
/// </summary>
public interface IAnalytics
{
    void Init();
    void SendView(string viewName);
    void SendEvent(string category, string action);
    void SendEvent(string category, string action, string label);
}
