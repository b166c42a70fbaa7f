/*
 * Declares an empty MonoBehaviour component; it imports GameSparks.Core but uses nothing from it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameSparks.Core;

public class ShopUI : MonoBehaviour

{
}
