using System;

/// <summary>
/// Adds and removes Action listeners per Signal, dispatches a Signal, and cleans up its dictionary.
/// </summary>
public interface ISignals
{
    void AddListener (Signal signal, Action listener);
	void RemoveListener (Signal signal, Action listener);
	void RemoveAllListeners (Signal signal);
	void Dispatch (Signal signal);
	void CleanupDictionary ();
}
