/*
 * Declares an empty MonoBehaviour component with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AllGoodsLoader : MonoBehaviour
{
}
