/*
 * Dictionary helpers: lookups that fall back to a value instead of throwing, running totals for
 * int and long values, bulk insertion of pairs, and swapping keys with values.
 */
using System.Collections.Generic;
using System.Linq;

namespace SolreTor.PublicCommons.Extensions
{
    public static class DictionaryExtensions
    {
        public static TKey ValueOrKey<TKey>(this Dictionary<TKey, TKey> dic, TKey key)
        {
            // A key with no mapping maps to itself; a null dictionary or null key also returns the
            // key, so TryGetValue never sees a null key.
            if (dic == null || key == null)
                return key;

            return dic.TryGetValue(key, out var val) ? val : key;
        }

        public static TValue ValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue defualt)
        {
            // Only the dictionary is checked for null; a null key reaches TryGetValue, which
            // throws ArgumentNullException.
            if (dic == null)
                return defualt;

            return dic.TryGetValue(key, out var val) ? val : defualt;
        }

        public static void NewOrUpdateAdd<TKey>(this Dictionary<TKey, int> dic, TKey key, int addedValue)
        {

            // An existing total grows by addedValue, a new key starts at it: {a:2} plus 3 for a
            // gives {a:5}. In an unchecked context an overflowing sum wraps.
            if (dic.TryGetValue(key, out int val))
            {
                dic[key] = val + addedValue;
            }
            else
                dic.Add(key, addedValue);
        }

        public static void NewOrUpdateAdd<TKey>(this Dictionary<TKey, long> dic, TKey key, long addedValue)
        {

            if (dic.TryGetValue(key, out long val))
            {
                dic[key] = val + addedValue;
            }
            else
                dic.Add(key, addedValue);
        }

        public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> dic, Dictionary<TKey, TValue> dict2) => dic.AddRange(dict2.Select(t => t));

        public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> dic, IEnumerable<KeyValuePair<TKey, TValue>> dict2)
        {
            // Add throws on a key already present, and pairs added before that key stay in the
            // dictionary.
            foreach (var item in dict2)
            {
                dic.Add(item.Key, item.Value);
            }
        }

        public static IEnumerable<KeyValuePair<TValue, TKey>> SwapKeyAndValue<TKey, TValue>(this Dictionary<TKey, TValue> dic)
        {
            // The result is lazy, not a dictionary; entries sharing a value come out as pairs with
            // the same key.
            return dic.Select(t => new KeyValuePair<TValue, TKey>(t.Value, t.Key));
        }
    }
}
