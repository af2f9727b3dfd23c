/*
 * Splits running text, such as an identifier with no separators, into words by greedy longest
 * match against a word list. The list is read once from an embedded resource into the static
 * wordList. From each position, WordSegmentation takes the longest slice the list allows, then
 * continues right after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SolreTor.PublicCommons.Extensions
{
    //来自:https://stackoverflow.com/questions/30536126/algorithm-for-parsing-camelcase-words
    public static class StopWordsHelper
    {
        private static string[] wordList;

        //算法:根据最大词组的单词长度截图输入字符串,在递减截图单词长度直到单词长度等于1个或者单词存在于词库中
        public static List<string> WordSegmentation(this string input)
        {
            var res = new List<string>();
            // Loaded lazily on first use and then shared by all calls. If the resource is not
            // found, wordList remains null.
            if (wordList == null)
                using (var embeddedResource = GetEmbeddedResourceStream("Assets.google-10000-english.txt"))
                {
                    if (embeddedResource != null)
                    using (var sr = new StreamReader(embeddedResource))
                    {
                        // Splitting on "\n" alone keeps any trailing '\r' on entries. IsInWordList
                        // trims entries before comparing, but GetMaxWordLength counts the raw
                        // lengths.
                        wordList = sr.ReadToEnd().Split("\n".ToCharArray());
                    }
                }
            // 半字典算法
            int length = 0;
            for (var i = 0; i < input.Length; i = length)
            {
                // Each attempt starts from the longest possible slice. Suppose the longest list
                // entry has 10 characters and the input is "helloworld". The first candidate is
                // the whole input. It shrinks one character at a time, and if "hello" is listed
                // but no longer prefix is, it stops there and the next pass starts at index 5.
                length = Math.Min(i + GetMaxWordLength(wordList), input.Length);
                var word = input.Substring(i, length - i);
                // A one-character slice is always accepted, so every pass advances by at least one
                // character and the loop ends.
                while (!IsInWordList(word, wordList) && word.Length > 1)
                {
                    length -= 1;
                    word = input.Substring(i, length - i);
                }
                res.Add(word);
            }
            return res;
        }

        private static int GetMaxWordLength(string[] wordList)
        {
            var maxLength = 0;
            foreach (var word in wordList)
                if (word.Length > maxLength) maxLength = word.Length;
            return maxLength;
        }

        /// <summary>
        /// Linear, case-insensitive scan. Each candidate costs one pass over the whole list, and
        /// GetMaxWordLength also rescans the list on every outer step.
        /// </summary>
        private static bool IsInWordList(string word, string[] wordList)
        {
            foreach (var item in wordList)
            {
                var w = item.Trim();
                if (string.Equals(w, word, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        private static Stream GetEmbeddedResourceStream(string resourceName)
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // Manifest resource names are prefixed with the assembly's simple name, which is the
            // text before the first comma of the full display name.
            var assemblyName = assembly.GetName().ToString().Split(',')[0];
            var stream = assembly.GetManifestResourceStream($"{assemblyName}.{resourceName}");
            return stream;
        }
    }
}
