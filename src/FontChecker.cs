/*
 * Whenever enabled, swaps every child Text, inactive ones included, to the dyslexic or default
 * font from shared settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontChecker : MonoBehaviour
{
    private void OnEnable()
    {
        foreach (Text t in GetComponentsInChildren<Text>(true))
        {
            if (PersistentSettings.dyslexicFontEnabled)
            {
                t.font = PersistentSettings.dyslexicFont;
            }
            else
            {
                t.font = PersistentSettings.defaultFont;
            }
        }
    }
}
