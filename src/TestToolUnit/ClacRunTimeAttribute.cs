using System;

namespace SolreTor.PublicCommons.TestToolUnit
{
    /// <summary>
    /// 测试工具特性属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ClacRunTimeAttribute:Attribute
    {
        /// <summary>
        /// 附带的信息
        /// </summary>
        public string Info { get; set; } = string.Empty;

        /// <summary>
        /// 设置的指定 Key，为空则用函数名称
        /// </summary>
        public string Key { get; set; } = string.Empty;

        /// <summary>
        /// 默认构造
        /// </summary>
        public ClacRunTimeAttribute()
        {
            // Empty Key means the calling method's name is used as the timer key.
            Info = "";
            Key = "";
        }

        /// <summary>
        /// 携带 附带信息 的构造
        /// </summary>
        /// <param name="info">附带的描述内容</param>
        public ClacRunTimeAttribute(string info)
        {
            Info = info;
            Key = "";
        }

        /// <summary>
        /// 指定 KEY 并携带 附带信息 的构造
        /// </summary>
        /// <param name="info">附带的描述内容</param>
        public ClacRunTimeAttribute(string info,string key)
        {
            Info = info;
            Key = key;
        }
    }
}
