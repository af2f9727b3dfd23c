/*
 * Holds the shared state and private helpers behind the public DataTable extensions. T2PCache
 * stores reflected property lists for CloneColumnFrom and AddRowFrom. Two CloneColumnFrom
 * overloads reorder or delete columns of a table in place and then hand back a Clone or Copy. Two
 * switches over GetCustomTypeName map a property type to a column DataType and a matching
 * DefaultValue, and these must be kept in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SolreTor.PublicCommons.Extensions
{
    public static partial class Mode2TableExtensions
    {
        #region *同级Table反序列化* T2PCache
        /// <summary>
        /// Static and shared by every call in the class, keyed by type and isDeclaredOnly.
        /// </summary>
        private static Type2PropertiesCache T2PCache { get; } = new Type2PropertiesCache();
        #endregion


        #region *小*  CloneColumnFrom _Ex
        /// <summary>
        /// Listed entries go first in their given order, then all other columns in their current
        /// order. With columns A, B, C and nameSorts ["C", "x"], x matches neither a name nor a
        /// caption and is dropped, giving C, A, B. A name listed twice, or listed once by name and
        /// once by caption, makes ToDictionary throw.
        /// </summary>
        private static DataTable CloneColumnFrom(this DataTable table, string[] nameSorts, bool isClone)
        {
            if (table == null || nameSorts == null || nameSorts.Length == 0) return table;

            var cols = new DataColumn[table.Columns.Count];
            table.Columns.CopyTo(cols, 0);
            var colName = cols.Select(t => t.ColumnName).ToArray();
            int      index = 0;
            // A nameSorts entry that matches only a caption stands for that column's name.
            var index2 = nameSorts.
                Select(t => table.Columns.Contains(t) ? t : cols.FirstOrDefault(tt => tt.Caption == t)?.ColumnName).
                Where(t => t != null).

                ToDictionary(t => t, v => index++);
            foreach (var item in colName)
            {
                if (index2.TryGetValue(item, out _)) continue;
                index2.Add(item, index++);
            }

            // Renumbering in key enumeration order makes the positions rise in the same order the
            // next loop visits them.
            index = 0;
            foreach (var item in index2.Keys.ToList())
            {
                index2[item] = index++;
            }

            // Ascending ordinals place each column without shifting those already placed before
            // it.
            foreach (var item in index2)
            {
                table.Columns[item.Key].SetOrdinal(item.Value);
            }

            // The table is already reordered; isClone chooses a schema-only Clone or a Copy that
            // keeps the rows.
            return isClone ? table.Clone() : table.Copy();
        }

        /// <summary>
        /// Columns picked by And in remove mode, or by Not in show mode, are deleted from the
        /// passed table before a Clone or Copy is returned. An empty list returns the table
        /// untouched in remove mode but null in show mode.
        /// </summary>
        private static DataTable CloneColumnFrom(this DataTable table, string[] nameHideOrShow, bool isRemoveMode, bool isClone)
        {
            if (table == null) return null;
            if (isRemoveMode == false)
            {
                if (nameHideOrShow == null || nameHideOrShow.Length == 0) return null;
            }
            else
            {
                if (nameHideOrShow == null || nameHideOrShow.Length == 0) return table;
            }

            var cols    = new DataColumn[table.Columns.Count];
            table.Columns.CopyTo(cols, 0);
            var colName = cols.Length > 0 ? cols.Select(t => t.ColumnName).ToArray() : Array.Empty<string>();
            var temp    = (isRemoveMode ? colName.And(nameHideOrShow) : colName.Not(nameHideOrShow))?.ToArray();
            if (temp.IsNotNullAndEmpty())
            {
                foreach (var item in temp)
                {
                    table.Columns.Remove(item);
                }
            }
            return isClone ? table.Clone() : table.Copy();
        }

        #endregion


        #region *小*  ClacDataColumnDefaultValue

        /// <summary>
        /// Each default is a value of the DataType ClacDataColumnType gives for the same flags, or
        /// null: a bool in a string column gets an empty string, and a DateTime in a string column
        /// gets null.
        /// </summary>
        private static object ClacDataColumnDefaultValue(this Type          type,                                            bool dateTime2String = true, bool bool2String = true)
        {
            var typeName = type.GetCustomTypeName();
            if (typeName == null) return null;
            switch (typeName)
            {
                case "bool":
                    return bool2String ? (object)string.Empty : false;
                case "byte":    return (Byte)0;
                case "sbyte":   return (SByte)0;
                case "char":    return (Char)'\0';
                case "decimal": return default(Decimal);
                case "double":  return default(Double);
                case "float":   return default(Single);
                case "int":     return (Int32)0;
                case "uint":    return (UInt32)0;
                case "long":    return (Int64)0;
                case "ulong":   return (UInt64)0;
                case "short":   return (Int16)0;
                case "ushort":  return (UInt16)0;
                case "object":  return null;
                case "void":    return null;
                case "string":  return null;

                case "enum":    return null;

                case "datetime":
                    return dateTime2String ? (object)null : default(DateTime);
            }
            return null;
        }
        #endregion


        #region *小*  ClacDataColumnType

        /// <summary>
        /// A null or unlisted name, void and enum all map to string; bool and DateTime become
        /// strings when their flags are set.
        /// </summary>
        private static Type ClacDataColumnType(this Type          type,                                            bool dateTime2String = true, bool bool2String = true)
        {
            var typeName = type.GetCustomTypeName();
            if (typeName == null) return typeof(string);

            switch (typeName)
            {
                case "bool":
                    return bool2String ? typeof(string) : typeof(bool);
                case "byte":    return typeof(byte);
                case "sbyte":   return typeof(sbyte);
                case "char":    return typeof(char);
                case "decimal": return typeof(decimal);
                case "double":  return typeof(double);
                case "float":   return typeof(float);
                case "int":     return typeof(int);
                case "uint":    return typeof(uint);
                case "long":    return typeof(long);
                case "ulong":   return typeof(ulong);
                case "short":   return typeof(short);
                case "ushort":  return typeof(ushort);
                case "object":  return typeof(object);
                case "string":  return typeof(string);
                case "void":    return typeof(string);

                case "enum":    return typeof(string);

                case "datetime":
                    return dateTime2String ? typeof(string) : typeof(DateTime);
            }
            return typeof(string);
        }
        #endregion
    }

}
