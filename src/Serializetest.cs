/*
 * Holds an array of three-int structs; Serializable lets Unity show and save them in the
 * inspector.
 */
using UnityEngine;

public class Serializetest : MonoBehaviour {
    
    public Test[] TestEx;

    [System.Serializable]
    public struct Test
    {
        public int One;
        public int Two;
        public int Three;
    }
}
