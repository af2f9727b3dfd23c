namespace SolreTor.PublicCommons.PatternOrCalculate;

/// <summary>
/// 常用职责链方法接口 链式调用
/// </summary>
/// <typeparam name="TRequest">请求原型</typeparam>
/// <typeparam name="TResponse">响应原型</typeparam>
public interface ICommonCoR<TRequest, TResponse>
{
	/// <summary>
	/// 请求
	/// </summary>
	ResultInfoCoR<TResponse> Handle(TRequest request);
	
	/// <summary>
	///  向职责链添加自己的职责处理
	/// </summary>
    /// <param name="handle">设置下一步处理的请求</param>
    /// <param name="passWhenNextHandleExites">当前面的处理出现问题时，继续执行下一步处理</param>
    /// <returns>当前对象</returns>
    ICommonCoR<TRequest, TResponse> SetNextHandle(ICommonCoR<TRequest, TResponse> handle, bool passWhenNextHandleExites=true);
}
