namespace SolreTor.PublicCommons.PatternOrCalculate
{
    /// <summary>
    /// 基础请求携带类型对象
    /// </summary>
    /// <typeparam name="TRequest">请求/响应类型</typeparam>
    public class ResultInfoCoR<TRequest>
    {
        /// <summary>
        /// 请求/响应的值
        /// </summary>
        public TRequest Value { get; set; }
        /// <summary>
        /// 是否已被处理
        /// </summary>
        public bool Handled { get; set; } = false;
        /// <summary>
        /// 是否成功（成功则不会被处理）
        /// </summary>
        public bool Succeeded { get; set; } = false;
    }
}
