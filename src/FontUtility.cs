/*
 * Sets a Text component's font to the Cyrillic font for language code "ru", otherwise to the
 * standard font, on enable or on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontUtility : MonoBehaviour
{
    public Font standardFont;
    public Font cyrillicFont;
    Text textfield;

    void OnEnable()
    {
        SetupFont();
    }

    void GetTextField()
    {
        // Caches the lookup so later calls skip GetComponent.
        if (textfield == null)
            textfield = GetComponent<Text>();
    }

    public void SetupFont()
    {
        GetTextField();
        if (textfield == null)
            return;

        if (I2.Loc.LocalizationManager.CurrentLanguageCode.Equals("ru"))
        {
            // An unassigned font leaves the current one unchanged.
            if (cyrillicFont != null && textfield.font != cyrillicFont)
                textfield.font = cyrillicFont;
        }
        else
        {
            if (standardFont != null && textfield.font != standardFont)
                textfield.font = standardFont;
        }
    }
}
