/*
 * Implements a chain of responsibility: Handle runs this link's OnHandle and passes the same
 * request down the chain until some link returns a result marked Handled. The next link is kept in
 * the shared nextHandle field, and SetNextHandle builds the chain by appending to it or replacing
 * it.
 */
namespace SolreTor.PublicCommons.PatternOrCalculate
{
    /// <summary>
    /// 基础的责任链处理类
    /// </summary>
    /// <typeparam name="TRequest">请求类型</typeparam>
    /// <typeparam name="TResponse">响应类型</typeparam>
    public abstract class BaseCommonCoR<TRequest, TResponse> : ICommonCoR<TRequest, TResponse>
    {
        /// <summary>
        /// 下一个处理链路
        /// </summary>
        protected ICommonCoR<TRequest, TResponse>? nextHandle = null;
        /// <summary>
        /// 当前环节处理的方式
        /// </summary>
        /// <param name="request">请求类型</param>
        /// <returns>处理结果</returns>
        protected abstract ResultInfoCoR<TResponse> OnHandle(TRequest request);

        /// <summary>
        /// 处理指定的请求（基础的责任链处理类）
        /// </summary>
        /// <param name="request">请求类型</param>
        /// <returns>处理结果</returns>
        public ResultInfoCoR<TResponse> Handle(TRequest request)
        {
            // A null result counts as not handled, so the request still moves on to the next link.
            var executResult =  OnHandle(request);
            if(!(executResult?.Handled ?? false))
			{
				if (nextHandle != null)
				{
                    // The next link's result replaces this link's result, even if that result is
                    // also unhandled.
                    executResult = nextHandle.Handle(request);
                }
			}
            // At the last link an unhandled or null result comes back to the caller unchanged.
            return executResult;
        }

        /// <summary>
        /// 设置下一个处理链路
        /// </summary>
        /// <param name="handle">处理链路</param>
        /// <param name="passWhenNextHandleExites">避免插入已存在的处理链路</param>
        /// <returns>处理链路</returns>
        public ICommonCoR<TRequest, TResponse> SetNextHandle(ICommonCoR<TRequest, TResponse> handle, bool passWhenNextHandleExites = true)
        {
            // In appending mode the handle is passed down through nextHandle until a link with no
            // successor takes it. Example: after a.SetNextHandle(b) and then a.SetNextHandle(c),
            // the chain is a→b→c.
            if (passWhenNextHandleExites)
            {
                if (nextHandle == null)
                    nextHandle = handle;
                else
                    nextHandle.SetNextHandle(handle, true);
            }
            else
            {
                // Replacing mode drops everything that followed this link before.
                nextHandle = handle;
            }
            // Returning this, not the new handle, lets chained calls keep appending from the head.
            return this;
        }
    }
}
