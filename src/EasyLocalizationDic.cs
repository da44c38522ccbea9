/*
 * Holds localized strings loaded from CSV text, where the header row names the dictionary and its
 * languages and each later row gives a key followed by one value per language. parseCVS splits the
 * lines, ParseCsvRow splits the cells while keeping quoted commas, and parse stores each cell both
 * in the flat values list and in the per-language dictionaries. GetText finds a value by key row
 * and language column, using the default language when the requested one is not registered.
 * Lookups rely on the order in which keys and languages were added during parsing.
 */
using UnityEngine;
using System.Collections.Generic;

public class EasyLocalizationDic : ScriptableObject {
    public int HashCodeId;
    public string GetDicName;
    private string DefaultLanguage = "English";

    public List<string> languages;
    public List<string> keys;
    public List<string> values;

    public Dictionary<string, Dictionary<string, string>> dicLanguage;

    public EasyLocalizationDic() {
        this.dicLanguage = new Dictionary<string, Dictionary<string, string>> ();
        this.languages = new List<string> ();
        this.keys = new List<string> ();
        this.values = new List<string> ();

    }

    public void SetDefaultLanguage(string language) {
        this.DefaultLanguage = language;
    }

    public void parseCVS(string cvs) {

		string[] lines = cvs.Split('\n');

		for (int indexLine = 0; indexLine < lines.Length; indexLine++) {
            Debug.Log("> " + indexLine + ": " + lines[indexLine]);
			string line = lines[indexLine];
			string[] row = ParseCsvRow(line);
			for(int index=0;index<row.Length; index++){
                string value = row[index];
				parse(indexLine, index ,value);
			}
		}
	}

    
    /// <summary>
    /// Values are stored row by row, one per language for each key, so the flat index is keyIndex
    /// times the language count plus languageIndex. With English and Italiano registered, the key
    /// at position 2 in Italiano gives 2*2+1 = 5. A missing key with a found language gives a
    /// negative result, e.g. -1*2+1 = -1.
    /// </summary>
    private int getIndex(string language, string key) {
        int keyIndex = this.keys.IndexOf (key);
        int languageIndex = this.languages.IndexOf (language);

        if (languageIndex == -1) {
            languageIndex = this.languages.IndexOf (DefaultLanguage);
        }

        return (keyIndex * this.languages.Count) + languageIndex;
    }


    public bool ContainsLanguage(string language) {
        if (language == null)
            return false;

        return this.languages.IndexOf (language) != -1;
    }

    public bool Contains(string language, string key) {
        if (language == null || key == null)
            return false;

        return (this.getIndex (language, key) > -1);
    }

    public string GetText(string language, string key) {

        int index = this.getIndex (language, key);

        // Unknown entries come back as the key wrapped in markers, e.g. !-menu.play-!.
        if (index < 0 || index >= this.values.Count)
            return "!-" + key + "-!";

        return this.values [ index ];
    }

    /// <summary>
    /// Splits on every comma, then rejoins cells that began with a double quote until a cell ending
    /// in a quote closes the run, putting the commas back and dropping the quotes. For example
    /// a,"b,c",d gives a, then b,c, then d.
    /// </summary>
    private string[] ParseCsvRow(string r)
    {
        string[] cells = r.Split(',');
        List<string> row = new List<string>();
        bool quoted = false;
        string quotedCell = string.Empty;

        foreach (string s in cells)
        {
            if (quoted)
            {
                if (s.EndsWith("\""))
                {
                    string withoutQuote = s.Substring(0, s.Length - 1);
                    quotedCell += "," + withoutQuote;
                    row.Add(quotedCell);
                    quotedCell = string.Empty;
                    quoted = false;
                }
                else
                {
                    quotedCell += "," + s;
                }

                continue;
            }

            if (s.StartsWith("\"") && s.EndsWith("\"") && s != "\"")
            {
                // A cell ending in exactly two quotes, such as "x"", opens a quoted run instead of
                // being taken as a complete quoted cell, and it keeps its quote characters.
                if(s.EndsWith("\"\"") && !s.EndsWith("\"\"\"") && s != "\"\""){
                    quoted = true;
                    quotedCell = s;
                }else{
                    row.Add(s.Substring(1, s.Length - 2));
                }
                continue;
            }

            if (s.StartsWith("\"") && (!s.EndsWith("\"") || s == "\""))
            {
                quoted = true;
                quotedCell += s.Substring(1);
                continue;
            }

            row.Add(s);
        }
        return row.ToArray();
    }

    /// <summary>
    /// In the header row, the first cell names the dictionary and supplies HashCodeId, and later
    /// cells add languages; every header cell, the name included, also gets an empty dicLanguage
    /// entry. In other rows, the first cell appends a key and each later cell appends a value for
    /// the language at column minus one, under the latest key.
    /// </summary>
    private void parse(int line, int index, string value) {
        if (value == ",")
            return;

		if (line == 0) {
			if (index == 0) {
				//game.localization, English, Italiano
				GetDicName = value.Trim ();
                Debug.Log("init parse csv " + value);
				HashCodeId = GetDicName.GetHashCode();
			} else {
                Debug.Log("ADD language: " + value);
				languages.Add(value.Trim());
			}

            Debug.Log("register language " + value.Trim());
            dicLanguage.Add(value.Trim(), new Dictionary<string,string>());
		} else {
			if (index == 0) {
                keys.Add(value.Trim());
                Debug.Log("register key " + value);
			} else {
                string preProcessedValue = value;
                // Literal backslash-n and backslash-t sequences in the CSV become real newline and
                // tab characters before trimming.
                if(preProcessedValue.Contains("\\n")){
                    preProcessedValue = preProcessedValue.Replace("\\n", "\n");
                }
                if(preProcessedValue.Contains("\\t")){
                    preProcessedValue = preProcessedValue.Replace("\\t", "\t");
                }
                preProcessedValue = preProcessedValue.Trim();
                values.Add(preProcessedValue);
                string language = this.languages[index > 0 ? index - 1 : index];
                string key = this.keys[keys.Count-1];
                Debug.Log ("register value in " + language + " - " + key + " : " + preProcessedValue);
                var localizeDic = dicLanguage[language];
                Debug.Log ("Nao morreu");
                // Dictionary.Add throws if the same key appears twice for one language.
                localizeDic.Add(key, preProcessedValue);
                Debug.Log ("Foi...");
			}
            


		}

    }
}
