/*
 * Extension wrappers over Expression factory methods, plus helpers that build expression trees
 * reading typed values from DataRow columns. ToSystemType maps each TheoryParamTypeEnum kind to a
 * CLR type, or to null for kinds that have no such type. ConvertWithToTypeValue turns any
 * expression into text with ToString and parses it through StringConvertExtensions.ToTypeValue.
 * The DataRow Convert builds a condition: it reads the cell with Field<T> when that is possible
 * and falls back to ConvertWithToTypeValue otherwise. IsNullOrWhiteSpace and Constant build on the
 * same text conversion.
 */
using SolreTor.PublicCommons.DynamicSearch;
using SolreTor.PublicCommons.ExtensionsToValue;
using System;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace SolreTor.PublicCommons.Extensions
{
    public static class ExpressionTreeExtension
    {
        /// <summary>
        /// x.Property("属性名")
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static MemberExpression Property(this Expression expression, string propertyName)
        {
            // Expression.Property throws ArgumentException when the expression's type has no
            // property of that name.
            return Expression.Property(expression, propertyName);
        }


        /// <summary>
        /// x.Property("属性名", "对应值")
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="propertyName"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public static IndexExpression Property(this Expression instance, string propertyName, string arguments)
        {
            // Builds an indexed property access with one string argument; Property(row, "Item",
            // "Name") stands for row["Name"] on a DataRow.
            return Expression.Property(instance, propertyName, Expression.Constant(arguments));
        }

        /// <summary>
        /// Convert(类型)
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static UnaryExpression Convert(this Expression instance, Type type)
        {
            return Expression.Convert(instance, type);
        }

        /// <summary>
        /// 用于动态解析Row，主要是用将class转成class.Name对象.field
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="inner"></param>
        /// <param name="rowParam"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        public static Expression Convert(this Expression instance, TheoryParamTypeEnum inner, Expression rowParam, string colName)
        {
            var type = ToSystemType(inner);

            if(type == null)
            {
                // Kinds with no CLR type leave the expression untouched; instance is used only as
                // this fallback result.
                return instance;
            }

            // Builds row.Table.Columns, so the column is looked up by name each time the compiled
            // tree runs, not when it is built.
            MemberExpression indexExpression = Expression.Property(Expression.Property(rowParam, "Table"), "Columns");
            
            // Calling get_Item by name with a string constant selects the string indexer of
            // DataColumnCollection, which gives null for a name the table does not have.
            MethodCallExpression right = Expression.Call(indexExpression, "get_Item", null, Expression.Constant(colName));
            // A DBNull cell in a typed column also takes the fallback path, since Field<T> of a
            // value type throws on it.
            BinaryExpression condition = Expression.AndAlso(Expression.Equal(Expression.Property(right, "DataType"), Expression.Constant(type)),
                Expression.Not(Expression.Call(rowParam, "IsNull", null, Expression.Constant(colName))));
            // The fallback path reads row[colName], turns it to text and parses it, so a DBNull
            // cell gives "" and so the type's default value.
            var expr1 = ConvertWithToTypeValue(Property(rowParam, "Item", colName), type);

            // Field<T> is called only when the column type matches exactly and the cell holds a
            // value, because it throws InvalidCastException otherwise.
            var es = Expression.Condition(condition, Expression.Call(typeof(DataRowExtensions), "Field", new Type[] { type }, rowParam, Expression.Constant(colName)), expr1);

            // The resulting expression is evaluated per row, so the same tree serves rows whose
            // cells differ in being null.
            return es;
        }

        /// <summary>
        /// 判断字符串为空
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static Expression IsNullOrWhiteSpace(this Expression instance)
        {
            // The value is first turned into text through ToString and ToTypeValue<string>, so
            // non-string expressions can be tested too; a null instance makes ToString throw
            // NullReferenceException when the tree runs.
            MethodCallExpression expression = Expression.Call(typeof(string), "IsNullOrWhiteSpace", null, ConvertWithToTypeValue(instance, ToSystemType(TheoryParamTypeEnum.String)));
            return expression;
        }

        public static Expression ConvertWithToTypeValue(this Expression instance, Type type)
        {
            // ToString is resolved against the static type of instance at build time; for a value
            // type it is called on the value itself.
            MethodCallExpression left = Expression.Call(instance, "ToString", null);
            // ToTypeValue<type> gets the text, two default(type) values, true, an empty string and
            // true, the same arguments for every type.
            Expression expression = Expression.Call(typeof(StringConvertExtensions), "ToTypeValue", new Type[] { type }, left, Expression.Default(type), Expression.Default(type), Expression.Constant(true), Expression.Constant(""), Expression.Constant(true));
            return expression;
        }
        public static Type ToSystemType(this TheoryParamTypeEnum inner)
        {
            switch (inner)
            {
                // Kinds that name a column, member, expression or nothing have no CLR type; the
                // null they give makes Convert return its input unchanged.
                case TheoryParamTypeEnum.Default:
                    return null;
                case TheoryParamTypeEnum.ColonmName:
                    return null;
                case TheoryParamTypeEnum.MemberName:
                    return null;
                case TheoryParamTypeEnum.Expression:
                    return null;
                case TheoryParamTypeEnum.Empty:
                    return null;
                case TheoryParamTypeEnum.Object:
                    return typeof(object);
                // DBNull maps to the DBNull class, so a value of that kind is typed as DBNull
                // rather than as null.
                case TheoryParamTypeEnum.DBNull:
                    return typeof(DBNull);
                case TheoryParamTypeEnum.Boolean:
                    return typeof(bool);
                case TheoryParamTypeEnum.Char:
                    return typeof(char);
                case TheoryParamTypeEnum.SByte:
                    return typeof(sbyte);
                case TheoryParamTypeEnum.Byte:
                    return typeof(byte);
                case TheoryParamTypeEnum.Int16:
                    return typeof(short);
                case TheoryParamTypeEnum.UInt16:
                    return typeof(ushort);
                case TheoryParamTypeEnum.Int32:
                    return typeof(int);
                case TheoryParamTypeEnum.UInt32:
                    return typeof(uint);
                case TheoryParamTypeEnum.Int64:
                    return typeof(long);
                case TheoryParamTypeEnum.UInt64:
                    return typeof(ulong);
                case TheoryParamTypeEnum.Single:
                    return typeof(float);
                case TheoryParamTypeEnum.Double:
                    return typeof(double);
                case TheoryParamTypeEnum.Decimal:
                    return typeof(decimal);
                case TheoryParamTypeEnum.DateTime:
                    return typeof(DateTime);
                case TheoryParamTypeEnum.String:
                    return typeof(string);
                default:
                    // Any enum value not listed also gives null.
                    return null;
            }
        }

        public static ConstantExpression Constant(this object value)
        {
            return Expression.Constant(value);
        }
        public static Expression Constant(this object value,Type type)
        {
            // Only an exact type match becomes a typed constant; a subtype or another numeric type
            // goes through text, so Constant(5, typeof(long)) becomes ToTypeValue<long>("5"). A
            // null value throws NullReferenceException from GetType.
            if(value.GetType()== type)
            {
                return Expression.Constant(value, type);
            }else return  ConvertWithToTypeValue(Expression.Constant(value),type);
        }

        /// <summary>
        /// 判断左表达式和右表达式是否成立（&&）
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static BinaryExpression AndAlso(this Expression left, Expression right)
        {
            // Both operands must be boolean; the right one is evaluated only when the left is
            // true.
            return Expression.AndAlso(left, right);
        }

        /// <summary>
        /// 判断左表达式和右表达式是否成立（&&）
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static BinaryExpression AndAlso(this Expression left, Expression right, MethodInfo method)
        {
            // method supplies the implementing operator, which lets non-boolean operands be
            // combined.
            return Expression.AndAlso(left, right, method);
        }

        /// <summary>
        /// 判断左表达式和右表达式其中一个成立（||）
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static BinaryExpression OrElse(this Expression left, Expression right)
        {
            // Both operands must be boolean; the right one is evaluated only when the left is
            // false.
            return Expression.OrElse(left, right);
        }

        /// <summary>
        /// 判断左表达式和右表达式其中一个成立（||）
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static BinaryExpression OrElse(this Expression left, Expression right, MethodInfo method)
        {
            // method supplies the implementing operator, as in the AndAlso overload above.
            return Expression.OrElse(left, right, method);
        }
    }

}
