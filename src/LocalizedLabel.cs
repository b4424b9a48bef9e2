/*
 * Keeps a UI Text showing the localized string for localizationKey, with optional format
 * arguments. It applies the font and text again whenever LocalizationManager raises
 * LanguageChanged while the label is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedLabel : MonoBehaviour {

    public string localizationKey;
    public bool UseFreshmanFont = false;
    
    /// <summary>
    /// Set in Start, and SetText does nothing until then, so a SetKey call or a language change
    /// before Start only stores the key and Start renders it.
    /// </summary>
    LocalizationManager _lman;
    
    string[] localizationReplaceStrings;
    
    Text _text;
    void Start()
    {
        _lman = LocalizationManager.Instance;
        _text = GetComponent<Text>();
        SetText();
    }
    
    void OnEnable()
    {
        LocalizationManager.LanguageChanged += SetText;
    }
    
    void OnDisable()
    {
        // Unsubscribing here stops the static event from calling labels that are disabled or
        // destroyed.
        LocalizationManager.LanguageChanged -= SetText;
    }
    
    public void SetKey(string key)
    {
        localizationKey = key;
        
        // Clearing the arguments stops a previous formatted key's values from being applied to the
        // new key.
        localizationReplaceStrings = null;
        
        SetText();
    }
    
    public void SetKey(string key, string[] localizationReplaceStrings)
    {
        localizationKey = key;
        
        this.localizationReplaceStrings = localizationReplaceStrings;
        
        SetText();
    }
    
    
    void SetText()
    {
        if(_lman == null) return;
        // The font is set again on every update, so a language switch can also switch the font.
        if (UseFreshmanFont)
        {
            _text.font = _lman.GetFreshmanFont();
        }
        else
        {
            _text.font = _lman.GetCurrentFontFamily();
        }

        if(localizationReplaceStrings != null)
        {
            _text.text = _lman.GetFormattedString(localizationKey, localizationReplaceStrings);
        }
        else
        {
            _text.text = _lman.GetString(localizationKey);     
        }
    }
}
