/*
 * Dispatches each serialized signal, in list order, through the shared Dispather instance when
 * ButtonPress is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonToSignal : MonoBehaviour {

    [SerializeField]
    private List<Signal> _signals;


    public void ButtonPress()
    {
        for(int i = 0; i < _signals.Count; i++)
        {
            Singleton<Dispather>.GetInstance().Signal.Dispatch(_signals[i]);
        }
    }
}
