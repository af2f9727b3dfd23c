/*
 * Builds a new DataTable from two DataTables by compiling LINQ expression trees at run time. Join
 * checks the config, compiles an optional row-pair filter, then compiles two projections: one for
 * a single pair of rows and one for two row arrays. Custom mode tests every row pair against the
 * filter. The set modes group both tables by their key columns and merge the rows per key. The
 * resulting ExpandoObjects are de-duplicated and turned into a DataTable whose columns come from
 * the first result, while new2Old carries the number-to-name map from the projection step to the
 * table-building step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using SolreTor.PublicCommons.DynamicSearch;
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.ExtensionsToValue;

namespace SolreTor.PublicCommons.DynamicSearch
{
    public static class TableTheoyExtensions
    {
        /// <summary>
        /// 动态构建LINQ表达式，以实现表1和表2交集、并集、差集、自定义条件过滤生成新表
        /// </summary>
        /// <param name="table1">外表：Out</param>
        /// <param name="table2">内表：In</param>
        /// <param name="config">以2个表定义：表的关联不管是交集还是差集一律以Out为主进行过滤</param>
        /// <returns></returns>
        public static DataTable Join(this DataTable table1, DataTable table2, TableTheoyConfig config)
        {
            // Custom mode has no key columns to match on, so it needs at least one filter entry to
            // relate the two tables; the set modes need both key column names instead.
            if (config.FilterExpression.IsNullOrEmpty() && config.SetsOperation == SetsOperationEnum.Custom)
            {
                throw new ArgumentNullException("自定义查询： 至少指定一条过滤条件用于关联两个表");
            }
            if (config.SetsOperation != SetsOperationEnum.Custom 
                && (config.InTableKeyColName.IsNullOrEmpty() || config.OutTableKeyColName.IsNullOrEmpty()))
            {
                throw new ArgumentNullException("交集、并集、差集查询： 必须指定两个表关联的列名");
            }
            //参数类型体
            var paramex = Expression.Parameter(typeof(DataRow), "row1");
            var paramINex = Expression.Parameter(typeof(DataRow), "row2");
            var paraBexs = Expression.Parameter(typeof(IEnumerable<DataRow>), "row1s");
            var paraINexs = Expression.Parameter(typeof(IEnumerable<DataRow>), "row2s");
            // This is a call expression for Enumerable.Empty<DataRow>(); the array projection uses
            // it in place of a null row array.
            var paramsEmpty = Expression.Call(typeof(Enumerable), "Empty", new[] { typeof(DataRow) });
            // This stays null when no filter entries are given; only the Custom path calls it, and
            // the checks above make sure Custom always has entries.
            Func<DataRow, DataRow, Boolean> compiledFilterExpression = null;
            //创建过滤器表达式函数
            if (config.FilterExpression.IfNotEmpty())
            {
                // The first entry starts the chain, so its AndOrType is never read.
                var filterExpression = config.FilterExpression[0].Expression.ToExpression(config.IgnoreNullOrEmptyString, paramex, paramINex);
                var filterLen = config.FilterExpression.Length;
                // Entries are folded strictly left to right with no precedence, so A And B Or C
                // becomes (A && B) || C. An entry whose AndOrType is neither And nor Or is built
                // but left out of the chain.
                for (int i = 1; i < filterLen; i++)
                {
                    var item = config.FilterExpression[i];
                    var fExp = item.Expression.ToExpression(config.IgnoreNullOrEmptyString, paramex, paramINex);
                    if (item.AndOrType == AndOrTypeEnum.And)
                    {
                        filterExpression = filterExpression.AndAlso(fExp);
                    }
                    else if(item.AndOrType == AndOrTypeEnum.Or)
                    {
                        filterExpression = filterExpression.OrElse(fExp);
                    }
                }
                // Both rows are lambda parameters, so each filter entry can refer to the outer row
                // (row1) and the inner row (row2).
                Expression<Func<DataRow, DataRow, Boolean>> filter = Expression.Lambda<Func<DataRow, DataRow, bool>>(filterExpression, paramex, paramINex);
                compiledFilterExpression = filter.Compile();
            }

            //构造输出投影
            var (compiledSelectExpression, compiledSelectExpressionArray, new2Old) = CalcSelectedExpressionLambda(table1, table2, config, paramex, paramINex, paraBexs, paraINexs, paramsEmpty);
            //筛选数据
            var resultExpando = CalcListExpandoObjectByLinq(table1, table2, config, compiledFilterExpression, compiledSelectExpression, compiledSelectExpressionArray, new2Old);
            // The set modes get their key column from SetsOperationCalc, and de-duplication has
            // already happened at this point.
            var dataTable = CalcDataTableByExpandoObject(table1, table2, config, compiledSelectExpression, resultExpando, new2Old);
			return dataTable;
        }

        #region :::构建调用体:::
        /// <summary>
        /// The method returns two compiled projections that share one body pattern: create an
        /// ExpandoObject, view it as IDictionary, Add one entry per shown column, then yield the
        /// object. The third result, new2Old, maps column numbers back to column names for the
        /// numbered-column mode.
        /// </summary>
        private static (Func<DataRow, DataRow, ExpandoObject> compiledSelectExpression
            , Func<DataRow[], DataRow[], ExpandoObject> compiledSelectExpressionArray
            , Dictionary<int, string> new2Old) CalcSelectedExpressionLambda(DataTable table1, DataTable table2, 
            TableTheoyConfig config
            , ParameterExpression param1, ParameterExpression param2, ParameterExpression param1s, ParameterExpression param2s, MethodCallExpression paramsEmpty)
        {
            //构造构造投影的表达式树
            var newExpand = typeof(ExpandoObject).GetConstructor(Type.EmptyTypes);
            var resultExpando = Expression.Variable(typeof(ExpandoObject), "expando");
            var newResultDictXpress = Expression.Variable(typeof(IDictionary<string, object>), "dict");
            // Both block lambdas reuse these two assignment nodes and variables, because each
            // compiled block declares its own scope for the variables.
            var assignTableB = Expression.Assign(resultExpando, Expression.New(newExpand));
            var assignDictTableB = Expression.Assign(newResultDictXpress, Expression.Convert(resultExpando, typeof(IDictionary<string, object>)));  //不转换拿不到Add方法

            //单数据行的投影
            var propertysList = new List<Expression>();
            //整个数据的投影
            var propertysListArray = new List<Expression>();

            // The two setup steps must come first in both lists, because every later Add call
            // writes through the dict variable.
            propertysList.Add(assignTableB);
            propertysList.Add(assignDictTableB);
            propertysListArray.Add(assignTableB);
            propertysListArray.Add(assignDictTableB);

            //计算 全部 需要投影出来的列（只支持表1和表2的字段输出）
            var new2Old = new Dictionary<int, string>();
            var useNumberReplaceColName = config.UseNumberReplaceColNameOnCreated;
            // With no explicit shown-column list, every column of table2 is used in table order.
            // Each name is paired with an integer used for the ItemN keys.
            var col2IDdic = (config.InTableShowColName == null || config.InTableShowColName.IsNullOrEmpty() ? table2.Columns.Cast<DataColumn>().Select(t => t.ColumnName) : config.InTableShowColName)
                .ToObj2IntKeyPair((t, m) => t.Equals(m));
            new2Old.AddRange(col2IDdic.SwapKeyAndValue());
            // The count of table2's columns is passed along with table1's names. new2Old collects
            // both maps with keys and values swapped, so it maps each number back to a column
            // name.
            var col1IDdic = (config.OutTableShowColName == null || config.OutTableShowColName.IsNullOrEmpty() ? table1.Columns.Cast<DataColumn>().Select(t => t.ColumnName) : config.OutTableShowColName)
                .ToObj2IntKeyPair((t, m) => t.Equals(m), col2IDdic.Count);     //重命名时，递增索引
            new2Old.AddRange(col1IDdic.SwapKeyAndValue());

            // Table2's columns are projected before table1's, so they come first in each result
            // row. ASubB leaves table2's columns out and BSubA leaves table1's out, because a key
            // in those results has rows on one side only.
            if (config.SetsOperation != SetsOperationEnum.ASubB)
            {
                CalcInOutByTable(table2, useNumberReplaceColName, col2IDdic, propertysList, propertysListArray, param2, param2s, paramsEmpty, newResultDictXpress);
            }
            if(config.SetsOperation != SetsOperationEnum.BSubA)
            {
                CalcInOutByTable(table1, useNumberReplaceColName, col1IDdic, propertysList, propertysListArray, param1, param1s, paramsEmpty, newResultDictXpress);
            }
            // The last expression in a Block is its value, so adding the expando variable at the
            // end makes the lambda return the filled object.
            propertysList.Add(resultExpando);
            //构造单数据行的投影
            var newExpressionBlockBody = Expression.Block(new[] { resultExpando, newResultDictXpress }, propertysList);
            var lambdaRow = Expression.Lambda<Func<DataRow, DataRow, ExpandoObject>>(newExpressionBlockBody, param1, param2);
            Func<DataRow, DataRow, ExpandoObject> compiledSelectExpression = lambdaRow.Compile();

            //构造整个数据的投影
            propertysListArray.Add(resultExpando);
            // This projection takes two arrays of rows, where the first is the outer table's rows
            // and the second is the inner table's, matching the order of param1s and param2s.
            var newExpressionBlockBodyArray = Expression.Block(new[] { resultExpando, newResultDictXpress }, propertysListArray);
            var lambdaArray = Expression.Lambda<Func<DataRow[], DataRow[], ExpandoObject>>(newExpressionBlockBodyArray, param1s, param2s);
            Func<DataRow[], DataRow[], ExpandoObject> compiledSelectExpressionArray = lambdaArray.Compile();
            return (compiledSelectExpression, compiledSelectExpressionArray, new2Old);
        }
        #region :::拼接单行数据调用体:::
        /// <summary>
        /// 根据 Column 计算投影Express
        /// </summary>
        private static void CalcInOutByTable(DataTable table, bool useNumberReplaceColName
            , Dictionary<string, int> col2IDdic, List<Expression> propertysList, List<Expression> propertysListArray
            , ParameterExpression paramRow, ParameterExpression paramRowList
            , MethodCallExpression paramsEmpty
            , ParameterExpression dictVar)
        {
            // ExpandoObject implements IDictionary<string, object>.Add explicitly, so the method
            // is taken from the interface type.
            var thisMethodAdd = typeof(IDictionary<string, object>).GetMethod("Add");
            //列定义投影
            foreach (var item in col2IDdic)
            {
                // Each shown name must exist in the table; an unknown name gives a null column and
                // the next line then fails.
                var col = table.Columns[item.Key];
                var propName = ExpressionTreeExtension.Property(paramRow, "Item", col.ColumnName);
                var definedProp = ExpressionTreeExtension.Convert(propName, col.DataType);
                // In the single-row projection, the cell is converted to its column's DataType and
                // boxed to object. The key is "Item" plus the paired number in numbered mode, for
                // example "Item3", and otherwise the name itself.
                var createProp = Expression.Call(dictVar, thisMethodAdd, Expression.Constant(useNumberReplaceColName ? $"Item{col2IDdic[item.Key]}" : item.Key), ExpressionTreeExtension.Convert(definedProp, typeof(object)));

                propertysList.Add(createProp);
                //全行投影
                var t = Expression.Parameter(typeof(DataRow), "t");
                // A null row array is replaced by the empty sequence, so a key present on one side
                // only still gives an entry for the other side's columns.
                var condition = Expression.Condition(Expression.NotEqual(paramRowList, Expression.Constant(null)), paramRowList,  paramsEmpty);
                // In the array projection, every row's cell in this column becomes its ToString()
                // text, so these values are strings even when the column is numeric.
                var selectRows = Expression.Call(typeof(Enumerable), "Select", new Type[] { typeof(DataRow), typeof(string) }, condition,
                    Expression.Lambda<Func<DataRow, string>>(
                        Expression.Call(
                        Expression.Property(t, "Item", Expression.Constant(col.ColumnName))
                    , "ToString", null)
                    , t)
                    );
                // The per-row texts are joined with "," into one value, so two rows holding 3 and
                // 5 give a single entry built from "3" and "5".
                var definedRows = Expression.Call(typeof(StringFormartExtensions), nameof(StringFormartExtensions.Join), null, selectRows, Expression.Constant(","));
                var creates = Expression.Call(dictVar, thisMethodAdd, Expression.Constant(useNumberReplaceColName ? $"Item{col2IDdic[item.Key]}" : item.Key), definedRows);
                propertysListArray.Add(creates);
            }
        }
        #endregion

        #endregion

        #region :::表达式树转表达式:::

        #region :::做筛选动态linq:::
        /// <summary>
        /// The list is filled per mode: Custom runs here as a nested loop, and the four set modes
        /// all go to SetsOperationCalc, which picks its own behaviour by reading
        /// config.SetsOperation.
        /// </summary>
        private static List<ExpandoObject> CalcListExpandoObjectByLinq(DataTable table1, DataTable table2, TableTheoyConfig config
            , Func<DataRow, DataRow, bool> compiledFilterExpression
            , Func<DataRow, DataRow, ExpandoObject> compiledSelectExpression
            , Func<DataRow[], DataRow[], ExpandoObject> compiledSelectExpressionArray
            , Dictionary<int, string> new2Old)
        {
            var resultRows = new List<ExpandoObject>();
            var len = table1.Rows.Count;
            var len2 = table2.Rows.Count;
            //自定义条件查询
            if (config.SetsOperation == SetsOperationEnum.Custom)
            {
                // Every pair of outer and inner rows is tested, so the work grows with rows1 ×
                // rows2, and a row pair appears once for each time it passes the filter.
                for (int i = 0; i < len; i++)
                {
                    var drow = table1.Rows[i];
                    for (int j = 0; j < len2; j++)
                    {
                        var drow2 = table2.Rows[j];
                        if (compiledFilterExpression(drow, drow2))
                        {
                            resultRows.Add(compiledSelectExpression(drow, drow2));
                        }
                    }
                }
            }
            //交并差集
            else if (config.SetsOperation == SetsOperationEnum.Intersection)
            {
                //数据转换成键值数组
                SetsOperationCalc(table1, table2, config, compiledSelectExpression, compiledSelectExpressionArray, new2Old, resultRows);
            }
            else if (config.SetsOperation == SetsOperationEnum.Union)
            {
                SetsOperationCalc(table1, table2, config, compiledSelectExpression, compiledSelectExpressionArray, new2Old, resultRows);
            }
            else if (config.SetsOperation == SetsOperationEnum.ASubB)
            {
                SetsOperationCalc(table1, table2, config, compiledSelectExpression, compiledSelectExpressionArray, new2Old, resultRows);
            }
            else if (config.SetsOperation == SetsOperationEnum.BSubA)
            {
                SetsOperationCalc(table1, table2, config, compiledSelectExpression, compiledSelectExpressionArray, new2Old, resultRows);
            }
            else
            {
                throw new NotImplementedException($"动态计算: 没有实现对应的逻辑【{config.SetsOperation}】");
            }
            //去重
            var resultRowsNoDupl = resultRows.GroupBy(t => t.ToJson())
                    .Select(t => t.FirstOrDefault()).ToList();
            // Rows are grouped by their JSON text before returning, so results with identical
            // contents keep only the first copy, and groups stay in first-seen order.
            return resultRowsNoDupl;
        }

        /// <summary>
        /// 交并差集合计算
        /// </summary>
        private static void SetsOperationCalc(DataTable table1, DataTable table2, TableTheoyConfig config
            , Func<DataRow, DataRow, ExpandoObject> compiledSelectExpression
            , Func<DataRow[], DataRow[], ExpandoObject> compiledSelectExpressionArray
            , Dictionary<int, string> new2Old
            , List<ExpandoObject> resultRows
            )
        {
            var colName1 = config.OutTableKeyColName;
            var colName2 = config.InTableKeyColName;
            #region :::两个表1，表2构造字典key:::
            // Each table is indexed by the text of its key cell; keys compare as ordinal strings,
            // so 1 and "1" match but "01" does not. A DBNull key becomes the empty string.
            var tbAq = table1.AsEnumerable().GroupBy(t => t[colName1].ToString())
                    .Select(t => new { Key = t.Key, rowItems = t.Select(g => g).ToArray() })
                    .ToDictionary(t => t.Key, t => t.rowItems);    //构造表1的索引
            var tbBq = table2.AsEnumerable().GroupBy(t => t[colName2].ToString())
                    .Select(t => new { Key = t.Key, rowItems = t.Select(g => g).ToArray() })
                    .ToDictionary(t => t.Key, t => t.rowItems);    //构造表2的索引
            #endregion
            IEnumerable<string> targetKeys;
            string captionText = string.Empty;
            // Both merge lambdas read captionText when they run, not when they are created. The
            // switch below sets it before the loop calls them.
            Func<Dictionary<string, DataRow[]>, Dictionary<string, DataRow[]>, string, List<ExpandoObject>> operationFunc = null;
            //交集计算，注意： 交集未分表计算
            var mergeRowIntersection = new Func<Dictionary<string, DataRow[]>, Dictionary<string, DataRow[]>, string, List<ExpandoObject>>((qryA, qryB, key) =>
            {
                // The intersection merge emits the cross product of rows that share the key, so 2
                // outer rows and 3 inner rows with key "k" give 6 result rows.
                var _result = new List<ExpandoObject>();
                var aRows = qryA.ValueOrDefault(key, Array.Empty<DataRow>());
                var bRows = qryB.ValueOrDefault(key, Array.Empty<DataRow>());
                foreach (var aRow in aRows)
                {
                    foreach (var bRow in bRows)
                    {
                        var resultElement = new ExpandoObject();
                        var dicAppend = (IDictionary<string, object>)resultElement;
                        // Every result row begins with the key column. In numbered mode its key is
                        // "Item-1", and new2Old gets entry -1 once, so the DataTable step can find
                        // its caption.
                        if (config.UseNumberReplaceColNameOnCreated)
                        {
                            dicAppend.Add($"Item{-1}", key);
                            if (!new2Old.ContainsKey(-1)) new2Old.Add(-1, captionText);
                        }
                        else
                        {
                            dicAppend.Add(captionText, key);
                        }
                        // The single-row projection's entries are copied after the key column,
                        // which keeps the same column order in every row.
                        var compiledSelected = compiledSelectExpression(aRow, bRow);
                        foreach (var orgItem in compiledSelected)
                        {
                            dicAppend.Add(orgItem.Key, orgItem.Value);
                        }
                        _result.Add(resultElement);
                    }
                }
                return _result;
            });
            //并集计算
            var mergeRowUnion = new Func<Dictionary<string, DataRow[]>, Dictionary<string, DataRow[]>, string, List<ExpandoObject>>((qryA, qryB, key) =>
            {
                // The union merge emits exactly one row per key, whatever the row counts on each
                // side.
                var _result = new List<ExpandoObject>();
                var aRows = qryA.ValueOrDefault(key, Array.Empty<DataRow>());
                var bRows = qryB.ValueOrDefault(key, Array.Empty<DataRow>());
                // A key missing on one side gets an empty array from ValueOrDefault, so that
                // side's columns are still added, and their joined text is built from zero rows.
                var resultElement = new ExpandoObject();
                var dicAppend = (IDictionary<string, object>)resultElement;
                if (config.UseNumberReplaceColNameOnCreated)
                {
                    dicAppend.Add($"Item{-1}", key);
                    if (!new2Old.ContainsKey(-1)) new2Old.Add(-1, captionText);
                }
                else
                {
                    dicAppend.Add(captionText, key);
                }
                // Each column's values across all rows with this key are joined, so two outer rows
                // holding 1 and 2 in column X give one X value built from "1" and "2".
                var compiledSelected = compiledSelectExpressionArray(aRows, bRows);
                foreach (var orgItem in compiledSelected)
                {
                    dicAppend.Add(orgItem.Key, orgItem.Value);
                }
                _result.Add(resultElement);
                return _result;
            });
            switch (config.SetsOperation)
            {
                case SetsOperationEnum.Intersection:    //交集
                    // Intersect and Except return distinct keys in the order of the first key set.
                    // Union lists the outer table's keys first, then the new inner keys.
                    targetKeys = tbAq.Keys.Intersect(tbBq.Keys).ToArray();
                    captionText = "关键列_交集";
                    operationFunc = mergeRowIntersection;
                    break;
                case SetsOperationEnum.Union:           //并集
                    targetKeys = tbAq.Keys.Union(tbBq.Keys).ToArray();
                    captionText = "关键列_并集";
                    operationFunc = mergeRowUnion;
                    break;
                case SetsOperationEnum.ASubB:            //差集 表1 - 表2
                    targetKeys = tbAq.Keys.Except(tbBq.Keys).ToArray();
                    captionText = "关键列_差集";
                    // The differences reuse the union merge; each target key exists on one side
                    // only, so each key gives one row with that side's rows joined.
                    operationFunc = mergeRowUnion; 
                    break;
                case SetsOperationEnum.BSubA:            //差集 表2 - 表1
                    targetKeys = tbBq.Keys.Except(tbAq.Keys).ToArray();
                    captionText = "关键列_差集";
                    operationFunc = mergeRowUnion;
                    break;
                default: throw new NotImplementedException("SetsOperationCalc: 未实现想过逻辑: " + config.SetsOperation.ToString());
            }
            // Merges run in targetKeys order and are appended to the shared resultRows list.
            foreach (var key in targetKeys)
            {
                var singleRowResult = operationFunc(tbAq, tbBq, key);
                if (singleRowResult != null && singleRowResult.Count > 0)
                {
                    resultRows.AddRange(singleRowResult);
                }
            }
        }
        #endregion

        #region :::动态生成DataTable:::
        private static DataTable CalcDataTableByExpandoObject(DataTable table1, DataTable table2, TableTheoyConfig config
            , Func<DataRow, DataRow, ExpandoObject> compiledSelectExpression, List<ExpandoObject> result, Dictionary<int, string> new2Old)
        {
            var outDataTable = new DataTable();
            // With no results, the schema comes from projecting the first row of each table, which
            // needs both tables to have at least one row. That fallback uses the single-row
            // projection and has no key column.
            var singleRow = result.FirstOrDefault() ?? compiledSelectExpression(table1.Rows[0], table2.Rows[0]);
            var old2New = new Dictionary<string, string>();
            int i = 0;
            foreach (var item in singleRow)
            {
                // In numbered mode the key is the number after "Item", so "Item3" gives 3 and the
                // caption key "Item-1" gives -1, which must match a new2Old entry; in named mode
                // the running counter i numbers the column and the key itself is the caption.
                var key = config.UseNumberReplaceColNameOnCreated ? item.Key.Replace("Item", "").ToInt(0, true) : i++;
                // In numbered mode the caption comes from new2Old; in named mode the expando key
                // itself is the caption.
                var caption = config.UseNumberReplaceColNameOnCreated ? new2Old[key] : item.Key;
                // The column name is "列" plus the number, for example 列0 for the first entry in
                // named mode, so names stay unique even when captions repeat.
                string columnName = $"列{key}";
                if (config.UseColNameAsSuffix)
                {
                    // The regex removes any leading run of "列<digits>_" prefixes, so a caption
                    // such as "列3_列1_Name" is reduced to "Name" before it is added as a suffix.
                    var orgName = config.AutoRemoteColNumberPrefixWhenUseColNameAsSuffix ? Regex.Replace(caption, "^(列\\d+_)+", "") : caption;
                    columnName += $"_{orgName}";
                }
                old2New.Add(item.Key, columnName);
                // Each column's type is the runtime type of the value in the schema row, so later
                // rows must hold values that fit that type.
                outDataTable.Columns.Add(new DataColumn() { ColumnName = columnName, Caption = caption, DataType = item.Value.GetType() });
            }
            // Each result row is copied key by key through old2New, so every key in every row must
            // also appear in the schema row.
            foreach (var item in result)
            {
                var newRow = outDataTable.NewRow();
                var oldRow = (IDictionary<string, object>)item;
                foreach (var rowItem in oldRow.Keys)
                {
                    newRow[old2New[rowItem]] = oldRow[rowItem];
                }
                outDataTable.Rows.Add(newRow);
            }
            return outDataTable;
        }
        #endregion

        #region :::把类型转换成筛选用表达式类型:::
        /// <summary>
        /// Maps a CLR type to the parameter kind used by filter expressions, based on the text that
        /// GetCustomTypeName returns.
        /// </summary>
        public static TheoryParamTypeEnum CalcTheoryParamTypeEnum(this Type t)
        {
            // A null type falls to Default, while arrays and lists are checked before any name
            // lookup and are treated as Object.
            if (t == null) return TheoryParamTypeEnum.Default;
            else if (t.IsArrayOrList()) return TheoryParamTypeEnum.Object;
            else
            {
                string temp = t.GetCustomTypeName();
                // For nullable types the underlying type's name is used, so int? maps the same way
                // as int.
                if (temp == "nullable")
                {
                    var underType = Nullable.GetUnderlyingType(t);
                    if (underType != null)
                    {
                        temp = underType.GetCustomTypeName();
                    }
                }
                // When no name comes back, enums are treated as strings and all other types fall
                // to Default.
                if (temp.IsNullOrWhiteSpace())
                {
                    if (t.IsEnum) return TheoryParamTypeEnum.String;
                    else return TheoryParamTypeEnum.Default;
                }
                else
                {
                    // Only the listed names map to specific kinds; an unlisted name gives String
                    // for an enum and Default otherwise.
                    switch (temp)
                    {
                        case "bool": return TheoryParamTypeEnum.Boolean;
                        case "int": return TheoryParamTypeEnum.Int32;
                        case "long": return TheoryParamTypeEnum.Int64;
                        case "uint": return TheoryParamTypeEnum.UInt32;
                        case "short": return TheoryParamTypeEnum.Int16;
                        case "float": return TheoryParamTypeEnum.Single;
                        case "ulong": return TheoryParamTypeEnum.UInt64;
                        case "decimal": return TheoryParamTypeEnum.Decimal;
                        case "double": return TheoryParamTypeEnum.Double;
                        case "datetime": return TheoryParamTypeEnum.DateTime;
                        case "ushort": return TheoryParamTypeEnum.UInt16;
                        case "string": return TheoryParamTypeEnum.String;
                        default:
                            if (t.IsEnum) return TheoryParamTypeEnum.String;
                            else return TheoryParamTypeEnum.Default;
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
