/*
 * Loads a numbered string table once, from an embedded UTF-8 resource, and hands strings out by
 * number. Load reads the resource line by line and keeps each "number, tab, text" line. Unescape
 * turns the backslash escapes in that text back into characters. GetString2 answers every lookup
 * from the shared dictionary, and StringTable and Language only forward to it. The three message
 * properties return fixed text and never touch the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Localization
{
    // The lookup that stands for the lost string literals: number -> literal, read from strings.tsv
    // (embedded in the assembly; one "number<TAB>literal" a line, with \t, \n, \r and \\ escaped).
    public static class StringResources
    {
        /// <summary>
        /// Filled by the static initializer. If the resource is absent, GetManifestResourceStream
        /// gives null and the StreamReader constructor throws, which surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static readonly Dictionary<int, string> table = Load();

        public static string RequiredParameter_Msg => "The parameter {0} is required.";
        public static string Exception_LayerConfigNotFound => "Layer not found.";
        public static string Exception_ServiceConfigNotFound => "Service not found.";

        public static string GetString2(int id)
        {
            string text;
            if (table.TryGetValue(id, out text))
                return text;
            throw new KeyNotFoundException("No string " + id + " in Localization/strings.tsv");
        }

        private static Dictionary<int, string> Load()
        {
            var result = new Dictionary<int, string>();
            using (var stream = typeof(StringResources).Assembly.GetManifestResourceStream("Localization.strings.tsv"))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int tab = line.IndexOf('\t');
                    // Lines without a tab, with a tab in first place (no number) or starting with
                    // '#' are skipped, so blank lines and comment lines may appear in the file.
                    if (tab <= 0 || line.StartsWith("#"))
                        continue;
                    // A later line with the same number overwrites an earlier one. A key that is
                    // not an integer throws FormatException during loading.
                    result[int.Parse(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            }
            return result;
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
                return text;
            var builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // For example, backslash-t between a and b becomes a, tab, b. Any other escaped
                // character is kept as itself, so a doubled backslash gives one backslash, and a
                // lone backslash at the very end stays.
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    builder.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                    builder.Append(c);
            }
            return builder.ToString();
        }
    }

    public static class StringTable
    {
        public static string GetString(int id) => StringResources.GetString2(id);
        public static string Get(int id) => StringResources.GetString2(id);
        public static string fCwWsYg3uJ(int id) => StringResources.GetString2(id);
    }
}

namespace CydeTia.BusinessLayer
{
    public static class Language
    {
        public static string GetTermTranslation(int id) => Localization.StringResources.GetString2(id);
    }
}
