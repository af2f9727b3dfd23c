/*
 * String, object and collection helpers: blank checks, formatting, splitting and joining. Most are
 * extension methods that handle null or blank input with an early return rather than throwing. The
 * camel-case and stop-word helpers pass the text to StopWordsHelper.WordSegmentation. Several
 * helpers build on each other, such as IsEmpty on ParseToString and the non-generic Join on Cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.IO;

namespace SolreTor.PublicCommons.Extensions
{
    public static class StringFormartExtensions
    {
        public static bool IsUrl(this string str)
        {
            try
            {
                // The pattern is anchored at both ends. It needs http or https, dot-separated host
                // labels of word characters or hyphens, and an optional path of the listed
                // characters.
                string pattern = @"^http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?$";
                return Regex.IsMatch(str, pattern);
            }
            catch (Exception ex)
            {
                // A null str makes Regex.IsMatch throw ArgumentNullException. That is caught here,
                // the message goes to the console, and the result is false.
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 格式化解釋ipv4, 如果有ip地址單詞則提取後返回該地址, 取不到返回fail2return,fail2return== null 返回null
        /// </summary>
        /// <param name="fail2Return">取不到返回的默認字符串,=null時取不到返回null</param>
        public static string GetIPv4(this string str, string fail2Return = "127.0.0.1")
        {
            // Blank input returns null no matter what fail2Return is. fail2Return applies only to
            // non-blank text with no address in it.
            if (str.IsNullOrWhiteSpace()) return null;
            string returnStr = fail2Return;
            if (ipv4Regex.IsMatch(str))
            {
                returnStr = ipv4Regex.Match(str)?.Groups[0].Value;
            }

            return returnStr;
        }

        private static Regex ipv4Regex = new Regex(@"\b(?:\d{1,3}\.){3}\d{1,3}\b", RegexOptions.Compiled);

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static bool IfNotEmpty(this string str)
        {
            return !string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// Goes through IsEmpty(object), which checks for empty but not whitespace. So " " counts
        /// as not empty here, while IfNotEmpty(" ") is false.
        /// </summary>
        public static bool IsNotEmpty(this string str)
        {
            return !IsEmpty(str);
        }

        public static bool IsNotEmpty(this object str)
        {
            return !IsEmpty(str);
        }

        public static bool IsEmpty(this object value)
        {
            // Empty means null, or a ToString() result that is null or "". For example, 0 gives
            // "0" and is not empty.
            if (value != null && !string.IsNullOrEmpty(value.ParseToString()))
            {
                return false;
            }
            return true;
        }

        public static string IsNullOrWhiteSpaceReplaceReturn(this string str, string replaceStr)
        {
            return string.IsNullOrWhiteSpace(str) ? replaceStr : str;
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static string IsNullOrEmptyReplaceReturn(this string str, string replaceStr)
        {
            return string.IsNullOrEmpty(str) ? replaceStr : str;
        }

        public static string ToInsertFormat(this string str, int interval, string value)
        {
            // Each step adds one to skip the inserted text, so groups stay even when value is one
            // character long. For example, "12345678", 3, "-" gives "123-45678", then
            // "123-456-78", and stops when i reaches 11.
            for (int i = interval; i < str.Length; i += interval + 1)
                str = str.Insert(i, value);
            return str;
        }

        public static string ToDuplicateFormat(this string str, int number)
        {
            // The number check comes first, so a number of 0 or less returns str even when it is
            // null. For example, "ab" with 3 gives "ababab".
            if (number <= 0) return str;
            if (str == null) return null;
            if (str == string.Empty) return string.Empty;
            StringBuilder topicAbstractStr = new StringBuilder();
            for (int i = 0; i < number; i++)
            {
                topicAbstractStr.Append(str);
            }
            return topicAbstractStr.ToString();
        }

        public static string ClearSplace(this string str)
        {
            // \s removes every whitespace character, including tabs and line breaks, not just
            // spaces.
            return string.IsNullOrWhiteSpace(str) ? string.Empty : Regex.Replace(str, @"\s", string.Empty);
        }

        public static string ParseToString(this object obj)
        {
            try
            {
                if (obj == null)
                {
                    return string.Empty;
                }
                // Any exception thrown by the object's own ToString() is swallowed, and "" is
                // returned.
                return obj.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string ParseToStrings<T>(this object obj)
        {
            try
            {
                if (obj is IEnumerable<T>)
                {
                    // Joins with commas only when obj is exactly an IEnumerable<T> for the given
                    // T. List<int> with T=int gives "1,2", but with T=long it falls through to
                    // ToString().
                    return string.Join(",", obj as IEnumerable<T>);
                }
                // A null obj throws here, and the catch turns that into "".
                return obj.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string ToFormatCommaThousandth(this decimal value)
        {
            // "N2" uses the current culture's group and decimal separators with two decimals. For
            // example, 1234.5 becomes "1,234.50" under en-US.
            return value.ToString("N2");
        }

        public static string ToStandardStr(this DateTime dataTime)
        {
            string FullOptFormat = "yyyy-MM-dd HH:mm:ss";
            return dataTime.ToString(FullOptFormat);
        }

        public static string ToFileAllowStr(this DateTime dataTime)
        {
            string FullOptFormat = "yyyyMMddHHmmss";
            return dataTime.ToString(FullOptFormat);
        }

        public static string ToFileAllowStrFFF(this DateTime dataTime)
        {
            string FullOptFormat = "yyyyMMddHHmmssfff";
            return dataTime.ToString(FullOptFormat);
        }

        public static string Combine(this string str, params string[] paths)
        {
            if (paths == null || paths.Length == 0) return str;
            List<string> pList = new List<string>();
            pList.Add(str);
            pList.AddRange(paths);
            // Path.Combine drops everything before a later rooted segment. It throws
            // ArgumentNullException if str or any path is null.
            return Path.Combine(pList.ToArray());
        }

        /// <summary>
        /// 首字母改成小写，input不受影响
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FirstCharToLower(this string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            // ToLower here is culture-sensitive. The rest of the string is kept unchanged, so
            // "Name" becomes "name".
            string str = input.First().ToString().ToLower() + input.Substring(1);
            return str;
        }

        /// <summary>
        /// 首字母改成大写，input不受影响
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FirstCharToUpper(this string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            string str = input.First().ToString().ToUpper() + input.Substring(1);
            return str;
        }

        public static string ToCamleStyleByStopWordSplit(this string input)
        {
            var strList = StopWordsHelper.WordSegmentation(input);
            // Each segmented word gets a capital first letter. If the word list contains "hello"
            // and "world", "helloworld" becomes "HelloWorld".
            return String.Join("", strList.Select(t => t.FirstCharToUpper()));
        }

        public static string[] ToSplitByStopWords(this string input)
        {
            var strList = StopWordsHelper.WordSegmentation(input);
            return strList?.ToArray();
        }

        public static string ReplaceFirst(this string input, string oldValue, string newValue)
        {
            Regex reg = new Regex(oldValue, RegexOptions.Multiline);
            // oldValue is read as a regex pattern, so characters such as '.' or '(' have special
            // meaning, and "$1" in newValue is a substitution. Only the first match is replaced,
            // and a null newValue deletes the match.
            return reg.Replace(input, newValue ?? "", 1);
        }

        /// <summary>
        /// 替换字符串的一段
        /// </summary>
        /// <param name="text"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        /// <param name="replacement"></param>
        /// <returns></returns>
        public static string ReplaceSubstring(this string text, int start, int length, string replacement)
        {
            // For example, "abcdef" with start 1, length 2 and "X" gives "a" + "X" + "def" =
            // "aXdef". Out-of-range positions throw ArgumentOutOfRangeException.
            return text.Substring(0, start) + replacement + text.Substring((start + length));
        }

        /// <summary>
        /// 以逗号隔开行返回逗号隔开字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToQuocommaStringByLine(this string str)
        {
            if (str == null) return string.Empty;
            // Only "\r\n" line breaks become commas, and spaces are removed. For example, "\r\na
            // b\r\nc\r\n" becomes "a b\r\nc", then "a b,c", then "ab,c".
            string temp = str.TrimStart("\n\r".ToCharArray()).TrimEnd("\n\r".ToCharArray()).Replace("\r\n", ",").Replace(" ", string.Empty).Replace(",,", ",");
            // Collapses runs of ASCII and full-width commas into one ASCII comma.
            temp = Regex.Replace(temp, "[,，]+", ",");
            string tempWithoutSpace = temp.ClearSplace();
            // A line-only input reduces to a lone comma, which is returned as "".
            if (tempWithoutSpace == "," || tempWithoutSpace == "，")
                return "";
            return temp;
        }

        public static string[] ToQuocommaString(this string str, bool null2OneEmpty = true)
        {
            if (str == null)
            {
                if (!null2OneEmpty) return null;
                return new string[1] { string.Empty };
            }
            else if (string.IsNullOrWhiteSpace(str))
            {
                // Whitespace-only input is returned unchanged as the single element.
                return new string[1] { str };
            }
            else
            {
                // Whitespace is removed, and full-width commas become ASCII before the split.
                // Empty entries are kept: "a， b,,c" gives ["a","b","","c"].
                string temp = str.ClearSplace();
                temp = temp.Replace('，', ',');
                string[] res = temp.Split(',');
                return res;
            }
        }

        public static string Join(this IEnumerable<string> values, char separator)
        {
            if (values == null) return string.Empty;
            return string.Join(separator.ToString(), values);
        }

        public static string Join(this IEnumerable<string> values, string separator)
        {
            if (values == null) return string.Empty;
            return string.Join(separator, values);
        }

        public static string Join(this IEnumerable values, char separator, Func<object, string> toStrConver = null)
        {
            if (values == null) return string.Empty;
            // Elements are stringified by toStrConver, or by t + "" otherwise, which turns a null
            // element into "".
            return string.Join(separator.ToString(), toStrConver == null ? values.Cast<string>(t => t + "") : values.Cast<string>(toStrConver));
        }

        public static string Join(this string str, string value, string separator, bool isAllowSame = false)
        {
            if (IsNullOrWhiteSpace(str) && IsNullOrWhiteSpace(value))
                return string.Empty;
            if (IsNullOrWhiteSpace(value))
                return str;
            if (IsNullOrWhiteSpace(str))
                return value;
            else
            {
                if (!isAllowSame)
                {
                    // Equality uses ordinal, case-sensitive comparison. "a".Join("a", ";") gives
                    // "a", "a".Join("A", ";") gives "a;A", and isAllowSame true forces "a;a".
                    if (str == value)
                        return str;
                }
                return string.Join(separator, new string[] { str, value });
            }
        }

        /// <summary>
        /// 功能扩展: 将IEnumerable元素类型由TIn转换成TResult
        /// 备注: IEnumerable.Select(t=>t).Cast<TOut>()需要先知道TOut类型, 故调用该方法转换
        /// </summary>
        /// <typeparam name="TResult">需要转换的类型</typeparam>
        /// <param name="values">需要被转换的IEnumerable类</param>
        /// <param name="func">转换方式func</param>
        /// <returns></returns>
        public static IEnumerable<TResult> Cast<TResult>(this IEnumerable values, Func<object, TResult> func)
        {
            // Unlike Enumerable.Cast, this overload takes a converter. It runs eagerly into a new
            // list, so func is applied to every element before returning.
            if (values == null) return null;
            List<TResult> res = new List<TResult>();
            foreach (object t in values)
            {
                res.Add(func.Invoke(t));
            }
            return res;
        }

        /// <summary>
        /// decima四捨五入
        /// </summary>
        /// <param name="number"></param>
        /// <param name="lvl"></param>
        /// <returns></returns>
        public static decimal Round(this decimal number, int lvl = 2)
        {
            // The value is round-tripped through its current-culture string before rounding.
            // decimal.Round rounds midpoints to even by default, so 1.005 becomes 1.00 and 1.015
            // becomes 1.02.
            return decimal.Round(decimal.Parse(number + ""), lvl);
        }
    }
}
