/*
 * A Text subclass that replaces its font with the current localization font once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : UnityEngine.UI.Text
{
    protected override void Start()
    {
        base.Start();
        font = LocalizationManager.Instance.GetCurrentFontFamily();
    }
}
