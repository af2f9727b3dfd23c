using System.Diagnostics;

namespace SolreTor.PublicCommons.PulibcModels
{
    /// <summary>
    /// 基于 bool 成功与否 和 string 信息 以及可能携带的 Tag 参数的返回值<br/>
    /// 可配置隐式类型对象转换
    /// </summary>
    /// <typeparam name="T">TupleResult 携带的 Tag 泛型</typeparam>
    public class TupleResult<T>
    {
        /// <summary>
        /// 成功与否
        /// </summary>
        public bool Success { get; set; } = false;

        /// <summary>
        /// 描述信息
        /// </summary>
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// 返回时携带的 标签代表的 值
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T tag2 = default(T);
        /// <summary>
        /// 返回时携带的 标签代表的 值
        /// </summary>
        public T Tag
        {
            get
            {
                return tag2;
            }
            set { tag2 = value; }
        }

        /// <summary>
        /// 空参数构造
        /// </summary>
        public TupleResult()
        {
        }

        /// <summary>
        /// 可赋值的构造
        /// </summary>
        /// <param name="success">成功与否</param>
        /// <param name="message">返回信息</param>
        public TupleResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        /// <summary>
        /// 可赋值的构造
        /// </summary> 
        /// <param name="success">成功与否</param>
        /// <param name="message">返回信息</param>
        /// <param name="tag">携带的返回结果类型</param>
        public TupleResult(bool success, string message, T tag)
        {
            Success = success;
            Message = message;
            Tag = tag;
        }

        #region 隐式类型转换配置

        /// <summary>
        /// 从元组转换到 TupleResult
        /// </summary>
        /// <param name="obj">元组</param>
        public static implicit operator TupleResult<T>((bool Success, string Message, T Tag) obj)
        {
            // Lets a method declared to return TupleResult<T> simply return (true, "ok", value).
            return new TupleResult<T>(obj.Success, obj.Message, obj.Tag);
        }

        /// <summary>
        /// 从 TupleResult 转换到元组
        /// </summary>
        /// <param name="obj">TupleResult</param>
        public static implicit operator (bool Success, string Message, T Tag)(TupleResult<T> obj)
        {
            return (obj.Success, obj.Message, obj.Tag);
        }
        /// <summary>
        /// 将类型拆解成 bool ,string 和 Tag 的形式
        /// </summary>
        /// <param name="success"></param>
        /// <param name="message"></param>
        /// <param name="tag"></param>
        public void Deconstruct(out bool success, out string message, out T tag)
        {
            success = Success;
            message = Message;
            tag = Tag;
        }
        #endregion


        #region TupleResult<T> 隐式转换基于 bool string 的 TupleResult<T>

        /// <summary>
        /// 转换基于 bool string 的类型
        /// </summary>
        /// <param name="obj">obj</param>
        public static implicit operator TupleResult<T>((bool Success, string Message) obj)
        {
            // A two-item tuple leaves Tag at default(T), null for reference types.
            return new TupleResult<T>(obj.Success, obj.Message, default(T));
        }
        #endregion
    }

    /// <summary>
    /// 基于 bool 成功与否 和 string 信息 以及可能携带的 Tag 参数的返回值<br/>
    /// 可配置隐式类型对象转换<br/><br/>
    /// 携带参数为 <see cref="object"/>
    /// </summary>
    public class TupleResult : TupleResult<object>
    {
        /// <summary>
        /// 空参数构造
        /// </summary>
        public TupleResult() { }

        /// <summary>
        /// 可赋值的构造
        /// </summary>
        /// <param name="success">成功与否</param>
        /// <param name="message">返回信息</param>
        public TupleResult(bool success, string message):base(success, message){}

        /// <summary>
        /// 可赋值的构造
        /// </summary> 
        /// <param name="success">成功与否</param>
        /// <param name="message">返回信息</param>
        /// <param name="tag">携带的返回结果类型</param>
        public TupleResult(bool success, string message, object tag):base(success, message, tag){}

        #region 隐式类型转换配置

        /// <summary>
        /// 从元组转换到 TupleResult
        /// </summary>
        /// <param name="obj">元组</param>
        public static implicit operator TupleResult((bool Success, string Message, object? Tag) obj)
        {
            return new TupleResult(obj.Success, obj.Message, obj.Tag);
        }

        /// <summary>
        /// 从 TupleResult 转换到元组
        /// </summary>
        /// <param name="obj">TupleResult</param>
        public static implicit operator (bool Success, string Message, object? Tag)(TupleResult obj)
        {
            return (obj.Success, obj.Message, obj.Tag);
        }
        /// <summary>
        /// 将类型拆解成 bool ,string 和 Tag 的形式
        /// </summary>
        /// <param name="success"></param>
        /// <param name="message"></param>
        /// <param name="tag"></param>
        public new void Deconstruct(out bool success, out string message, out object? tag)
        {
            success = Success;
            message = Message;
            tag = Tag;
        }
        #endregion


        #region TupleResult<T> 隐式转换基于 bool string 的 TupleResult<T>

        /// <summary>
        /// 转换基于 bool string 的类型
        /// </summary>
        /// <param name="obj">obj</param>
        public static implicit operator TupleResult((bool Success, string Message) obj)
        {
            // The two-item form sets Tag to null.
            return new TupleResult(obj.Success, obj.Message, null);
        }
        #endregion
    }
}
