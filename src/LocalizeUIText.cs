/*
 * On Awake, treats the TextMeshProUGUI's current text as a localization ID and replaces it with
 * the looked-up string.
 */
using TMPro;
using UnityEngine;

public class LocalizeUIText : MonoBehaviour
{
    void Awake()
    {
        Localize();
    }

    void Localize()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();

        if (text)
        {
            text.text = Singleton<LocalizationManager>.GetInstance().Localize(text.text);
            return;
        }
    }
}
