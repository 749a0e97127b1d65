// Stand-in for the PreciseLocale plugin: the device language from the system culture.
using System.Globalization;

public static class PreciseLocale {
	// Two-letter code such as "en"; the invariant culture (no system language) counts as English.
	public static string GetLanguage () {
		CultureInfo c = CultureInfo.CurrentUICulture;
		return c.Name == "" ? "en" : c.TwoLetterISOLanguageName;
	}
}
