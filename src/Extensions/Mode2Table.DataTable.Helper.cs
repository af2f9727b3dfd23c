/*
 * Builds DataTable schemas and contents from .NET types, object sequences and JSON text.
 * CloneColumnFrom adds columns to the table it is given. A non-class type gets one numbered
 * column, and a class gets one column per public instance property, with the property list read
 * from and stored in T2PCache. ToDataTable relies on those added columns and then fills rows,
 * through AddRowFrom for classes. The JSON methods strip wrapping quotes and commas with
 * ToFormartJson, merge several inputs into one array when needed, and let Newtonsoft.Json build
 * the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

using SolreTor.PublicCommons.ExtensionsToValue;

namespace SolreTor.PublicCommons.Extensions
{
    public static partial class Mode2TableExtensions
    {
        #region CloneColumnFrom

        /// <summary>
        /// Column types and defaults come from ClacDataColumnType and ClacDataColumnDefaultValue
        /// with bool2String always true, so bool properties become string columns. Both paths add
        /// columns to the passed table itself. The non-class path returns that table, while the
        /// class path returns a schema-only Clone, so callers that ignore the result still see the
        /// new columns.
        /// </summary>
        public static DataTable  CloneColumnFrom(this DataTable table,  Type type, Dictionary<string, string> name2Caption = null, string[] nameSorts = null, bool isDateTime2StringType = false, bool isDeclaredOnly = false)
        {
            if (table == null && type == null) return null;
            if (table == null) table = new DataTable();
            if (type == null) return table.Clone();

            if (type.IsClass == false)
            {
                var name    = type.GetCustomTypeName();
                var caption = name2Caption.ValueOrKey(name);
                // Numbering lets the same value type be added more than once: when N1 is absent
                // the new column is N1, otherwise it takes the highest matching suffix plus one,
                // so with N1 and N3 present the next is N4.
                if (table.Columns.Contains(name + "1"))
                {
                    var numberColumns = new DataColumn[table.Columns.Count];
                    var regNumber     = new System.Text.RegularExpressions.Regex("^" + name + @"(\d+)$", System.Text.RegularExpressions.RegexOptions.Compiled);
                    table.Columns.CopyTo(numberColumns, 0);
                    // The pattern is anchored, so a column such as "xint7" does not count toward
                    // the highest suffix.
                    var newIndex = numberColumns.Select(t => t.ColumnName).Where(t => regNumber.IsMatch(t)).Max(t => regNumber.Match(t).Groups[1].Value.ToLong());
                    newIndex++;
                    var newName = $"{name}{newIndex}";
                    // The caption is looked up under the unnumbered name, with the numbered name
                    // passed as the fallback argument.
                    caption = name2Caption.ValueOrDefault(name, newName);
                    name = newName;
                }
                else
                {
                    var newName = name + "1";
                    caption = name2Caption.ValueOrDefault(name, newName);
                    name = newName;
                }
                table.Columns.Add(new DataColumn() 
                {
                     ColumnName   = name, 
                     Caption      = caption, 
                     DataType     = type.ClacDataColumnType(isDateTime2StringType, true), 
                     DefaultValue = type.ClacDataColumnDefaultValue(isDateTime2StringType, true) , 
                });
                return table;
            }

            // Property arrays are cached per type and per isDeclaredOnly flag, because
            // DeclaredOnly drops inherited properties and so gives a different list.
            var props = T2PCache[type, isDeclaredOnly];
            if (props == null)
            {
                if (isDeclaredOnly)
                {
                    props = type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                }
                else
                {
                    props = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                T2PCache[type, isDeclaredOnly] = props;
            }
            // A class with no public instance properties adds no columns, and its cached empty
            // array makes later calls stop here without reflecting again.
            if (props == null || props.Length == 0) return table.Clone();
            if (name2Caption == null)  name2Caption = new Dictionary<string, string>();
            foreach (var pro in props)
            {
                table.Columns.Add(new DataColumn()
                {
                    ColumnName   = pro.Name, 
                    Caption      = name2Caption.ValueOrKey(pro.Name), 
                    DataType     = pro.PropertyType.ClacDataColumnType(isDateTime2StringType, true), 
                    DefaultValue = pro.PropertyType.ClacDataColumnDefaultValue(isDateTime2StringType, true)
                });
            }
            if (nameSorts != null && nameSorts.Length > 0)
            {
                // The reorder moves columns of the passed table in place with SetOrdinal; its
                // returned Clone is discarded, and the Clone made below carries the new order.
                table.CloneColumnFrom(nameSorts, true);
            }
            return table.Clone();
        }

        #endregion


        #region *同级Table反序列化* ToDataTable

        /// <summary>
        /// isDateTime2StringType defaults to true here, unlike CloneColumnFrom, so DateTime
        /// properties land in string columns unless the caller asks otherwise. Columns and rows
        /// follow typeof(T), so a list typed as a base class yields only that class's properties.
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> list, Dictionary<string, string> name2Caption = null, string[] nameSorts = null, bool isDateTime2StringType = true,   Dictionary<string, Dictionary<object, object>> valueMap = null, bool isDeclaredOnly = false)
        {
            //列
            var table = new DataTable();
            // The returned clone is ignored because the columns are added to table itself; for a
            // class type this call also fills T2PCache for typeof(T).
            CloneColumnFrom(table, typeof(T), name2Caption, nameSorts, isDateTime2StringType, isDeclaredOnly);

            //数据
            if (list.IsNullOrEmpty()) return table;
            // A non-class type has its single column, and each value becomes one row.
            if (typeof(T).IsClass == false)
            {
                // Rows.Add takes a params value array, so each value fills the single column of
                // its row.
                foreach (var model in list) table.Rows.Add(model);
                return table;
            }
            var props = T2PCache[typeof(T), isDeclaredOnly];
            if (props == null) return table.Clone();
            foreach (var model in list)
            {
                 table.AddRowFrom(model, valueMap, isDeclaredOnly);
            }
            return table;
        }

        #endregion


        #region *json字符串* ToDataTableByJson ToFormartJson

        /// <summary>
        /// Returns null for empty input and for text that, after ToFormartJson, is neither a JSON
        /// array nor a JSON object; a single object is wrapped in brackets so it becomes a one-row
        /// table.
        /// </summary>
        public static DataTable ToDataTableByJson(this string jsonStr)
        {
            if (jsonStr.IsNullOrEmpty()) return null;
            var jsonStrFormat = ToFormartJson(jsonStr);
            if (jsonStrFormat.StartsWith("[") && jsonStrFormat.EndsWith("]"))
            {
                var jsonTable = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(jsonStrFormat);
                return jsonTable;
            }

            if (jsonStrFormat.StartsWith("{") && jsonStrFormat.EndsWith("}"))
            {
                    jsonStrFormat = "[" + jsonStrFormat + "]";
                var jsonTable = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(jsonStrFormat);
                return jsonTable;
            }
            return null;
        }

        /// <summary>
        /// Merges several fragments into one array, deduplicated by JToken.ToString text, so an
        /// object repeated across inputs gives one row. Fragments that are neither arrays nor
        /// objects after formatting are skipped.
        /// </summary>
        public static DataTable ToDataTableByJson(this string[] jsonStrs)
        {
            if (jsonStrs.IsNullOrEmpty()) return null;
            if (jsonStrs.Length == 1) return ToDataTableByJson(jsonStrs[0]);

            var jssons = new Newtonsoft.Json.Linq.JArray();
            var dict   = new Dictionary<string, int>();
            var index  = 0;

            foreach (var jsonStr in jsonStrs)
            {
                var jsonStrFormat = ToFormartJson(jsonStr);
                if (jsonStrFormat.StartsWith("[") && jsonStrFormat.EndsWith("]"))
                {
                    var array = Newtonsoft.Json.Linq.JArray.Parse(jsonStrFormat);
                    if (array != null)
                    {
                        foreach (Newtonsoft.Json.Linq.JToken arrayItem in array)
                        {
                            if (dict.TryGetValue(arrayItem.ToString(), out _) == false)
                            {
                                jssons.                        Add(arrayItem);
                                dict.Add(arrayItem.ToString(), index++);
                            }
                        }
                    }
                }

                if (jsonStrFormat.StartsWith("{") && jsonStrFormat.EndsWith("}"))
                {
                    var obj = Newtonsoft.Json.Linq.JObject.Parse(jsonStrFormat);
                    if (obj != null)
                    {
                        if (dict.TryGetValue(obj.ToString(), out _) == false)
                        {
                            jssons.                    Add(obj);
                            dict.Add(obj.ToString(),   index++);
                        }
                    }
                }
            }

            // The merged text starts with '[' and passes back through the single-string overload.
            var jsonSource = jssons.ToString();
            return ToDataTableByJson(jsonSource);
        }

        /// <summary>
        /// Peels wrapping layers until none is left: a trailing comma, or a pair of double or
        /// single quotes around the whole text. For '[1,2]', the first pass removes the comma and
        /// the second the quotes, leaving [1,2].
        /// </summary>
        private static string ToFormartJson(this string str)
        {
            var jsonStrFormat = (str?.Trim() ?? "");
            var next          = true;
            while (next)
            {
                if (jsonStrFormat.EndsWith(","))
                {
                    // Trim(',') removes every leading and trailing comma, not just the last one.
                    jsonStrFormat = jsonStrFormat.Trim(',');
                }
                else if (jsonStrFormat.StartsWith("\"") && jsonStrFormat.EndsWith("\""))
                {
                    jsonStrFormat = jsonStrFormat.Trim('"');
                }
                else if (jsonStrFormat.StartsWith("'") && jsonStrFormat.EndsWith("'"))
                {
                    jsonStrFormat = jsonStrFormat.Trim('\'');
                }
                else
                    next = false;
            }
            return jsonStrFormat;
        }

        #endregion

    }
}
