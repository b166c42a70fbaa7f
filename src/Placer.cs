/*
 * ExecuteInEditMode makes this run in the editor too. It lays the objects in Array out on a grid
 * once, and again each time regenerate is cleared.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Placer : MonoBehaviour {

    public int size = 10;
    public GameObject[] Array;
    int i;
    int m;
    public bool regenerate;
    // Update is called once per frame
	void Update () {
        if (!regenerate)
        {
            i = 0; m = 0;
            foreach (GameObject go in Array)
            {
                // Columns are 2 units apart on x and rows 1 unit on z. With size 10, the object at
                // index 12 lands at x 4, z 1.
                go.transform.position = new Vector3(i * 2, 0, m * 1);
                i++;
                if (i >= size)
                {
                    i = 0; m++;
                }
            }

            regenerate = true;
        }
        	
	}
}
