/*
 * Chooses one of four interface languages, translates text for it and keeps a running log of what
 * happened. Initialize must run first: a language number saved in a file under AppPaths.GetDataFolder()
 * takes precedence, and without a usable one the current UI culture decides. Translate adds a
 * per-language suffix to a key to name a resource, and TranslateForm applies the results through
 * Tag keys. Failures are appended to the log rather than thrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

internal static class Localizer
{
	/// <summary>
	/// Values 0–3 are the only ones a saved file may select. UNKNOWN is the state before
	/// Initialize, and both it and TOTAL_LANGUAGES take the same default suffix as ENGLISH in
	/// GetLanguageSuffix.
	/// </summary>
	public enum Language
	{
		ENGLISH = 0,
		SPANISH = 1,
		GERMAN = 2,
		FRENCH = 3,
		TOTAL_LANGUAGES = 4,
		UNKNOWN = 5
	}

	private static Language currentLanguage = Language.UNKNOWN;

	private static string log = StringLookup.GetString(-1377269861) + Environment.NewLine;

	public static Language GetCurrent()
	{
		return currentLanguage;
	}

	public static void SetCurrent(Language language)
	{
		currentLanguage = language;
	}

	/// <summary>
	/// Returns everything logged so far and resets the log to its header line, so each call sees
	/// only entries added since the previous one.
	/// </summary>
	public static string ReadLog()
	{
		string result = log;
		log = StringLookup.GetString(-1377269861) + Environment.NewLine;
		return result;
	}

	private static string GetLanguageSuffix()
	{
		string result = string.Empty;
		switch (currentLanguage)
		{
		case Language.SPANISH:
			result = StringLookup.GetString(-1377269829);
			break;
		case Language.GERMAN:
			result = StringLookup.GetString(-1377269855);
			break;
		case Language.FRENCH:
			result = StringLookup.GetString(-1377269801);
			break;
		default:
			result = StringLookup.GetString(-1377269795);
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns an empty string when the lookup throws. TranslateForm keeps a control's old text
	/// whenever the result is null or empty.
	/// </summary>
	public static string Translate(string key)
	{
		string result = string.Empty;
		try
		{
			result = ResourceStrings.GetResourceManager().GetString(key + StringLookup.GetString(-1377281561) + GetLanguageSuffix());
		}
		catch (Exception ex)
		{
			log = log + StringLookup.GetString(-1377279292) + ex.ToString() + Environment.NewLine;
		}
		return result;
	}

	/// <summary>
	/// The first match wins, checked in the order Spanish, German, French; anything else, or an
	/// exception, gives ENGLISH. Initialize ignores the return value because the field is already
	/// set.
	/// </summary>
	private static Language DetectFromCulture()
	{
		try
		{
			CultureInfo currentUICulture = CultureInfo.CurrentUICulture;
			if (currentUICulture.EnglishName.Contains(StringLookup.GetString(-1377265711)))
			{
				currentLanguage = Language.SPANISH;
			}
			else if (currentUICulture.EnglishName.Contains(StringLookup.GetString(-1377265725)))
			{
				currentLanguage = Language.GERMAN;
			}
			else if (currentUICulture.EnglishName.Contains(StringLookup.GetString(-1377265676)))
			{
				currentLanguage = Language.FRENCH;
			}
			else
			{
				currentLanguage = Language.ENGLISH;
			}
			log = log + StringLookup.GetString(-1377269821) + currentLanguage.ToString() + StringLookup.GetString(-1377277305) + currentUICulture.EnglishName + StringLookup.GetString(-1377288293) + Environment.NewLine;
		}
		catch (Exception ex)
		{
			currentLanguage = Language.ENGLISH;
			log = log + StringLookup.GetString(-1377279292) + ex.ToString() + Environment.NewLine;
		}
		return currentLanguage;
	}

	internal static void TranslateForm(Form form)
	{
		try
		{
			if (form.Tag != null)
			{
				string text = Translate(form.Tag.ToString());
				if (!string.IsNullOrEmpty(text))
				{
					form.Text = text;
				}
			}
			// Only the form's direct children are visited, so controls inside containers keep
			// their text. An exception stops the loop for the remaining controls.
			foreach (Control control in form.Controls)
			{
				if ((control is Label || control is TextBox || control is Button || control is CheckBox) && control.Tag != null)
				{
					string translated = Translate(control.Tag.ToString());
					if (!string.IsNullOrEmpty(translated))
					{
						control.Text = translated;
					}
				}
			}
		}
		catch (Exception ex)
		{
			log = log + StringLookup.GetString(-1377279292) + ex.ToString() + Environment.NewLine;
		}
	}

	internal static void SaveLanguage()
	{
		try
		{
			string text = Path.Combine(AppPaths.GetDataFolder(), StringLookup.GetString(-1377269780));
			// Stores the enum's number. UNKNOWN would store 5, which LoadLanguage rejects, so the
			// next start falls back to culture detection.
			File.WriteAllText(text, ((int)currentLanguage).ToString());
			log = log + StringLookup.GetString(-1377270783) + text + StringLookup.GetString(-1377278306) + currentLanguage.ToString() + Environment.NewLine;
		}
		catch (Exception ex)
		{
			log = log + StringLookup.GetString(-1377279292) + ex.ToString() + Environment.NewLine;
		}
	}

	private static bool LoadLanguage()
	{
		bool result = false;
		try
		{
			string text = Path.Combine(AppPaths.GetDataFolder(), StringLookup.GetString(-1377269780));
			if (File.Exists(text))
			{
				string array = File.ReadAllLines(text)[0];
				if (!string.IsNullOrEmpty(array))
				{
					int num = Convert.ToInt32(array);
					if (num >= 0 && num < 4)
					{
						currentLanguage = (Language)num;
						result = true;
						log = log + StringLookup.GetString(-1377270746) + text + StringLookup.GetString(-1377277305) + currentLanguage.ToString() + StringLookup.GetString(-1377288293) + Environment.NewLine;
					}
				}
				else
				{
					log = log + StringLookup.GetString(-1377270715) + text + StringLookup.GetString(-1377277305) + currentLanguage.ToString() + StringLookup.GetString(-1377288293) + Environment.NewLine;
				}
			}
		}
		catch (Exception ex)
		{
			currentLanguage = Language.ENGLISH;
			log = log + StringLookup.GetString(-1377279292) + ex.ToString() + Environment.NewLine;
		}
		return result;
	}

	internal static void Initialize()
	{
		if (!LoadLanguage())
		{
			DetectFromCulture();
		}
	}
}
