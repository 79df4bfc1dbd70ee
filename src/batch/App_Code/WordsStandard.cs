using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WebDataPort.App_Code
{
    /// <summary>
    /// 标准词语表. WordsStandard.txt beside the program holds one pair a line, the variant and its
    /// standard form separated by a tab.
    /// </summary>
    public class WordsStandard
    {
        private static string tablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WordsStandard.txt");

        private static Dictionary<string, string> words = null;

        /// <summary>
        /// A listed variant gives its standard form; any other text comes back unchanged.
        /// </summary>
        public static string GetStandardWords(string text)
        {
            if (words == null)
            {
                var table = new Dictionary<string, string>();
                foreach (var line in File.ReadAllLines(tablePath, Encoding.UTF8))
                {
                    var pair = line.Split('\t');
                    if (pair.Length == 2) table[pair[0].Trim()] = pair[1].Trim();
                }
                words = table;
            }
            string standard;
            return text != null && words.TryGetValue(text.Trim(), out standard) ? standard : text;
        }
    }
}
