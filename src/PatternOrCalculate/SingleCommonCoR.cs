using System;

namespace SolreTor.PublicCommons.PatternOrCalculate
{
    /// <summary>
    /// 默认使用责任链模式的公共处理类
    /// </summary>
    /// <typeparam name="TRequest">请求类型</typeparam>
    /// <typeparam name="TResponse">响应类型</typeparam>
    public class SingleCommonCoR<TRequest,TResponse> : BaseCommonCoR<TRequest, TResponse>
    {
        /// <summary>
        /// 责任处理链
        /// </summary>
        private Func<TRequest,ResultInfoCoR<TResponse>> _func;

        /// <summary>
        /// 指定的责任处理链
        /// </summary>
        /// <param name="func">责任处理链</param>
        public SingleCommonCoR(Func<TRequest, ResultInfoCoR<TResponse>> func)
        {
            this._func = func;
        }

        /// <summary>
        /// 当前环节处理的方式
        /// </summary>
        /// <param name="request">请求类型</param>
        /// <returns>处理结果</returns>
        protected override ResultInfoCoR<TResponse> OnHandle(TRequest request)
        {
            // A null _func throws here on first use, since the constructor does not check it.
            return _func(request);
        }
    }
}
