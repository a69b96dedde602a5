// Stand-in for I2 Localization's runtime (I2.Loc), not the product: terms read from Resources/I2Languages.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Reads Resources/I2Languages.csv beside the game assembly on first use: the header is
    /// Key,Language1,Language2,... and each row a term with its text in each language.
    /// </summary>
    public static class LocalizationManager
    {
        private static List<string> s_Languages;
        private static Dictionary<string, List<string>> s_Terms;
        private static string s_CurrentLanguage;

        /// <summary>
        /// The first language until set; a language the CSV does not hold is ignored.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return s_CurrentLanguage;
            }
            set
            {
                int index = LanguageIndex(value);
                if (index >= 0)
                    s_CurrentLanguage = s_Languages[index];
            }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            Load();
            return new List<string>(s_Languages);
        }

        /// <summary>
        /// The device is taken to speak the first language.
        /// </summary>
        public static string GetCurrentDeviceLanguage(bool force = false)
        {
            Load();
            return s_Languages.Count > 0 ? s_Languages[0] : null;
        }

        /// <summary>
        /// The term's text in the current (or override) language; null if the term is unknown or
        /// has no text in that language. Parameters and right-to-left fixes are not applied.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            Load();
            if (Term == null)
                return null;

            List<string> row;
            if (!s_Terms.TryGetValue(Term, out row))
                return null;

            int index = LanguageIndex(overrideLanguage ?? s_CurrentLanguage);
            if (index < 0 || index >= row.Count || row[index].Length == 0)
                return null;
            return row[index];
        }

        private static int LanguageIndex(string language)
        {
            Load();
            if (language == null)
                return -1;

            int index = s_Languages.IndexOf(language);
            if (index < 0)
                index = s_Languages.FindIndex(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
            return index;
        }

        private static void Load()
        {
            if (s_Languages != null)
                return;

            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
            var rows = ReadCsv(File.ReadAllText(path));

            s_Languages = new List<string>();
            s_Terms = new Dictionary<string, List<string>>();
            if (rows.Count > 0)
            {
                for (int i = 1; i < rows[0].Count; i++)
                    s_Languages.Add(rows[0][i]);
            }
            for (int r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.Count == 0 || row[0].Length == 0)
                    continue;
                s_Terms[row[0]] = row.GetRange(1, row.Count - 1);
            }
            s_CurrentLanguage = s_Languages.Count > 0 ? s_Languages[0] : null;
        }

        /// <summary>
        /// RFC 4180: fields split by commas, rows by line breaks; a quoted field may hold commas,
        /// line breaks and doubled quotes.
        /// </summary>
        private static List<List<string>> ReadCsv(string csv)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;

            for (int i = 0; i < csv.Length; i++)
            {
                char c = csv[i];
                if (quoted)
                {
                    if (c == '"')
                    {
                        if (i + 1 < csv.Length && csv[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n')
                        i++;
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                {
                    field.Append(c);
                }
            }

            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
