namespace SolreTor.PublicCommons.PatternOrCalculate;

/// <summary>
/// 去重时比较器通用方法，返回对应对象是否被认为是两个对象
/// </summary>
/// <typeparam name="T">对象类型</typeparam>
/// <typeparam name="V">对象类型</typeparam>
/// <param name="obA">被重复的对象，此对象结构更利于抽取最终需要的值</param>
/// <param name="ob2">检测重复的对象</param>
public delegate bool DeduplicationComapre<T, V>(T obA, V ob2);
