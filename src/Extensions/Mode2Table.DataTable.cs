/*
 * Public fluent helpers that reshape an existing DataTable or convert between tables, objects and
 * dictionaries. Column methods rename, reorder, caption, remove or number columns. Most return the
 * same table, while SetSorts, RemoveColumns and OnlyShowColumns change it in place through the
 * private CloneColumnFrom overloads and usually return a Copy. AddRowFrom turns one object into a
 * row with the cached property list, writing text when a column's type differs from its
 * property's. The ToDictionary family and ToDynamicSearchTable key values by caption, and TopRows
 * copies a leading slice.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using SolreTor.PublicCommons.DynamicSearch;
using SolreTor.PublicCommons.ExtensionsToValue;
using SolreTor.PublicCommons.PulibcModels;

namespace SolreTor.PublicCommons.Extensions
{
    public static partial class Mode2TableExtensions
    {
        #region *色*  SwapNameCaption

        /// <summary>
        /// An unset Caption reads back as the column name, so such a column keeps its name; setting
        /// a name already used by another column throws.
        /// </summary>
        public static DataTable SwapNameCaption(this DataTable table)
        {
            if (table == null) return null;
            foreach (DataColumn col in table.Columns)
            {
                var tmpName = col.ColumnName;
                col.ColumnName = col.Caption;
                col.Caption    = tmpName;
            }
            return table;
        }

        #endregion


        #region *色*  SetSorts==排序  SetCaption  ==标题

        /// <summary>
        /// Reorders the given table itself and returns a Copy with its rows; unknown names are
        /// dropped and captions stand for their columns.
        /// </summary>
        public static DataTable SetSorts(this DataTable table, string[] nameSorts)
        {
            return table.CloneColumnFrom(nameSorts, false);
        }

        /// <summary>
        /// Columns missing from name2Caption pass their current caption as the fallback value.
        /// </summary>
        public static DataTable SetCaption(this DataTable table, System.Collections.Generic.Dictionary<string, string> name2Caption)
        {
            if (table == null) return null;
            foreach (DataColumn col in table.Columns)
            {
                col.Caption = name2Caption.ValueOrDefault(col.ColumnName, col.Caption);
            }
            return table;
        }

        #endregion


        #region *色*  RemoveColumns==删除  OnlyShowColumns==只看

        /// <summary>
        /// Deletes from the passed table itself and returns a Copy; an empty list returns the same
        /// table instead.
        /// </summary>
        public static DataTable RemoveColumns(this DataTable table, string[] columns)
        {
            return table.CloneColumnFrom(columns, true, false);
        }

        /// <summary>
        /// Works on the passed table like RemoveColumns, but an empty or null list returns null.
        /// </summary>
        public static DataTable OnlyShowColumns(this DataTable table, string[] columns)
        {
            return table.CloneColumnFrom(columns, false, false);
        }

        #endregion


        #region *色*  SetTableName

        public static DataTable SetTableName(this DataTable table, string tableName)
        {
            if (table != null) table.TableName = tableName;
            return table;
        }
        #endregion

        #region * 添加序号*  AddSerialNumberColumns

        /// <summary>向DataTable中插入序号列</summary>
        public static DataTable AddSerialNumberColumns(this DataTable table, int startNumber = 1, string numberColumnName = "序号")
        {
            // An existing column of this name keeps its position and type and has its values
            // overwritten; a new one is int and placed first. Three rows with startNumber 1 get 1,
            // 2, 3.
            if (table.Columns.IndexOf(numberColumnName) < 0)
            {
                table.Columns.Add(numberColumnName, typeof(int)).SetOrdinal(0);
            }
            var rows = table.Rows.Count;
            var var  = startNumber;
            for (int i = 0; i < rows; i++)
            {
                table.Rows[i][numberColumnName] = var++;
            }
            return table;
        }
        #endregion


        #region *小*  SetCaption  SetDefaultValue SetColumnName  SetDataType

        public static DataColumn SetCaption(this DataColumn col, string caption)
        {
            col.Caption = caption;
            return col;
        }
        public static DataColumn SetDefaultValue(this DataColumn col, object value)
        {
            col.DefaultValue = value;
            return col;
        }
        public static DataColumn SetColumnName(this DataColumn col, string name)
        {
            col.ColumnName = name;
            return col;
        }
        public static DataColumn SetDataType(this DataColumn col, Type dataType)
        {
            col.DataType = dataType;
            return col;
        }

        public static void Add(this DataColumnCollection collection, string name, string caption, Type dataType, object defaultValue)
        {
            collection.Add(new DataColumn() { ColumnName = name, Caption = caption, DataType = dataType, DefaultValue = defaultValue });
        }
        public static void Add(this DataColumnCollection collection, string name, string caption, Type dataType)
        {
            collection.Add(new DataColumn() { ColumnName = name, Caption = caption, DataType = dataType });
        }

        #endregion


        #region AddRowFrom 添加行*同级* AddRowFrom

        /// <summary>
        /// A column whose type differs from the property's and is not object receives text. A
        /// valueMap entry for the property wins; otherwise bool and bool? give "是" or "否", string[]
        /// is joined with commas, and the rest goes through ToStringEx. Properties without a
        /// same-named column are skipped.
        /// </summary>
        public static DataRow AddRowFrom<T>(this DataTable table,  T model, Dictionary<string, Dictionary<object, object>> valueMap = null, bool isDeclaredOnly = false)
        {
            // CloneColumnFrom fills the property cache for a type not seen before.
            if (T2PCache[typeof(T), isDeclaredOnly] == null) new DataTable().CloneColumnFrom(typeof(T), isDeclaredOnly: isDeclaredOnly);
            var props = T2PCache[typeof(T), isDeclaredOnly];
            var row   = table.NewRow();
            foreach (var prop in props)
            {
                if (table.Columns.Contains(prop.Name) == false)
                {
                    continue;
                }
                var colType = table.Columns[prop.Name].DataType;

             
                var cusType = prop.PropertyType.CalcCustomTypeEnum();
                // Since CloneColumnFrom makes bool columns strings, bool properties normally take
                // this branch, and DateTime does too when isDateTime2StringType is set.
                if (colType.FullName != prop.PropertyType.FullName && colType.FullName != typeof(object).FullName)
                {
                    var value    = prop.GetValue(model);
                    object valueStr = null;
                    if (valueMap != null && valueMap.TryGetValue(prop.Name, out var map))
                    {
                        valueStr = map.ValueOrKey(value); 
                    }
                    else
                    {
                        if (cusType == CustomTypeEnum.Boolean)
                        {
                            valueStr = value.ToString().ToBoolean() == true ? "是" : "否";
                        }
                        else if (cusType == CustomTypeEnum.BooleanNullable)
                        {
                            // A null bool? shows "否", the same as false.
                            valueStr = value?.ToString().ToBooleanNullable() == true ? "是" : "否";
                        }
                        else if (cusType == CustomTypeEnum.StrArray)
                        {
                            valueStr = ((string[])value).Join(',');
                        }
                        else
                        {
                            valueStr = prop.GetValue(model).ToStringEx();
                        }
                    }
                    row[prop.Name] = valueStr ?? string.Empty;
                }
                else
                {
                    var  value     = prop.GetValue(model);
                    object valueStr = null;
                    if (valueMap != null && valueMap.TryGetValue(prop.Name, out var map))
                    {
                        valueStr = map.ValueOrKey(value); 
                    }
                    else
                    {
                        // A bool column keeps the bool; an object column shows "是" or "否".
                        if (cusType == CustomTypeEnum.Boolean && colType != typeof(bool))
                        {
                            valueStr = value.ToString().ToBoolean() == true ? "是" : "否";
                        }
                        else if (cusType == CustomTypeEnum.BooleanNullable)
                        {
                            valueStr = value?.ToString().ToBooleanNullable() == true ? "是" : "否";
                        }
                        else
                        {
                            valueStr = value;
                        }
                    }
                    // Null and whitespace-only values become an empty string; others, including
                    // int or DateTime values, are stored as they are.
                    row[prop.Name] = !(valueStr != null && !valueStr.ToString().IsNullOrWhiteSpace()) ? string.Empty : valueStr;
                }
            }
            table.Rows.Add(row);
            return row;
        }
        #endregion


        #region DataTable <=> List<Dictionary<string, object>>

        /// <summary>
        /// Every column is marked visible, and its key comes from IsNullOrEmptyReplaceReturn over
        /// caption and column name. Two columns with the same key make ToDictionary throw.
        /// </summary>
        public static DynamicSearchTable ToDynamicSearchTable(this DataTable table, string tableName)
        {
            DataColumn[] columns = table.Columns.Cast<DataColumn>().ToArray();
            var res = new DynamicSearchTable()
            {
                TableName         = tableName, 
                ColumnName        = columns.Select(t => t.Caption.IsNullOrEmptyReplaceReturn(t.ColumnName)).ToArray(), 
                ColumnName2ColumnType = columns.ToDictionary(t => t.Caption.IsNullOrEmptyReplaceReturn(t.ColumnName), t => t.DataType.CalcTheoryParamTypeEnum()), 
                ColumnName2Visible    = columns.ToDictionary(t => t.Caption.IsNullOrEmptyReplaceReturn(t.ColumnName), t => true), 
            };
            if (table != null && table.Rows.Count > 0)
            {
                res.Table = table.ToDictionary();
            }
            return res;
        }

        /// <summary>
        /// The column array is built once for all rows, and each row yields a dictionary keyed like
        /// ToDynamicSearchTable, with DBNull.Value for empty cells.
        /// </summary>
        public static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> ToDictionary(this DataTable table)
        {
            DataColumn[] columns = table.Columns.Cast<DataColumn>().ToArray();
            var res = table.AsEnumerable().Select(t => ToDictionary(t, columns));
            return res != null && res.Any() ? res.ToList() : new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
        }

        public static System.Collections.Generic.Dictionary<string, object> ToDictionary(this DataRow row)
        {
            var columns = row.Table.Columns.Cast<DataColumn>().ToArray();
            return ToDictionary(row, columns);
        }

        public static System.Collections.Generic.Dictionary<string, object> ToDictionary(this DataRow row, DataColumn[] columns)
        {
            return columns.ToDictionary(t => t.Caption.IsNullOrEmptyReplaceReturn(t.ColumnName), v => row[v]);
        }

        #endregion


        #region TopRows
        /// <summary>
        /// A top at or beyond the row count returns a full Copy; otherwise the schema is cloned and
        /// the first top rows are copied through ItemArray. With 10 rows and top 3, rows 0 to 2 are
        /// copied, and a top of zero or less gives an empty table.
        /// </summary>
        public static DataTable TopRows(this DataTable srcTable, int top)
        {
            if (srcTable == null) return null;
            if (top >= srcTable.Rows.Count) return srcTable.Copy();

            DataTable destTable = srcTable.Clone();
            var num = top;            //复制前num个行
            for (int i = 0; i < num; i++)
            {
                destTable.Rows.Add(srcTable.Rows[i].ItemArray);
            }
            return destTable;
        }
        #endregion
    }
}
