using SolreTor.PublicCommons.DynamicSearch;
using System.Collections.Generic;

namespace SolreTor.PublicCommons.PulibcModels
{
    /// <summary>
    /// 数据库查询返回的表格
    /// </summary>
    public class DynamicSearchTable
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 列名集合
        /// </summary>
        public string[] ColumnName { get; set; }

        /// <summary>
        /// 列名和列的数据类型对应
        /// </summary>
        public Dictionary<string, TheoryParamTypeEnum> ColumnName2ColumnType { get; set; }

        /// <summary>
        /// 表格数据
        /// </summary>
        public List<Dictionary<string, object>> Table { get; set; }

        /// <summary>
        /// 列名称和列 展示状态 对应
        /// </summary>
        public Dictionary<string, bool> ColumnName2Visible { get; set; }
    }
}
