/*
 * Holds the options for relating an outer and an inner table: the key column on each side, how the
 * two row sets combine, which columns each side returns, filter expressions, how clashing column
 * names are renamed, and whether null or empty values are ignored. Every option has a default
 * except the two key column names, which stay null until set.
 */
using Newtonsoft.Json;

namespace SolreTor.PublicCommons.DynamicSearch;

/// <summary>
/// The defaults are the Custom set operation, no column or filter arrays, and all four flags true.
/// </summary>
public class TableTheoyConfig
{
    /// <summary>
    /// 外部表关联列名
    /// </summary>
    public string OutTableKeyColName { get; set; }
    /// <summary>
    /// 内部表关联列名
    /// </summary>
    public string InTableKeyColName { get; set; }
    /// <summary>
    /// 集关系
    /// </summary>
    public SetsOperationEnum SetsOperation { get; set; } = SetsOperationEnum.Custom;
    /// <summary>
    /// 外部表返回列名
    /// 为空时返回全部列名
    /// </summary>
    public string[] OutTableShowColName { get; set; } = null;
    /// <summary>
    /// 内部表返回列明
    /// 为空时返回全部列名
    /// </summary>
    public string[] InTableShowColName { get; set; } = null;
    /// <summary>
    /// 筛选条件
    /// </summary>
    public TheoryExpressionArrayItem[] FilterExpression { get; set; } = null;
    /// <summary>
    /// 存在列名重复时，自动更改，达到不冲突目标
    /// 默认：是，按序号
    /// </summary>
    public bool UseNumberReplaceColNameOnCreated { get; set; } = true;
    /// <summary>
    /// 存在列名重复时，外部表或内部表为空白列名时的后缀命名方式
    /// 默认：是，列名
    /// </summary>
    public bool UseColNameAsSuffix { get; set; } = true;
    /// <summary>
    /// 存在列名重复时，存在后缀、前缀后后自动去掉原始前缀
    /// 默认：是。
    /// 如：StatementAppliance[_01_]ApplianceId， 表名.[_01_]表列名
    /// </summary>
    public bool AutoRemoteColNumberPrefixWhenUseColNameAsSuffix { get; set; } = true;
    /// <summary>
    /// 忽略空值或空字符串
    /// </summary>
    public bool IgnoreNullOrEmptyString { get; set; } = true;
}
