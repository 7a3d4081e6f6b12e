/*
 * Holds translated strings per language, loaded from a Resources asset or a Google Sheets CSV
 * export. The CSV's first column is the key, and each later header cell names a language; T looks
 * keys up in CurrentLanguage.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class I18n
{
	public static bool Setupped = false;

	/// <summary>
	/// Splits on commas followed by an even number of quotes, so commas inside quoted fields stay:
	/// key,"a, b",c gives key, "a, b" and c.
	/// </summary>
	private static readonly string SPLIT_RE = ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";

	private static readonly string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";

	private static readonly char[] TRIM_CHARS = { '\"' };

	public static Dictionary<string, Dictionary<string, string>> LangKeyValue;

	public static string CurrentLanguage;

	public static string T(params string[] values)
	{
		if (!Setupped)
			throw new Exception("I18n not setupped");

		if (values == null || values.Length == 0)
		{
			Debug.Log("Calling T with null/empty argument");
			return "NULL";
		}

		// CurrentLanguage must be a header language. An unknown key is returned unchanged, and
		// only values[1] is used, replacing every %% in the translation.
		if (LangKeyValue[CurrentLanguage].ContainsKey(values[0]))
		{
            if (values.Length == 1)
            {
                return LangKeyValue[CurrentLanguage][values[0]];
            } else {
                return LangKeyValue[CurrentLanguage][values[0]].Replace("%%", values[1]);
            }
		}
		else
		{
            return values[0];
		}
	}

    public static void T(params TextMeshProUGUI[] labels)
    {
        foreach(TextMeshProUGUI label in labels)
        {
            if(label == null)
            {
                Debug.Log("I18n.T null TextMeshProUGUI label");
                continue;
            }
            // The label's current scene text serves as the key.
            label.text = T(label.text);
        }
    }

	public static void LoadCSV(string file)
	{
		Setupped = true;
		LoadCSVText( (Resources.Load(file) as TextAsset).text );
	}

	public static System.Collections.IEnumerator DownloadCSVCoroutine(string docId, bool saveAsset, string sheetId = null)
	{
		string url = "https://docs.google.com/spreadsheets/d/" + docId + "/export?format=csv";


		if (!string.IsNullOrEmpty(sheetId))
			url += "&gid=" + sheetId;

		var form = new WWWForm();

		using WWW download = new WWW(url, form);

		yield return download;

		// On error LoadCSVText is skipped, so earlier tables and Setupped stay as they were.
		if (!string.IsNullOrEmpty(download.error))
		{
			Debug.Log("Error downloading: " + download.error);
			yield break;
		}

		LoadCSVText(download.text);
		Setupped = true;

		if(saveAsset) {
			// Saves the raw download into Resources, where LoadCSV("I18n") can read it later.
			File.WriteAllText("Assets/Resources/I18n.csv", download.text);
		}
	}

	public static void LoadCSVText(string text)
	{
		LangKeyValue = new Dictionary<string, Dictionary<string, string>>();
		var lines = Regex.Split(text, LINE_SPLIT_RE);

		var header = Regex.Split(lines[0], SPLIT_RE);

		bool first = false;

		// skip key field
		foreach (string lang in header)
		{
			if (!first)
			{
				first = true;
				continue;
			}

			Dictionary<string, string> dicionario = new Dictionary<string, string>();

			LangKeyValue[lang] = dicionario;
		}

		for (int i = 1; i < lines.Length; i++)
		{
			var line = lines[i];

			var fields = Regex.Split(line, SPLIT_RE);

			// Rows with an empty key, such as blank lines, are skipped. A row shorter than the
			// header leaves the missing languages without that key, and a repeated key overwrites
			// the earlier one.
			if (fields.Length == 0 || fields[0] == "")
				continue;

			string key = fields[0];

			for (int j = 1; j < header.Length && j < fields.Length; j++)
			{
				string lang = header[j];

				Dictionary<string, string> dict = LangKeyValue[lang];

				string text_j = fields[j];

				// Strips outer quotes and backslashes and turns <br> into a newline: "Hi<br>there"
				// becomes Hi, a line break, there.
				text_j = text_j.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "").Replace("<br>", "\n");

				dict[key] = text_j;
			}
		}
	}
}
