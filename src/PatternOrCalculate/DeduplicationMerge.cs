namespace SolreTor.PublicCommons.PatternOrCalculate;

/// <summary>
/// 集合去重以后返回的新对象为了节约资源可能返回两个对象中的任何一个，如果对返回的新对象修改，会影响返回结果
/// 如果返回的对象有修改需求时，请重写此方法，返回一个新的对象
/// </summary>
public delegate S DeduplicationMerge<T, V, S>(T obA, V ob2);
