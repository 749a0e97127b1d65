using System;
using UnityEngine;

/// <summary>
/// Names of localized assets: NAME_LANG + extension, for the device language when the game ships
/// assets in it, else English. Resources (sprites), audio (Resources "Sounds/") and the
/// StreamingAssets pages all ship in the languages listed below.
/// </summary>
public static class LocalizationHelper {

	private static readonly string[] shippedLanguages = { "en" };

	public static string GetLocalizedResourceName(string name, string extension){
		return name + "_" + GetLanguage() + extension;
	}

	public static string GetLocalizedAudioResourceName(string name){
		return GetLocalizedResourceName(name, string.Empty);
	}

	public static string GetLocalizedHtmlResourceName(string name, string extension){
		return GetLocalizedResourceName(name, extension);
	}

	/// <summary>
	/// The device language as a two letter code ("pt-BR" gives "pt").
	/// </summary>
	public static string GetDeviceLanguage(){
		string language = (PreciseLocale.GetLanguage() ?? string.Empty).ToLowerInvariant();
		int separator = language.IndexOfAny(new char[] { '-', '_' });
		return separator < 0 ? language : language.Substring(0, separator);
	}

	private static string GetLanguage(){
		string language = GetDeviceLanguage();
		return Array.IndexOf(shippedLanguages, language) < 0 ? "en" : language;
	}
}
