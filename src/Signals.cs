/*
 * Keeps, for each Signal value, an ordered list of parameterless callbacks and runs them when that
 * signal is dispatched. AddListener creates a signal's list on first use and skips duplicates,
 * while RemoveListener and RemoveAllListeners edit that list. Dispatch logs the signal, runs a
 * snapshot of its list in order, and if it met a null entry it then purges nulls from every list.
 */
using System;
using System.Collections.Generic;

public class Signals :  Singleton<Signals> , IDestroyable, ISignals
{
	/// <summary>
	/// Maps each signal to its listeners in the order they were added; a key stays in the map after
	/// its list is emptied.
	/// </summary>
	private Dictionary<Signal, List<Action>> _signalsDictionary = new Dictionary<Signal, List<Action>>();
    private bool isDirty;
	public void AddListener (Signal signal, Action listener)
	{
		if(listener == null)return;
		if (!_signalsDictionary.ContainsKey(signal))
		{
			_signalsDictionary.Add (signal, new List<Action>());
		}
        if (_signalsDictionary[signal].Contains(listener))
            return;
		_signalsDictionary[signal].Add(listener);
	}

	public void RemoveListener (Signal signal, Action listener)
	{
		if(listener == null)return;
		if (!_signalsDictionary.ContainsKey(signal))
			return;

		_signalsDictionary[signal].RemoveAll(query=>query == listener);
	}

	public void RemoveAllListeners(Signal signal){
		if (!_signalsDictionary.ContainsKey(signal))
			return;

		_signalsDictionary[signal].Clear();
	}

	public void Dispatch (Signal signal)
	{
		Singleton<Dispather>.GetInstance().Logger.WriteLog("Dispatch ", signal.ToString());
        // Reset on each call so that only nulls met in this round trigger a cleanup.
        isDirty = false;
		if (!_signalsDictionary.ContainsKey(signal))
			return;

		// A copy: a listener that removes itself while called shifts no other out of this round.
		List<Action> listeners = new List<Action>(_signalsDictionary[signal]);
		for(int i = 0 ; i < listeners.Count; i++)
		{

            if (listeners[i] != null)
                listeners[i]();
            else
                isDirty = true;
		}
        if (isDirty)
            CleanupDictionary();
	}

    public void CleanupDictionary()
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Signal Dictionary is dirty");
        foreach (var signalsList in _signalsDictionary)
        {
            signalsList.Value.RemoveAll(query => query == null);
        }
    }
}
