/*
 * Converts strings to typed values and does a few DataTable tasks. Scalar converters all go
 * through the public ToTypeValue. It lowercases and trims the text and settles blank input with a
 * flag. For other text, it passes the name from ToBuiltInName to a private switch, which parses
 * the text or returns a fallback. The Nullable variants add one more step on top: null input gives
 * null. Array converters first swap full-width separators from BuiltInChar2ChineseCharMap for the
 * ASCII separator, then split the text and keep only the items the same switch accepts. ToValue
 * picks a converter from a CustomTypeEnum member, and the DataTable helpers build tables from
 * tab-separated text, append a summary row computed with Sum, and fill blank cells.
 */
using SolreTor.PublicCommons.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace SolreTor.PublicCommons.ExtensionsToValue
{
    using CustomTypeEnum = SolreTor.PublicCommons.Extensions.CustomTypeEnum;

    /// <summary>
    /// 字符串之间的类型转换扩展
    /// </summary>
    /// <remarks>
    /// 1、内置将全角标点符号替换为半角符号功能；
    /// 2、内置常用日期格式的转换功能(可通过设置format来添加所需的指定格式)；
    /// 3、 内置枚举类型的转换；
    /// 4、 默认返回类型默认值，可通过设置参数左侧其变为返回空值
    /// </remarks>
    public static class StringConvertExtensions
    {
        /// <summary>
        /// 转字符串方法
        /// <para>主要判断没有数据也能进行转换</para>
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public static string ToStrNullable(string str) => str;

        /// <summary>
        /// 转布尔类型
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">默认返回值（不设置时返回false）</param>
        /// <param name="isNullOrWhiteSpaceReturnFalse">当 传入字符串为空或空白字符时是否返回false（不设置时为true）</param>
        /// <returns></returns>
        public static bool? ToBooleanNullable(this string strObj, bool defaultValue = false, bool isNullOrWhiteSpaceReturnFalse = true)
            => strObj == null ? (bool?)null : strObj.ToBoolean(defaultValue, isNullOrWhiteSpaceReturnFalse);

        /// <summary>
        /// 转短整形
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">默认返回值(不设置值是为0)</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static short? ToShortNullable(this string strObj, short defaultValue = 0, bool isNullReturnZero = true)
            => strObj == null ? (short?)null : strObj.ToShort(defaultValue, isNullReturnZero);

        /// <summary>
        /// 讲字符串转换为整形
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static int? ToIntNullable(this string strObj, int defaultValue = 0, bool isNullReturnZero = true)
            => strObj == null ? (int?)null : strObj.ToInt(defaultValue, isNullReturnZero);

        /// <summary>
        /// 讲字符串转换为长整形
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static long? ToLongNullable(this string strObj, long defaultValue = 0, bool isNullReturnZero = true)
            => strObj == null ? (long?)null : strObj.ToLong(defaultValue, isNullReturnZero);

        /// <summary>
        /// 将字符串转为数据
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static float? ToFloatNullable(this string strObj, float defaultValue = 0f, bool isNullReturnZero = true)
            => strObj == null ? (float?)null : strObj.ToFloat(defaultValue, isNullReturnZero);

        /// <summary>
        /// 将字符串转为double类型
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static double? ToDoubleNullable(this string strObj, double defaultValue = 0D, bool isNullReturnZero = true)
            => strObj == null ? (double?)null : strObj.ToDouble(defaultValue, isNullReturnZero);

        /// <summary>
        /// 将字符串转decimal类型
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static decimal? ToDecimalNullable(this string strObj, decimal defaultValue = 0M, bool isNullReturnZero = true)
            => strObj == null ? (decimal?)null : strObj.ToDecimal(defaultValue, isNullReturnZero);

        /// <summary>
        /// 将字符串转为ushort可空类型
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static ushort? ToUShortNullable(this string strObj, ushort defaultValue = 0, bool isNullReturnZero = true)
            => strObj == null ? (ushort?)null : strObj.ToUShort(defaultValue, isNullReturnZero);

        /// <summary>
        /// 将字符串转为 uint 可空类型
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static uint? ToUIntNullable(this string strObj, uint defaultValue = 0U, bool isNullReturnZero = true)
            => strObj == null ? (uint?)null : strObj.ToUInt(defaultValue, isNullReturnZero);

        /// <summary>
        /// 将字符串转为 ulong 可空类型
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static ulong? ToULongNullable(this string strObj, ulong defaultValue = 0UL, bool isNullReturnZero = true)
            => strObj == null ? (ulong?)null : strObj.ToULong(defaultValue, isNullReturnZero);

        /// <summary>
        /// 转布尔类型
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">默认返回值（不设置时返回false）</param>
        /// <param name="isNullOrWhiteSpaceReturnFalse">当 传入字符串为空或空白字符时是否返回false（不设置时为true）</param>
        /// <returns></returns>
        public static bool ToBoolean(this string strObj, bool defaultValue = false, bool isNullOrWhiteSpaceReturnFalse = true)
            => strObj.ToTypeValue<bool>(defaultValue, false, isNullOrWhiteSpaceReturnFalse);

        /// <summary>
        /// 讲字符串转换为整形
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static short ToShort(this string strObj, short defaultValue = 0, bool isNullReturnZero = true)
            => strObj.ToTypeValue<short>(defaultValue, 0, isNullReturnZero);

        /// <summary>
        /// 讲字符串转换为整形
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static int ToInt(this string strObj, int defaultValue = 0, bool isNullReturnZero = true)
            => strObj.ToTypeValue<int>(defaultValue, 0, isNullReturnZero);

        /// <summary>
        /// 将字符串转换为长整形
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static long ToLong(this string strObj, long defaultValue = 0L, bool isNullReturnZero = true)
            => strObj.ToTypeValue<long>(defaultValue, 0L, isNullReturnZero);

        /// <summary>
        /// 将字符串转为数据
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static float ToFloat(this string strObj, float defaultValue = 0F, bool isNullReturnZero = true)
            => strObj.ToTypeValue<float>(defaultValue, 0F, isNullReturnZero);

        /// <summary>
        /// 将字符串转为double类型
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static double ToDouble(this string strObj, double defaultValue = 0D, bool isNullReturnZero = true)
            => strObj.ToTypeValue<double>(defaultValue, 0D, isNullReturnZero);

        /// <summary>
        /// 将字符串转decimal类型
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static decimal ToDecimal(this string strObj, decimal defaultValue = 0m, bool isNullReturnZero = true)
            => strObj.ToTypeValue<decimal>(defaultValue, 0m, isNullReturnZero);

        /// <summary>
        /// 将字符串转为ushort
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static ushort ToUShort(this string strObj, ushort defaultValue = 0, bool isNullReturnZero = true)
            => strObj.ToTypeValue<ushort>(defaultValue, 0, isNullReturnZero);

        /// <summary>
        /// 将字符串转为 uint
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static uint ToUInt(this string strObj, uint defaultValue = 0, bool isNullReturnZero = true)
            => strObj.ToTypeValue<uint>(defaultValue, 0, isNullReturnZero);

        /// <summary>
        /// 将字符串转为 ulong
        /// </summary>
        /// <param name="strObj">字符串</param>
        /// <param name="defaultValue">赋值转换失败时返回的默认值（不设置时返回0）</param>
        /// <param name="isNullReturnZero">当 传入字符串为空或空白字符时是否返回0（不设置时为true）</param>
        /// <returns></returns>
        public static ulong ToULong(this string strObj, ulong defaultValue = 0UL, bool isNullReturnZero = true)
            => strObj.ToTypeValue<ulong>(defaultValue, 0UL, isNullReturnZero);

        /// <summary>
        /// 将字符串转成字符串数据
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="splitChar">分割字符串（不设置时默认为“,”）</param>
        /// <param name="isReplceBuiltInChineseSpltChar">与默认分割符对应的中文分割符是否替换成分割符（与默认分割符对应的中文分割符是否替换成分割符,不设置时为true）</param>
        /// <returns></returns>
        public static string[] ToStrArray(this string strObj, char splitChar = ',', bool isReplceBuiltInChineseSpltChar = true)
        {
            // When splitChar has no entry in the map, chineseSplts stays null. The condition on
            // the next line then turns replacement off whatever the caller asked for.
            _ = BuiltInChar2ChineseCharMap.TryGetValue(splitChar, out char[]? chineseSplts);

            // Example: "a，b,c" becomes ["a", "b", "c"], because the full-width comma is first
            // replaced by ','. Items keep their spaces and case, empty items stay in the result,
            // and blank input returns null rather than an empty array.
            return strObj.ToTypeArrayValue<string>(splitChar, chineseSplts, isReplceBuiltInChineseSpltChar && chineseSplts != null);
        }

        /// <summary>
        /// 将字符串转int数组
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="splitChar">分割字符串（不设置时默认为“,”）</param>
        /// <param name="isReplceBuiltInChineseSpltChar">与默认分割符对应的中文分割符是否替换成分割符（与默认分割符对应的中文分割符是否替换成分割符,不设置时为true）</param>
        /// <returns></returns>
        public static int[] ToIntArray(this string strObj, char splitChar = ',', bool isReplceBuiltInChineseSpltChar = true)
        {
            // With the default ',' the full-width comma is also treated as a separator.
            _ = BuiltInChar2ChineseCharMap.TryGetValue(splitChar, out char[]? chineseSplts);

            // Items that fail to parse are dropped, not replaced by 0. For example, "1，x, 3" gives
            // [1, 3], because integer parsing accepts surrounding spaces but "x" fails. If no item
            // parses, the result is null.
            return strObj.ToTypeArrayValue<int>(splitChar, chineseSplts, isReplceBuiltInChineseSpltChar && chineseSplts != null);
        }

        /// <summary>
        /// 将字符串转long数组
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="splitChar">分割字符串（不设置时默认为“,”）</param>
        /// <param name="isReplceBuiltInChineseSpltChar">与默认分割符对应的中文分割符是否替换成分割符（与默认分割符对应的中文分割符是否替换成分割符,不设置时为true）</param>
        /// <returns></returns>
        public static long[] ToLongArray(this string strObj, char splitChar = ',', bool isReplceBuiltInChineseSpltChar = true)
        {
            _ = BuiltInChar2ChineseCharMap.TryGetValue(splitChar, out char[]? chineseSplts);

            // This works like ToIntArray, but each item must fit in a long. Out-of-range items are
            // dropped.
            return strObj.ToTypeArrayValue<long>(splitChar, chineseSplts, isReplceBuiltInChineseSpltChar && chineseSplts != null);
        }

        /// <summary>
        /// 将字符串转float数组
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="splitChar">分割字符串（不设置时默认为“,”）</param>
        /// <param name="isReplceBuiltInChineseSpltChar">与默认分割符对应的中文分割符是否替换成分割符（与默认分割符对应的中文分割符是否替换成分割符,不设置时为true）</param>
        /// <returns></returns>
        public static float[] ToFloatArray(this string strObj, char splitChar = ',', bool isReplceBuiltInChineseSpltChar = true)
        {
            // Because ',' is the default separator, "1,5" becomes two items, 1 and 5, not one and
            // a half.
            _ = BuiltInChar2ChineseCharMap.TryGetValue(splitChar, out char[]? chineseSplts);

            // Float items are parsed with neutral number symbols, so '.' is always the decimal
            // point. Items that overflow to infinity are dropped.
            return strObj.ToTypeArrayValue<float>(splitChar, chineseSplts, isReplceBuiltInChineseSpltChar && chineseSplts != null);
        }

        /// <summary>
        /// 将字符串转double数组
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="splitChar">分割字符串（不设置时默认为“,”）</param>
        /// <param name="isReplceBuiltInChineseSpltChar">与默认分割符对应的中文分割符是否替换成分割符（与默认分割符对应的中文分割符是否替换成分割符,不设置时为true）</param>
        /// <returns></returns>
        public static double[] ToDoubleArray(this string strObj, char splitChar = ',', bool isReplceBuiltInChineseSpltChar = true)
        {
            _ = BuiltInChar2ChineseCharMap.TryGetValue(splitChar, out char[]? chineseSplts);

            // Double items are parsed with the current culture. Infinite or NaN results are
            // dropped along with text that doesn't parse.
            return strObj.ToTypeArrayValue<double>(splitChar, chineseSplts, isReplceBuiltInChineseSpltChar && chineseSplts != null);
        }

        /// <summary>
        /// 将字符串转decimal数组
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="splitChar">分割字符串（不设置时默认为“,”）</param>
        /// <param name="isReplceBuiltInChineseSpltChar">与默认分割符对应的中文分割符是否替换成分割符（与默认分割符对应的中文分割符是否替换成分割符,不设置时为true）</param>
        /// <returns></returns>
        public static decimal[] ToDecimalArray(this string strObj, char splitChar = ',', bool isReplceBuiltInChineseSpltChar = true)
        {
            _ = BuiltInChar2ChineseCharMap.TryGetValue(splitChar, out char[]? chineseSplts);

            // A decimal item that contains 'e' or 'E' takes the exponent branch of the switch, so
            // "1e3" becomes 1000. Any other item is parsed with the culture.
            return strObj.ToTypeArrayValue<decimal>(splitChar, chineseSplts, isReplceBuiltInChineseSpltChar && chineseSplts != null);
        }

        /// <summary>
        /// 将字符串转bool数组
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="splitChar">分割字符串（不设置时默认为“,”）</param>
        /// <param name="isReplceBuiltInChineseSpltChar">与默认分割符对应的中文分割符是否替换成分割符（与默认分割符对应的中文分割符是否替换成分割符,不设置时为true）</param>
        /// <returns></returns>
        public static bool[] ToBooleanArray(this string strObj, char splitChar = ',', bool isReplceBuiltInChineseSpltChar = true)
        {
            // Items reach the bool case without trimming or lowercasing. "1" and "0" must
            // therefore match exactly, so " 1" is dropped. "True" is still accepted because
            // bool.TryParse ignores case.
            _ = BuiltInChar2ChineseCharMap.TryGetValue(splitChar, out char[]? chineseSplts);

            // For example, "1,0,true,x" gives [true, false, true]. The "x" is dropped.
            return strObj.ToTypeArrayValue<bool>(splitChar, chineseSplts, isReplceBuiltInChineseSpltChar && chineseSplts != null);
        }

        /// <summary>
        /// 讲字符串转换成日期类型
        /// </summary>
        /// <param name="strObj">要转换的字符串</param>
        /// <param name="defulatValue">赋值转换失败时返回的默认值（不设置时为字符串类型的默认值）</param>
        /// <param name="format">日期类型的格式（不设置时就内置格式转换，通过设置此值（如：yyyy-MM-dd）时精确的转日期，只有在此格式转换日期失败时才会再内置格式进行转换）</param>
        /// <param name="isOnlyFormatWhenNotEmpyt">是否查仅格式化不为空字符串（源：！string.IsNullOrWhiteSpace(strObj)。当strObj为空白字符串，且isOnlyFormatWhenNotEmpyt为真时，且使用内置日期格式进行自动转换，不会解析此空白字符串，而直接返回默认值。不设置时为默认true）</param>
        /// <param name="isNullReturnMinValue">当 传入字符串为空或空白字符时是否返回DateTime.MinValue（不设置时为true）</param>
        /// <returns></returns>
        public static DateTime ToDateTime(this string strObj, DateTime defulatValue = default, string? format = null, bool isOnlyFormatWhenNotEmpyt = true, bool isNullReturnMinValue = true)
            => strObj.ToTypeValue(defulatValue, DateTime.MinValue, isNullReturnMinValue, format, isOnlyFormatWhenNotEmpyt);

        /// <summary>
        /// 转日期类型
        /// </summary>
        /// <param name="str">要转换的字符串</param>
        /// <param name="isEffectiveTimeRange">是否验证为有效的日期时间范围</param>
        /// <returns></returns>
        private static DateTime? string2DateTime(string str, bool isEffectiveTimeRange = true)
        {
            // All format matching happens in String2DateTime; this wrapper only adds the optional
            // year-range check.
            var r = String2DateTime(str);

            // A failed parse stays null, and with the check turned off any parsed value is
            // returned as it is.
            if (!isEffectiveTimeRange || !r.HasValue)
            {
                return r;
            }

            // Both bounds are inclusive. The upper bound is midnight at the start of its day, so a
            // time later on that same day is rejected. An out-of-range value becomes null, which
            // ToTypeValue treats as a failed conversion.
            return r.Value.CompareTo(new DateTime(1900, 1, 1)) >= 0 == true &&
                r.Value.CompareTo(new DateTime(9998, 12, 31)) <= 0 == true ? r : null;
        }

        /// <summary>
        /// 转日期类型
        /// </summary>
        /// <param name="str">要转换的字符串</param>
        /// <returns></returns>
        private static DateTime? String2DateTime(string str)
        {
            // Trimming first keeps surrounding spaces from pushing the text into the wrong length
            // branch below.
            str = str.Trim();

            // 1、 通用转换方式
            if (DateTime.TryParse(str, out DateTime d1))
            {
                // The culture-dependent parse runs before every exact layout, so any text it
                // accepts never reaches them. Its result can vary with the machine's current
                // culture.
                return d1;
            }

            // 2、 解析非通用格式：如“20200510080808”、“20180801”、“2018-08-01”等
            var ci = CultureInfo.InvariantCulture;
            // Text of 12 or more characters is tried against layouts that include a time, and the
            // first match wins. Text of 5 to 11 characters is tried against shorter layouts. Text
            // of 4 characters or fewer is never parsed and returns null.
            if (str.Length >= 12)
            {
                // With the invariant culture, '/' and ':' in these patterns match those exact
                // characters, whatever the current culture's separators are.
                if (DateTime.TryParseExact(str, "yyyy-MM-dd HH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy/MM/dd HH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-dd HH.mm.ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-dd HHmmss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-M-d HH:mm", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy/MM/dd HHmmss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMddHHmmss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMddHHmm", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd HHmmss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd HHmm", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd HH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy/MM/dd/HH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-dd-HH.mm.ss.ffffff", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-ddHH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-dd HH:mm:ss.ffffff", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-dd HH:mm:ss.f", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-ddHH:mm:ss.ffffff", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "MM/dd HH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    // This layout has no year, so the current year is assumed. If that moment is
                    // now or in the future, the result is moved back one year, so a year-less
                    // stamp is always read as a past moment.
                    if (d1 >= DateTime.Now)
                    {
                        return d1.AddYears(-1);
                    }
                    else
                    {
                        return d1;
                    }
                }
                else if (DateTime.TryParseExact(str, "MM-dd HH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    // This is the same year-less rule as the slash form: a moment that is not in
                    // the past is moved back one year.
                    if (d1 >= DateTime.Now)
                    {
                        return d1.AddYears(-1);
                    }
                    else
                    {
                        return d1;
                    }
                }
                else if (DateTime.TryParseExact(str, "yyyy/M/d HH.mm.ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMddHH:mm:ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd HH.mm.ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd HH:mm:ss:ffff", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMddHHmmssfff", ci, DateTimeStyles.None, out d1))
                {
                    // A 17-digit stamp is read as seconds followed by milliseconds. The 19-digit
                    // layout further down takes five fractional digits.
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy-MM-dd-HH.mm.ss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd HHmmssfff", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMddHHmmssfffff", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMddHmss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMdHms", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd-HHmmss", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
            }
            else if (str.Length > 4)
            {
                // The same single-letter layout from the long branch is tried first here too,
                // before the fixed-width date-only layouts.
                if (DateTime.TryParseExact(str, "yyyyMdHms", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                // A ten-character date such as four-digit year, dash, two-digit month, dash,
                // two-digit day matches here with the time set to midnight.
                if (DateTime.TryParseExact(str, "yyyy-MM-dd", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyy/MM/dd", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMdd", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyyyMMddHH", ci, DateTimeStyles.None, out d1))
                {
                    return d1;
                }
                else if (DateTime.TryParseExact(str, "yyMMdd", ci, DateTimeStyles.None, out d1))
                {
                    // Six digits are read as a two-digit year, month and day. The invariant
                    // calendar's two-digit-year rule chooses the century.
                    return d1;
                }
            }

            // The text was too short or matched no layout.
            return null;
        }

        /// <summary>
        /// 根据类型名称进行转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="str"></param>
        /// <param name="typeName"></param>
        /// <param name="defaultValue"></param>
        /// <param name="isOK"></param>
        /// <param name="dateFormat"></param>
        /// <param name="isOnlyFormatDateWhenNotEmpty"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        private static T ToTypeValue<T>(this string str, string typeName, T defaultValue, out bool isOK, string? dateFormat = null, bool isOnlyFormatDateWhenNotEmpty = true)
        {
            // Each case sets isOK so a caller can tell a parsed value that happens to equal
            // defaultValue apart from a failure. The (T)(object) casts box the parsed value and
            // unbox it as T. They succeed only when T is the type the case name stands for.
            switch (typeName)
            {
                case "string":
                    isOK = true;
                    // Through the public ToTypeValue this is the lowercased, trimmed text. Array
                    // converters return string items before reaching this switch.
                    return (T)(object)str;

                case "bool":
                    // The exact text "1" means true and "0" means false. Anything else goes to
                    // bool.TryParse, which ignores case.
                    if (isOK = str == "1")
                    {
                        return (T)(object)true;
                    }

                    if (isOK = str == "0")
                    {
                        return (T)(object)false;
                    }

                    return (isOK = bool.TryParse(str, out bool tb)) ? (T)(object)tb : defaultValue;

                case "short":
                    // Integer cases use the current culture. Text out of range for the type, such
                    // as "70000" for short, fails and returns defaultValue.
                    return (isOK = short.TryParse(str, out short ts)) ? (T)(object)ts : defaultValue;

                case "ushort":
                    return (isOK = ushort.TryParse(str, out ushort tus)) ? (T)(object)tus : defaultValue;

                case "int":
                    return (isOK = int.TryParse(str, out int ti)) ? (T)(object)ti : defaultValue;

                case "uint":
                    return (isOK = uint.TryParse(str, out uint tui)) ? (T)(object)tui : defaultValue;

                case "long":
                    return (isOK = long.TryParse(str, out long tl)) ? (T)(object)tl : defaultValue;

                case "ulong":
                    return (isOK = ulong.TryParse(str, out ulong tul)) ? (T)(object)tul : defaultValue;

                case "float":
                    // A new NumberFormatInfo supplies neutral symbols, so '.' is the decimal
                    // point. NumberStyles.Float allows an exponent but not group separators, so
                    // "1,000" fails. Infinity and NaN results also count as failures.
                    return (isOK = float.TryParse(str, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo(), out float tf) && !float.IsInfinity(tf) && !float.IsNaN(tf)) ? (T)(object)tf : defaultValue;

                case "double":
                    // Unlike the float case, this parse uses the current culture and its default
                    // styles. Infinite and NaN results still give defaultValue with isOK false.
                    return (isOK = double.TryParse(str, out double td) && !double.IsInfinity(td) && !double.IsNaN(td)) ? (T)(object)td : defaultValue;

                case "decimal":
                    // Exponent form is detected by an 'e' or 'E'. It is parsed with invariant
                    // symbols and NumberStyles.Float, so "1e3" gives 1000. Text without it uses
                    // the current culture and NumberStyles.Number, which accepts group separators
                    // but not exponents.
                    return str.ToLower().Contains("e") ? (isOK = decimal.TryParse(str, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo(), out decimal tde)) ? (T)(object)tde : defaultValue : (isOK = decimal.TryParse(str, out decimal tdr)) ? (T)(object)tdr : defaultValue;

                case "datetime":
                    // This trimmed copy feeds the built-in layouts further down.
                    string str2 = str.Trim();
                    // Blank text is a failure here even when a format is given.
                    if (string.IsNullOrWhiteSpace(str))
                    {
                        isOK = false;
                        return defaultValue;
                    }

                    // A caller-supplied format is tried first, with the invariant culture and an
                    // exact match.
                    if (!string.IsNullOrWhiteSpace(dateFormat))
                    {
                        var ci = CultureInfo.InvariantCulture;
                        isOK = DateTime.TryParseExact(str, dateFormat, ci, DateTimeStyles.None, out DateTime tdiToF);
                        // Only a successful exact parse is returned; a failed one falls through to
                        // the built-in layouts and then to defaultValue.
                        if (isOK)
                        {
                            return (T)(object)tdiToF;
                        }
                    }

                    // Built-in parsing includes the year-range check, so a date outside the
                    // accepted range also counts as a failure.
                    var ts3 = string2DateTime(str2);
                    // Boxing a DateTime? that has a value produces a boxed DateTime, so the cast
                    // to T works.
                    return (isOK = ts3.HasValue) ? (T)(object)(ts3) : (T)(object)defaultValue;

                case "enum":
                    // Enum text arrives trimmed but not lowercased, because enum names are matched
                    // with their case.
                    var ity2 = str.ToEnum(typeof(T));
                    return (isOK = ity2 != null) ? (T)ity2 : defaultValue;

                default:
                    isOK = false;
                    // Any other type name throws NotSupportedException, so array converters for
                    // such element types throw too.
                    throw new NotSupportedException(string.Format("不支持对 {0} 类型的转换.", typeof(T)));
            }
        }

        /// <summary>
        /// 根据类型名称进行转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strObj"></param>
        /// <param name="defaultValue"></param>
        /// <param name="nullOrEmptyValue"></param>
        /// <param name="isNullOrWhiteSpaceReturnFalse"></param>
        /// <param name="dateFormat"></param>
        /// <param name="isOnlyFormatDateWhenNotEmpty"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public static T ToTypeValue<T>(this string strObj, T defaultValue, T nullOrEmptyValue, bool isNullOrWhiteSpaceReturnFalse, string? dateFormat = null, bool isOnlyFormatDateWhenNotEmpty = true)
        {
            // Input is lowercased and trimmed once here, so every parser below sees "true" or
            // "1e5" rather than "True" or "1E5". Enum text is only trimmed, since enum names are
            // matched case-sensitively.
            string? str = typeof(T).IsEnum ? strObj?.Trim() : strObj?.ToLower().Trim();
            // The name picks the switch case. Blank input returns before the switch, so an
            // unsupported T throws only for non-blank text.
            string typeName = ToBuiltInName(typeof(T));
            if (string.IsNullOrWhiteSpace(str))
            {
                // Example: "  ".ToInt(5) returns 0 (nullOrEmptyValue), "  ".ToInt(5, false)
                // returns 5, and "abc".ToInt(5) returns 5 from the switch.
                return isNullOrWhiteSpaceReturnFalse ? nullOrEmptyValue : defaultValue;
            }

            // The success flag is discarded. "0".ToInt() and "x".ToInt() therefore both return 0
            // with no way to tell them apart.
            return str.ToTypeValue<T>(typeName, defaultValue, out bool isOK, dateFormat, isOnlyFormatDateWhenNotEmpty);
        }

        /// <summary>
        /// 根据类型名称进行转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strObj"></param>
        /// <param name="splt"></param>
        /// <param name="chineseSplts"></param>
        /// <param name="isReplceChineseSpltChar"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public static T[] ToTypeArrayValue<T>(this string strObj, char splt, char[]? chineseSplts, bool isReplceChineseSpltChar)
        {
            var str2 = strObj;
            if (string.IsNullOrWhiteSpace(str2))
            {
                // Blank input gives null, not an empty array. Callers such as the EnumsArray case
                // in ToValue use ?. for this reason.
                return null;
            }

            // 替换中文标点
            if (isReplceChineseSpltChar)
            {
                var ps = chineseSplts;
                if (ps != null && ps.Length > 0)
                {
                    // Each full-width character is replaced one at a time, so both quote marks in
                    // a pair become the single ASCII separator.
                    foreach (var p in ps!)
                    {
                        str2 = str2.Replace(p, splt);
                    }
                }
            }

            var str = str2;
            // Split keeps empty entries. For example, "a,,b" gives three items, the middle one
            // empty.
            string[] strs = str.Split(splt).ToArray();
            if (strs.Length == 0)
            {
                return null;
            }

            string typeName = ToBuiltInName(typeof(T));
            // 如果是字符串类型，就直接返回
            if ("string" == typeName)
            {
                // String items are returned as split, with their spaces, case and empty entries.
                return strs.Select(t => (T)(object)t).ToArray();
            }

            var ls = new List<T>();
            foreach (var str1 in strs)
            {
                // Items go straight to the private switch, skipping the lowercasing and trimming
                // that the public ToTypeValue does. A failed item's default(T) is ignored because
                // only isOK decides whether the item is kept.
                var ts = str1.ToTypeValue(typeName, default(T), out bool isOK);
                if (isOK)
                    ls.Add(ts);
            }
            // If no item parsed, null is returned rather than an empty array.
            return ls.Count > 0 ? ls.ToArray() : null;
        }

        /// <summary>
        /// 转自定义枚举类型
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="customType">自定义类型</param>
        /// <param name="enumType">枚举类型</param>
        /// <returns></returns>
        public static object? ToValue(this string str, CustomTypeEnum customType, Type? enumType = null)
        {
            // Each case calls a converter with its default arguments, so blank or unparsable text
            // gives 0, false or DateTime.MinValue rather than an error.
            switch (customType)
            {
                case CustomTypeEnum.String:
                    return str;

                case CustomTypeEnum.Enums:
                    // Without an enumType, ToEnum returns null for any text.
                    return str.ToEnum(enumType);

                case CustomTypeEnum.Boolean:
                    return str.ToBoolean();

                case CustomTypeEnum.Short:
                    return str.ToShort();

                case CustomTypeEnum.UShort:
                    return str.ToUShort();

                case CustomTypeEnum.Int:
                    return str.ToInt();

                case CustomTypeEnum.UInt:
                    return str.ToUInt();

                case CustomTypeEnum.Long:
                    return str.ToLong();

                case CustomTypeEnum.ULong:
                    return str.ToULong();

                case CustomTypeEnum.Float:
                    return str.ToFloat();

                case CustomTypeEnum.Double:
                    return str.ToDouble();

                case CustomTypeEnum.Decimal:
                    return str.ToDecimal();

                case CustomTypeEnum.DateTime:
                    return str.ToDateTime();

                case CustomTypeEnum.Array:
                case CustomTypeEnum.StrArray:
                    // Both members produce the same string array from a comma-separated list.
                    return str.ToStrArray();

                case CustomTypeEnum.BooleanArray:
                    return str.ToBooleanArray();

                case CustomTypeEnum.IntArray:
                    return str.ToIntArray();

                case CustomTypeEnum.LongArray:
                    return str.ToLongArray();

                case CustomTypeEnum.FloatArray:
                    return str.ToFloatArray();

                case CustomTypeEnum.DoubleArray:
                    return str.ToDoubleArray();

                case CustomTypeEnum.DecimalArray:
                    return str.ToDecimalArray();

                case CustomTypeEnum.EnumsArray:
                    // Select is deferred, so this returns a lazy sequence rather than an array.
                    // Items that fail to parse come back as null and are kept, and blank input
                    // gives null.
                    return str.ToStrArray()?.Select(t => t.ToEnum(enumType));

                case CustomTypeEnum.Nullable:
                case CustomTypeEnum.StrNullable:
                    // The text is returned unchanged, null included.
                    return ToStrNullable(str);

                case CustomTypeEnum.BooleanNullable:
                    // These Nullable converters return null only for null input. Blank text still
                    // gives false or 0.
                    return str.ToBooleanNullable();

                case CustomTypeEnum.IntNullable:
                    return str.ToIntNullable();

                case CustomTypeEnum.LongNullable:
                    return str.ToLongNullable();

                case CustomTypeEnum.FloatNullable:
                    return str.ToFloatNullable();

                case CustomTypeEnum.DoubleNullable:
                    return str.ToDoubleNullable();

                case CustomTypeEnum.DecimalNullable:
                    return str.ToDecimalNullable();

                case CustomTypeEnum.EnumsNullable:
                    // This case behaves exactly like the Enums case.
                    return str.ToEnum(enumType);

                default:
                    // The message shows both the member name and its numeric value.
                    throw new NotSupportedException(string.Format("不支持对 {0}[{1}] 类型的转换.", customType, (int)customType));
            }
        }

        /// <summary>
        /// 转字符串方法
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        public static string ToStringEx(this object obj)
        {
            if (obj == null)
            {
                // Null becomes an empty string, not the text "null".
                return "";
            }

            var obj2type = obj.GetType();

            if (obj2type.IsArrayOrList())
            {
                if (obj is IEnumerable enumerable)
                {
                    // Elements are joined with their own ToString, and null elements become empty.
                    // A nested collection or custom object inside the list is not formatted again.
                    return string.Join(",", enumerable.Cast<object>());
                }
            }

            // 自定义类型
            if (obj2type.IsCustomType())
            {
                // A type reported as custom is written as JSON through ToJson.
                return obj.ToJson();
            }

            return obj.ToString();
        }

        /// <summary>
        /// 转字符串方法
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        public static string ToCsvEx(this object obj)
        {
            if (obj == null)
            {
                return "";
            }

            var obj2type = obj.GetType();

            if (obj2type.IsArrayOrList())
            {
                if (obj is IEnumerable enumerable)
                {
                    // Example: a list holding 1 and 2 becomes "【1、2】".
                    return "【" + string.Join("、", enumerable.Cast<object>()) + "】";
                }
            }

            // 自定义类型
            if (obj2type.IsCustomType())
            {
                // A custom object's JSON is wrapped in the same full-width brackets as lists.
                return "【" + obj.ToJson() + "】";
            }

            return obj.ToString();
        }

        /// <summary>
        /// 转为JOSN字符串的方法
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        public static string ToJson(this object obj)
            => JsonConvert.SerializeObject(obj, new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver(),
                DateFormatString = "yyyy-MM-dd HH:mm:ss",
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

        /// <summary>
        /// Maps each ASCII punctuation key to the full-width characters the array converters
        /// replace with it. Quotes map to both their opening and closing forms. A separator with no
        /// key here gets no replacement.
        /// </summary>
        private static readonly IReadOnlyDictionary<char, char[]?>
            BuiltInChar2ChineseCharMap = new ConcurrentDictionary<char, char[]?>
            {
                ['!'] = new[] { '！' },
                ['"'] = new[] { '“', '”' },
                ['\''] = new[] { '‘', '’' },
                ['('] = new[] { '（' },
                [')'] = new[] { '）' },
                [','] = new[] { '，' },
                ['.'] = new[] { '。' },
                [':'] = new[] { '：' },
                [';'] = new[] { '；' },
                ['<'] = new[] { '《' },
                ['>'] = new[] { '》' },
            };

        /// <summary>
        /// 转成内置基本类型名称
        /// 返回空字符串或抛出异常
        /// boolean、short、int、long、float、double、decimal、string
        /// <para>
        ///     如果是
        ///     可空类型，返回：boolean?、int?、long?、float?、double?、decimal?
        ///     数组类型，返回：[]Boolean、[]Int32、[]Int64、[]Single、[]Double、[]decimal、[]String
        /// </para>
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public static string ToBuiltInName(this Type type)
            => type.GetCustomTypeName();

        /// <summary>
        /// 转成枚举类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static CustomTypeEnum ToCustomTypeEnum(this Type type) => type.CalcCustomTypeEnum();

        /// <summary>
        /// 转成枚举
        /// </summary>
        /// <param name="strObj">要转换的字符串（默认为空字符串）</param>
        /// <param name="enumType">对应的枚举类型（不设置时为类型为null）</param>
        /// <returns></returns>
        public static object? ToEnum(this string? strObj, Type? enumType = null)
        {
            // Null becomes empty here so the blank check below covers null, empty and whitespace
            // input alike.
            var str = strObj?.Trim() ?? string.Empty;

            // A missing enum type or blank text gives null without calling Enum.Parse.
            if (enumType == null || string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            try
            {
                // Names are matched with case. Enum.Parse also accepts numeric text even when no
                // member has that value, and it combines comma-separated names.
                return Enum.Parse(enumType, str);
            }
            catch (Exception)
            {
                // Every parse error gives null, including an unknown name or a type that is not an
                // enum.
                return null;
            }
        }

        /// <summary>
        /// 字符串转DataTable
        /// </summary>
        /// <param name="str">要转换的字符串</param>
        /// <returns></returns>
        public static DataTable? ToDataTable(this string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            var tb = new DataTable();
            // Splitting on '\r' and '\n' separately means a CRLF pair yields an extra empty line.
            // That line and any other blank lines are skipped when rows are added below.
            var ls = str.Split('\r', '\n').Select(t => t.Split('\t')?.ToList()).ToList();

            // Split always returns at least one element, so Max has input. The widest line sets
            // the column count.
            int maxCol = ls.Max(t => t.Count);
            int maxRow = ls.Count;

            // Writes the line count and column count to the console. The line count includes blank
            // lines that are never added as rows.
            Console.WriteLine($"行{maxRow}，列{maxCol}");

            for (int i = 0; i < maxCol; i++)
            {
                // Columns added by name alone hold strings and are named "列1", "列2" and so on.
                tb.Columns.Add($"列{i + 1}");
            }

            ls.ForEach(r =>
            {
                // Guards against an empty cell list before the blank-row check.
                if ((r?.Count ?? -1) <= 0)
                {
                    return;
                }

                // A line whose cells are all blank, such as the empty entry from CRLF, adds no
                // row.
                if (r.TrueForAll(t => string.IsNullOrWhiteSpace(t)))
                {
                    return;
                }

                var sr = new List<object>();
                sr.AddRange(r);

                // A line with fewer cells than the widest one leaves its remaining columns at
                // their default value.
                tb.Rows.Add(sr.ToArray());
            });

            return tb;
        }

        /// <summary>
        /// 将字符串数组转化为只带列的数据表的克隆
        /// </summary>
        /// <param name="strs"></param>
        /// <returns></returns>
        public static DataTable? ToDataTableClone(this string[]? strs)
        {
            if (strs == null || strs.Length == 0)
            {
                // Null or empty input returns null rather than a table without columns.
                return null;
            }

            var tab = new DataTable();
            for (int i = 0; i < strs.Length; i++)
            {
                // A null name is passed as an empty string, and DataTable gives such a column a
                // default name. A repeated name makes Columns.Add throw.
                _ = tab.Columns.Add(strs[i] ?? "", typeof(string));
            }

            return tab;
        }

        /// <summary>
        /// 添加统计行
        /// </summary>
        /// <param name="srctable">数据表</param>
        /// <param name="summarInfoPair">统计信息对，如果使用标题或名称，区分大小写</param>
        /// <param name="caption">默认标题</param>
        /// <param name="isIndexValue">指示输入的列是否为索引</param>
        /// <returns></returns>
        public static DataTable? ToAddSummaryRow(this DataTable srctable, Dictionary<string, DataSumFuncEnum> summarInfoPair, string caption = "总计", bool isIndexValue = false)
        {
            // The summary row goes on a copy, so the source table is never modified. A null source
            // gives null.
            DataTable? tab = srctable?.Copy();
            if (tab == null || tab.Rows.Count == 0)
            {
                // A table with no rows is returned as a plain copy with no summary row.
                return tab;
            }
            else if (summarInfoPair == null || summarInfoPair.Count == 0)
            {
                return tab;
            }

            string[]? keys = null;
            int[]? indexs = null;
            if (isIndexValue)
            {
                indexs = summarInfoPair.Keys.Select(t =>
                {
                    // Blank or non-numeric keys become -1 because the blank flag is false, so they
                    // are rejected like negative numbers. For example, "abc" throws here before
                    // any column is read.
                    int index = t.ToInt(-1, false);
                    if (index < 0)
                        throw new ArgumentException($"[{t}]不是有效的索引值");

                    return index;
                }).ToArray();
            }
            else
            {
                keys = summarInfoPair.Keys.ToArray();
            }

            // The new row is not part of the table until the Add call at the end, so the Count
            // case below sees only the data rows.
            var row = tab.NewRow();

            bool isOK = false;
            for (int i = 0; i < tab.Columns.Count; i++)
            {
                var col = tab.Columns[i];

                bool ts = false;
                string key = string.Empty;

                object[] objArr = Array.Empty<object>();
                if (isIndexValue)
                {
                    // An index at or beyond the column count never matches and is ignored.
                    ts = indexs!.Any(t => t == i);
                    // The pair is looked up by the key that reads as this index, so "02" and " 2"
                    // both match column 2.
                    key = summarInfoPair.Keys.FirstOrDefault(t => t.ToInt(-1, false) == i) ?? string.Empty;
                    // In index mode the column's values are collected even when the column was not
                    // selected.
                    objArr = tab.AsEnumerable().Select(t => t[i]).ToArray();
                }
                else
                {
                    // Keys are compared with case against the column's Caption or ColumnName.
                    // Caption equals ColumnName unless it was set separately.
                    ts = keys!.Any(t => t == col.Caption || t == col.ColumnName);
                    if (ts == true)
                    {
                        // When one key matches the caption and another the name, the first in
                        // dictionary order wins.
                        key = keys!.FirstOrDefault(t => t == col.Caption || t == col.ColumnName)!;
                        objArr = tab.AsEnumerable().Select(t => t[col]).ToArray();
                    }
                }

                // Tracks whether any column matched. If none did, no summary row is added.
                isOK |= ts;

                if (ts)
                {
                    // The DataRow converts the value to the column's type. Putting the caption
                    // text, or the empty string Sum returns for unknown types, into a numeric
                    // column throws.
                    row[col] = summarInfoPair[key] switch
                    {
                        DataSumFuncEnum.Caption => caption,
                        DataSumFuncEnum.Count => tab.Rows.Count,
                        DataSumFuncEnum.DistinctCount => objArr.Distinct().Count(),
                        DataSumFuncEnum.Sum => objArr.Sum(ToBuiltInName(col.DataType)),
                        _ => string.Empty
                    };
                }
            }

            // Rows are added only when at least one key matched a column.
            if (isOK == true)
                tab.Rows.Add(row);

            return tab;
        }

        /// <summary>
        /// 检查当前行 toCol 值为空白字符，用 frmCol 进行替换
        /// </summary>
        /// <param name="row"></param>
        /// <param name="frmCol"></param>
        /// <param name="toCol"></param>
        public static void CopyIfNull(this DataRow row, string frmCol, string toCol)
        {
            // DBNull's text is empty, so database nulls count as blank and get replaced.
            string s1 = row[toCol]?.ToString() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(s1))
            {
                // The source cell is copied as text, so the target column's type must accept that
                // text.
                row[toCol] = row[frmCol]?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// 求和
        /// </summary>
        /// <param name="values"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public static object Sum(this IEnumerable<object>? values, string typeName)
        {
            // Null input gives boxed int 0, while an unknown type name gives an empty string
            // further down.
            if (values == null)
                return 0;

            switch (typeName)
            {
                // 精确值
                case "bool":
                    // Each value goes through its ToString and the lowercasing converter. DBNull
                    // and unparsable text count as false or 0. Here the result is the number of
                    // true values: "1", "true" and "True" each add 1.
                    return values.Select(t => t.ToString().ToBoolean())!.Sum(t => t ? 1 : 0);

                case "short":
                    // Short values are widened to int. Enumerable.Sum on int uses checked
                    // arithmetic and throws if the total overflows.
                    return values.Select(t => t.ToString().ToShort())!.Sum(t => (int)t);

                case "int":
                    return values.Select(t => t.ToString().ToInt())!.Sum(t => (int)t);

                case "long":
                    // For example, the values "3", "x" and DBNull add up to 3 + 0 + 0 = 3.
                    return values.Select(t => t.ToString().ToLong())!.Sum(t => (long)t);

                // 近似值，以下用精确计算转换成近似值

                case "float":
                    // This and the next two cases return a boxed value of the column's own type.
                    return values.Select(t => t.ToString().ToFloat())!.Sum(t => (float)t);

                case "double":
                    return values.Select(t => t.ToString().ToDouble())!.Sum(t => (double)t);

                case "decimal":
                    return values.Select(t => t.ToString().ToDecimal())!.Sum(t => (decimal)t);

                case "ushort":
                    // Ushort values are summed as int, like short.
                    return values.Select(t => t.ToString().ToUShort())!.Sum(t => (int)t);

                case "uint":
                    // Uint values are widened to long, so totals beyond the uint range still fit.
                    return values.Select(t => t.ToString().ToUInt())!.Sum(t => (long)t);

                case "ulong":
                    // Enumerable.Sum has no ulong overload, so the values are added in a loop.
                    var sumResult = 0UL;
                    var ulongValues = values.Select(t => t.ToString().ToULong()).ToArray()!;
                    foreach (var value in ulongValues)
                        sumResult += value;
                    return sumResult;

                default: break;
            }

            // Type names not listed, including string columns, give an empty string rather than a
            // number.
            return string.Empty;
        }
    }
}
