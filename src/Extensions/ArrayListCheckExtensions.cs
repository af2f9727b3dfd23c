/*
 * Extension methods for sequences: null-safe emptiness tests, an ordered element-by-element
 * comparison, and set operations that give null instead of an empty result. It also groups items
 * with a caller-supplied "same" predicate. And, Or and Not all test their inputs with
 * IsNullOrEmpty, so a null sequence and an empty one are handled alike. The predicate GroupBy
 * first has ToObj2IntKeyPair give each item an int group number. It then groups the source by that
 * number and returns the item-to-number dictionary too, so callers can look up an item's group
 * later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SolreTor.PublicCommons.Extensions
{
    public static class ArrayListCheckExtensions
    {
        /// <summary>
        /// True only for a non-null sequence with at least one element; Any stops at the first
        /// element, so a lazy sequence is not fully enumerated.
        /// </summary>
        public static bool IfNotEmpty<T>(this IEnumerable<T> counts)
        {
            return counts != null && counts.Any();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> counts)
        {
            return counts == null || !counts.Any();
        }

        /// <summary>
        /// Also true when the sequence has elements but none satisfies the predicate.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> counts, Func<T, bool> predicate)
        {
            return counts == null || !counts.Any(predicate);
        }


        [Obsolete]
        public static bool IsNotNullAndEmpty<T>(this IEnumerable<T> counts) => counts != null && counts.Any();


        /// <summary>
        /// 确定两个序列是否相同
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="isEquals">所需执行比较的委托，是两个T类型元素的是否相等的判断返回；为空时使用 object.Equals</param>
        public static bool IsSameValueInOrder<T>(this IEnumerable<T> list1, IEnumerable<T> list2, Func<T, T, bool> isEquals = null)
        {
            // Null on either side, or two empty sequences, counts as not the same.
            if (list1 == null || list2 == null)
                return false;
            // Each input is enumerated twice, once by LongCount and once by ToArray, so a lazy
            // source must yield the same items both times.
            var some1 = list1.LongCount();
            if (some1 == 0)
                return false;
            if (some1 != list2.LongCount())
                return false;

            var arr1 = list1.ToArray();
            var arr2 = list2.ToArray();

            // Elements are compared by position, so [1,2,3] against [1,3,2] fails at index 1 even
            // though both hold the same values.
            for (long i = 0; i < some1; i++)
            {
                if (isEquals != null)
                {
                    if (!isEquals(arr1[i], arr2[i]))
                        return false;
                }
                else
                {
                    if (object.Equals(arr1[i], arr2[i]) == false)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 求交集
        /// </summary>
        public static IEnumerable<TSource> And<TSource>(this IEnumerable<TSource> list, IEnumerable<TSource> list2)
        {
            // Null comes back when either input is null or empty, or when nothing is shared;
            // Intersect's result is lazy and distinct, and the emptiness test enumerates it once
            // before the caller does.
            if (list.IsNullOrEmpty() || list2.IsNullOrEmpty())
                return null;
            var temp = list.Intersect(list2);
            return temp.IsNullOrEmpty() ? null : temp;
        }

        /// <summary>
        /// 求并集
        /// </summary>
        public static IEnumerable<TSource> Or<TSource>(this IEnumerable<TSource> list, IEnumerable<TSource> list2)
        {
            // When only one side has items it is returned unchanged, duplicates included; Union,
            // which removes duplicates, runs only when both have items: Or(null, [1,1]) gives
            // [1,1], Or([1],[1,2]) gives [1,2].
            if (list.IsNullOrEmpty() && list2.IsNullOrEmpty())
                return null;
            if (list.IsNullOrEmpty())
                return list2;
            if (list2.IsNullOrEmpty())
                return list;
            var temp = list.Union(list2);
            return temp.IsNullOrEmpty() ? null : temp;
        }

        /// <summary>
        /// 求list除去list2的元素
        /// </summary>
        public static IEnumerable<TSource> Not<TSource>(this IEnumerable<TSource> list, IEnumerable<TSource> list2)
        {
            // A null or empty list2 returns list as it is, even when list is null; otherwise
            // Except gives the distinct elements of list not in list2, or null if none are left.
            if (list2.IsNullOrEmpty())
                return list;
            if (list.IsNullOrEmpty())
                return null;
            var temp = list.Except(list2);
            return temp.IsNullOrEmpty() ? null : temp;
        }

        /// <summary>
        /// 按照当前集合中的元素进行判断返回由判断条件的结果决定的分组，同时返回该分组字典
        /// <para>Item1：可通过 【IEnumerable&lt;IGrouping&lt;int, <see cref="TSource"/>&gt;&gt;】 返回值 的 Key 匹配</para>
        /// <para>Item2：可通过 【<see cref="TSource"/>】 返回值 的 Key.ToString() 匹配</para>
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="source"></param>
        /// <param name="isSamePredicateFunc"></param>
        /// <returns></returns>
        public static (IEnumerable<IGrouping<int, TSource>> groupDatas, Dictionary<TSource, int> ObjKeyPairs) GroupBy<TSource>(this IEnumerable<TSource> source, Func<TSource, TSource, bool> isSamePredicateFunc)
        {

            if (isSamePredicateFunc == null)
            {
                throw new ArgumentNullException(nameof(isSamePredicateFunc) + " 不能为空！");
            }

            // The dictionary's keys use TSource's default equality, so equal items share one entry
            // before the predicate is ever asked.
            var obj2IntKeyPair = source.ToObj2IntKeyPair(isSamePredicateFunc);

            // The source is enumerated again here, so it must yield the same items it yielded
            // while the dictionary was built.
            return (source.GroupBy(obj2IntKeyPair), obj2IntKeyPair);
        }

        public static IEnumerable<IGrouping<int, TSource>> GroupBy<TSource>(this IEnumerable<TSource> source, Dictionary<TSource, int> obj2IntKeyPair)
        {
            // Each element's group key is its number in the dictionary; an element missing from it
            // throws KeyNotFoundException.
            return source.GroupBy(t => obj2IntKeyPair[t]);
        }

        /// <summary>
        /// 将自定义对象转换为 含key的字典
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="source"></param>
        /// <param name="isSamePredicateFunc"></param>
        /// <param name="tmpIndex"></param>
        /// <returns></returns>
        public static Dictionary<TSource, int> ToObj2IntKeyPair<TSource>(this IEnumerable<TSource> source, Func<TSource, TSource, bool> isSamePredicateFunc, int tmpIndex = 0)
        {
            if (isSamePredicateFunc == null)
            {
                throw new ArgumentNullException(nameof(isSamePredicateFunc) + " 不能为空！");
            }
            // Numbers start at tmpIndex and rise by one per new group, in order of first
            // appearance: ["a","A","b"] with a case-insensitive predicate and tmpIndex 0 gives
            // a→0, A→0, b→1.
            Dictionary<TSource, int> dic = new Dictionary<TSource, int>();

            if(source == null)
            {
                return dic;
            }

            // A null item throws ArgumentNullException from ContainsKey. Each new item is tested
            // against every stored key, so the work grows with the square of the distinct item
            // count. If the predicate matches keys with different numbers, the first match found
            // while enumerating the dictionary wins.
            foreach (var item in source)
            {
                // A repeated item keeps the number it got the first time.
                if (dic.ContainsKey(item)) continue;
                // Matching uses the predicate, not the dictionary's own equality, so items the
                // predicate calls the same share one number; an item that matches no earlier key
                // gets a new number.
                var matchedKey = dic.Where(t => isSamePredicateFunc(t.Key, item)).Select(t => (int?)t.Value).FirstOrDefault();
                dic.Add(item, matchedKey ?? tmpIndex++);
            }

            return dic;
        }

    }
}
