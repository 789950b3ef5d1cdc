/*
 * Derives locale codes from Unity's Application.systemLanguage by looking it up in a fixed table
 * of language-region strings such as "fr-FR". LanguageName returns the whole string,
 * TwoLetterISOLanguageName returns the part before the hyphen, and TwoLetterISORegionName returns
 * the part after it. A system language with no table entry yields "xx-XX", "xx" or "XX".
 * PackageName is a constant and does not use the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentInfo
{
	public static string PackageName {
		get { return "com.melrarel.games.solitaire.android"; }
	}

	public static string TwoLetterISORegionName {
		get {
			// For example, French maps to "fr-FR", which splits into ["fr", "FR"], so this returns
			// "FR". Every table value therefore needs a hyphen, or split[1] throws.
			if (LanguageDict.ContainsKey (Application.systemLanguage)) {
				string value = LanguageDict [Application.systemLanguage] ;
				string[] split = value.Split ('-');
				return split [1];
			}
			return "XX";
		}
	}

	public static string TwoLetterISOLanguageName {
		get {
			if (LanguageDict.ContainsKey (Application.systemLanguage)) {
				string value = LanguageDict [Application.systemLanguage];
				string[] split = value.Split ('-');
				return split [0];
			}
			return "xx";
		}
	}

	
	public static string LanguageName {
		get {
			if (LanguageDict.ContainsKey (Application.systemLanguage)) {
				return LanguageDict [Application.systemLanguage];
			}
			return "xx-XX"; 
		}
	}

	/// <summary>
	/// Unknown maps to the same "xx-XX" the properties use as their fallback, so an unknown
	/// language and an unmapped one give identical results.
	/// </summary>
	static readonly Dictionary<SystemLanguage, string> LanguageDict = new Dictionary<SystemLanguage, string> {
		{ SystemLanguage.Afrikaans, "af-ZA" },
		{ SystemLanguage.Arabic, "ar-EG" },
		{ SystemLanguage.Basque, "eu-ES" },
		{ SystemLanguage.Belarusian, "be-BY" },
		{ SystemLanguage.Bulgarian, "bg-BG" },
		{ SystemLanguage.Catalan, "ca-ES" },
		{ SystemLanguage.Chinese, "zh-CN" },
		{ SystemLanguage.Czech, "cs-CZ" },
		{ SystemLanguage.Danish, "da-DK" },
		{ SystemLanguage.Dutch, "nl-NL" },
		{ SystemLanguage.English, "en-US" },
		{ SystemLanguage.Estonian, "et-EE" },
		{ SystemLanguage.Faroese, "fo-FO" },
		{ SystemLanguage.Finnish, "fi-FI" },
		{ SystemLanguage.French, "fr-FR" },
		{ SystemLanguage.German, "de-DE" },
		{ SystemLanguage.Greek, "el-GR" },
		{ SystemLanguage.Hebrew, "he-IL" },
		{ SystemLanguage.Hungarian, "hu-HU" },
		{ SystemLanguage.Icelandic, "is-IS" },
		{ SystemLanguage.Indonesian, "id-ID" },
		{ SystemLanguage.Italian, "it-IT" },
		{ SystemLanguage.Japanese, "ja-JP" },
		{ SystemLanguage.Korean, "ko-KR" },
		{ SystemLanguage.Latvian, "lv-LV" },
		{ SystemLanguage.Lithuanian, "lt-LT" },
		{ SystemLanguage.Norwegian, "nb-NO" },
		{ SystemLanguage.Polish, "pl-PL" },
		{ SystemLanguage.Portuguese, "pt-PT" },
		{ SystemLanguage.Romanian, "ro-RO" },
		{ SystemLanguage.Russian, "ru-RU" },
		{ SystemLanguage.SerboCroatian, "un-UN" },
		{ SystemLanguage.Slovak, "sk-SK" },
		{ SystemLanguage.Slovenian, "sl-SI" },
		{ SystemLanguage.Spanish, "es-ES" },
		{ SystemLanguage.Swedish, "sv-SE" },
		{ SystemLanguage.Thai, "th-TH" },
		{ SystemLanguage.Turkish, "tr-TR" },
		{ SystemLanguage.Ukrainian, "uk-UA" },
		{ SystemLanguage.Vietnamese, "vi-VN" },
        { SystemLanguage.Unknown, "xx-XX" },     
	};
}
