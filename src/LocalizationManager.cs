using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Texts of the current language, read from Resources/Localization.json:
/// { "English": { "font": "...", "freshmanFont": "...", "strings": { key: text } }, "German": ... }.
/// The first language is the default and the fallback for keys another language lacks. The chosen
/// language is kept in the preference "Language".
/// </summary>
public class LocalizationManager : SingletonBase<LocalizationManager>
{
	public const string LanguagePref = "Language";

	/// <summary>
	/// Raised after the language changed, so visible labels fetch their text again.
	/// </summary>
	public static event Action LanguageChanged;

	class Language
	{
		public string name;
		public string font;
		public string freshmanFont;
		public Dictionary<string, string> strings = new Dictionary<string, string>();
	}

	List<Language> _languages = new List<Language>();
	Language _current;
	Dictionary<string, Font> _fonts = new Dictionary<string, Font>();

	protected override void OnAwake()
	{
		ReadLanguages();
		_current = FindLanguage(PlayerPrefs.GetString(LanguagePref, string.Empty)) ?? _languages[0];
	}

	void ReadLanguages()
	{
		TextAsset file = Resources.Load<TextAsset>("Localization");
		using (JsonDocument doc = JsonDocument.Parse(file.text))
		{
			foreach (JsonProperty lang in doc.RootElement.EnumerateObject())
			{
				Language language = new Language();
				language.name = lang.Name;
				language.font = lang.Value.GetProperty("font").GetString();
				language.freshmanFont = lang.Value.GetProperty("freshmanFont").GetString();
				foreach (JsonProperty s in lang.Value.GetProperty("strings").EnumerateObject())
				{
					language.strings[s.Name] = s.Value.GetString();
				}
				_languages.Add(language);
			}
		}
	}

	Language FindLanguage(string name)
	{
		foreach (Language l in _languages)
		{
			if (string.Equals(l.name, name, StringComparison.OrdinalIgnoreCase))
				return l;
		}
		return null;
	}

	public string GetCurrentLanguage()
	{
		return _current.name;
	}

	/// <summary>
	/// The language after the current one, back to the first after the last.
	/// </summary>
	public string GetNextLanguage()
	{
		int index = _languages.IndexOf(_current);
		return _languages[(index + 1) % _languages.Count].name;
	}

	/// <summary>
	/// Switches to the named language, remembers it and tells the labels. An unknown name keeps the
	/// current language.
	/// </summary>
	public void LoadLanguage(string language)
	{
		Language next = FindLanguage(language);
		if (next == null)
		{
			Debug.LogError("Unknown language: " + language);
			return;
		}
		_current = next;
		PlayerPrefs.SetString(LanguagePref, next.name);
		if (LanguageChanged != null)
			LanguageChanged();
	}

	/// <summary>
	/// The text for key in the current language, else in the default language. An empty key gives
	/// an empty text; a key found nowhere is returned as it is, so the gap shows.
	/// </summary>
	public string GetString(string key)
	{
		if (string.IsNullOrEmpty(key))
			return string.Empty;
		string text;
		if (_current.strings.TryGetValue(key, out text))
			return text;
		if (_languages[0].strings.TryGetValue(key, out text))
			return text;
		Debug.LogError("Missing localization key: " + key);
		return key;
	}

	/// <summary>
	/// The text for key with its placeholders {0}, {1}, ... replaced by args in order.
	/// </summary>
	public string GetFormattedString(string key, params string[] args)
	{
		string text = GetString(key);
		if (args == null || args.Length == 0)
			return text;
		try
		{
			return string.Format(text, (object[])args);
		}
		catch (FormatException)
		{
			// A text with more placeholders than arguments keeps the ones it cannot fill.
			for (int i = 0; i < args.Length; i++)
				text = text.Replace("{" + i + "}", args[i]);
			return text;
		}
	}

	public Font GetCurrentFontFamily()
	{
		return GetFont(_current.font);
	}

	/// <summary>
	/// The display font of headings; a language whose letters it lacks names its own font there.
	/// </summary>
	public Font GetFreshmanFont()
	{
		return GetFont(_current.freshmanFont);
	}

	Font GetFont(string path)
	{
		Font font;
		if (!_fonts.TryGetValue(path, out font) || font == null)
		{
			font = Resources.Load<Font>(path);
			_fonts[path] = font;
		}
		return font;
	}
}
