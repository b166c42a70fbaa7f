namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Delegate taking an id, a double progress value and a callback that receives a bool.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
