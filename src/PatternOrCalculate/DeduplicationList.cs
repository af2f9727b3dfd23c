using System;
using System.Collections.Generic;

namespace SolreTor.PublicCommons.PatternOrCalculate
{
    /// <summary>
    /// 可进行自动去重的列表
    /// </summary>
    /// <typeparam name="T">泛型</typeparam>
    public class DeduplicationList<T> : List<T>
    {
        /// <summary>
        /// 去重命令
        /// </summary>
        protected DeduplicationComapre<T, T> comapre;
        /// <summary>
        /// 重复项选择合并项命令
        /// </summary>
        protected DeduplicationMerge<T, T, T> merge2new;
        /// <summary>
        /// 是否开启去重
        /// </summary>
        protected bool isDeduplication = true;

        /// <summary>
        /// 指定去重命令
        /// </summary>
        /// <param name="comapre">去重命令</param>
        /// <param name="merge2new">重复项选择合并项命令</param>
        public DeduplicationList(DeduplicationComapre<T, T> comapre, DeduplicationMerge<T, T, T>? merge2new)
        {
            this.comapre = comapre;
            this.merge2new = merge2new;
        }

        /// <summary>
        /// 是否开启去重
        /// </summary>
        public bool IsDeduplication { get => isDeduplication; set => isDeduplication = value; }

        /// <summary>
        /// This hides List&lt;T&gt;.Add rather than overriding it, so calls through List&lt;T&gt;
        /// or IList&lt;T&gt; skip deduplication.
        /// </summary>
        public void Add(T item)
        {
			// With merge2new set but comapre null, this branch is skipped and comapre is invoked
			// below, which throws.
			if(!IsDeduplication || comapre == null && merge2new == null)
			{
                base.Add(item);
            }
			else
			{
                // 去重
                int nums = Count;
                bool isDuplication = false;
                // Linear scan, so adding n items costs O(n²) comparisons.
                for(int i = 0; i < nums; i++)
				{
					if (comapre(base[i], item))
					{
                        // 是否重复
                        isDuplication = true;
						// Without a merge delegate the duplicate is dropped and the existing item
						// kept; with one, the merged result replaces it in place.
						if (merge2new != null)
						{
                            // 合并重复项配置
                            base[i] = merge2new(base[i], item);
						}
						// Only the first match is merged; later duplicates already in the list are
						// not examined.
						break;
					}
				}
				if(!isDuplication)
				{
                    // 不是重复项
                    base.Add(item);
				}

            }
        }

        /// <summary>
        /// 将指定集合的元素添加到 List 的末尾, 若设置了去重则按设置的去重比较器和合并 比较器 做合并处理
        /// </summary>
        /// <param name="collection">要添加的元素。collection 自身不能为 null，但它可以包含值为 null 的元素。</param>
        /// <exception cref="T:System.ArgumentNullException">collection 为 null。</exception>
        public new void AddRange(IEnumerable<T> collection)
        {
			// Items go through Add one by one so duplicates within the collection itself are also
			// merged.
			if (isDeduplication)
			{
				foreach (var item in collection)
				{
					Add(item);
				}
			}
			else
			{
				base.AddRange(collection);
			}

        }
    }
}
