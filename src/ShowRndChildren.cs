/*
 * Activates one random child, drawing again until the index differs from LastSoundtrack in player
 * data. It then stores the index so the next run picks another child.
 */
using UnityEngine;

public class ShowRndChildren : MonoBehaviour
{
    void Start()
    {
        int rnd;
        do
        {
            rnd = Utils.RandomRange(0, transform.childCount - 1);
        }
        while (PlayerBinaryDataManager.PlayerData.LastSoundtrack == rnd);

        transform.GetChild(rnd).gameObject.SetActive(true);
        PlayerBinaryDataManager.PlayerData.LastSoundtrack = rnd;
    }
}
