/*
 * Builds a translation table once, in the static constructor, from the tab-separated
 * "translations" text resource, and looks keys up by a linear scan. GetLanguage returns Russian
 * unconditionally, so s always returns val[0].
 */
using UnityEngine;
using System.Collections.Generic;

public static class Localizator
{
    public class Trans
    {
        public string code;
        public string[] val;

        public Trans(string _code, string[] _val)
        {
            code = _code; val = _val;
        }
    }

	public static Trans[] translations = new Trans[]{};

    static Localizator()
    {
        ParseTranslations();
    }

    public static SystemLanguage GetLanguage()
    {
		return SystemLanguage.Russian;
    }

    public static string s(string s)
    {
        for (int i = 0; i < translations.Length; ++i)
        {
			if (translations[i].code == s)
            {
                if(GetLanguage() == SystemLanguage.Russian)
                    return translations[i].val[0];
				return translations[i].val[1];
            }
        }
		// An unknown key is returned unchanged.
		return s;
    }

    public static void ParseTranslations()
    {
        TextAsset t = Resources.Load<TextAsset>("translations");
        
        if (t != null)
        {
            List<Trans> transList = new List<Trans>();
            // Existing entries are kept, so a second call appends duplicates, and s uses the first
            // match.
            transList.AddRange(translations);

            string[] lines = t.text.Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                // Needs at least three tab-separated fields. For a line "key\tA\tB", val becomes
                // {B, A}; quotes are removed and "<br>" turns into a newline.
                string[] line = lines[i].Trim().Split('\t');
                if (line.Length > 2)
                {
                    transList.Add(new Trans(line[0].Trim().Replace("\"", string.Empty), new string[]{ 
                        line[2].Trim().Replace("\"", string.Empty).Replace("<br>", "\n"), 
                        line[1].Trim().Replace("\"", string.Empty).Replace("<br>", "\n")}));
                }
            }

            translations = transList.ToArray();
        }
    }
}
