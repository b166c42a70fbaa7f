/*
 * Singleton holding a Player reference; Start calls an empty Awakener.
 */
using UnityEngine;

public class GameController : Singleton<GameController>
{
    public GameObject Player;

    void Start()
    {
        Awakener();
    }


    private void Awakener() {

    }
}
