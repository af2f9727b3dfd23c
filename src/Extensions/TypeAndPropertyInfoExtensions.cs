/*
 * Classifies .NET types into CustomTypeEnum flag values and collects property lists for object
 * graphs. GetCustomTypeName looks up a short name in BuiltInTypesMap and falls back to "enum" or
 * "nullable". CalcCustomTypeEnum combines an Array flag for collections, a Nullable flag and the
 * base kind, and CalcDefualtValue maps such a value back to a default. CalcPropertiesDictionary
 * walks class-typed properties recursively and keys each type's properties by "[Name]".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SolreTor.PublicCommons.Extensions
{
    public static class TypeAndPropertyInfoExtensions
    {
        /// <summary>
        /// The Enum and Nullable keys match only those exact types. Concrete enums and
        /// Nullable&lt;T&gt; are recognised by the fallbacks in GetCustomTypeName. Names such as
        /// "byte", "char" or "void" have no case in CalcCustomTypeEnum.
        /// </summary>
        public readonly static IReadOnlyDictionary<Type, string> BuiltInTypesMap = new Dictionary<Type, string>
        {
            { typeof(bool), "bool" },
            { typeof(byte), "byte" },
            { typeof(sbyte), "sbyte" },
            { typeof(short), "short" },
            { typeof(ushort), "ushort" },
            { typeof(char), "char" },
            { typeof(int), "int" },
            { typeof(uint), "uint" },
            { typeof(float), "float" },
            { typeof(long), "long" },
            { typeof(ulong), "ulong" },
            { typeof(double), "double" },
            { typeof(decimal), "decimal" },
            { typeof(object), "object" },
            { typeof(string), "string" },
            { typeof(void), "void" },
            { typeof(DateTime), "datetime" },
            { typeof(Enum), "enum" },
            { typeof(Nullable), "nullable" }
        };

        public static CustomTypeEnum CalcCustomTypeEnum(this PropertyInfo p)
        {
            if (p == null)
            {
                return CustomTypeEnum.Unknow;
            }
            return CalcCustomTypeEnum(p.PropertyType);
        }

        public static CustomTypeEnum CalcCustomTypeEnum(this Type t)
        {
            if (t == null) return CustomTypeEnum.Unknow;
            CustomTypeEnum te = CustomTypeEnum.Unknow;
            // IsArrayOrList accepts any non-string IEnumerable, so dictionaries and other
            // collections also get the Array flag.
            if (IsArrayOrList(t))
                te = CustomTypeEnum.Array;
            // For a collection, the element or single generic argument is classified. List<int>
            // gives Array with tName "int", which ends as Array|Int.
            string tName = te == CustomTypeEnum.Unknow ? t.GetCustomTypeName() : t.CalcArrayListInnerTypeName();
            CustomTypeEnum tnTe = CustomTypeEnum.Unknow;
            // For a scalar, int? is not in the map, so it is reported as "nullable". The
            // underlying int is then looked up, giving Nullable|Int.
            if (tName == "nullable")
            {
                tnTe = CustomTypeEnum.Nullable;
                // For a collection the element type is unwrapped, so List<int?> gives
                // Array|Nullable|Int.
                Type nullableType = Nullable.GetUnderlyingType(te == CustomTypeEnum.Array ? (t.GetElementType() ?? t.GetGenericArguments().First()) : t);
                if (nullableType != null)
                {
                    tName = nullableType.GetCustomTypeName();
                }
            }
            // A null name, such as a plain class or List<SomeClass>, returns a bare Enums or
            // Unknow. Any Array or Nullable flag gathered so far is dropped.
            if (string.IsNullOrWhiteSpace(tName))
            {
                return t.IsEnum ? CustomTypeEnum.Enums : CustomTypeEnum.Unknow;
            }
            switch (tName)
            {
                case "bool":
                    return te | tnTe | CustomTypeEnum.Boolean;
                case "int":
                    return te | tnTe | CustomTypeEnum.Int;
                case "datetime":
                    return te | tnTe | CustomTypeEnum.DateTime;
                case "string":
                    return te | tnTe | CustomTypeEnum.String;
                case "decimal":
                    return te | tnTe | CustomTypeEnum.Decimal;
                case "double":
                    return te | tnTe | CustomTypeEnum.Double;
                case "float":
                    return te | tnTe | CustomTypeEnum.Float;
                case "short":
                    return te | tnTe | CustomTypeEnum.Short;
                case "long":
                    return te | tnTe | CustomTypeEnum.Long;
                case "uint":
                    return te | tnTe | CustomTypeEnum.UInt;
                case "ulong":
                    return te | tnTe | CustomTypeEnum.ULong;
                case "ushort":
                    return te | tnTe | CustomTypeEnum.UShort;
                // A concrete enum is named "enum" by GetCustomTypeName, so List<SomeEnum> gives
                // Array|Enums.
                case "enum":
                    return te | tnTe | CustomTypeEnum.Enums;
                case "object":
                    return te | tnTe | CustomTypeEnum.Object;
                // Names in the map without a case, such as "byte", "sbyte" or "char", land here
                // and lose any Array or Nullable flag.
                default:
                    return t.IsEnum ? CustomTypeEnum.Enums : CustomTypeEnum.Unknow;
            }
        }

        public static object CalcDefualtValue(this CustomTypeEnum te)
        {
            // Any Array or Nullable flag means a null default, checked before the exact-value
            // switch below. Int gives a boxed 0, while Nullable|Int gives null.
            if (te.HasFlag(CustomTypeEnum.Array)) return null;
            if (te.HasFlag(CustomTypeEnum.Nullable)) return null;
            switch (te)
            {
                case CustomTypeEnum.Unknow:
                    return null;
                case CustomTypeEnum.Boolean:
                    return false;
                case CustomTypeEnum.Short:
                    return (short)0;
                case CustomTypeEnum.UShort:
                    return (ushort)0;
                case CustomTypeEnum.Int:
                    return 0;
                case CustomTypeEnum.UInt:
                    return (uint)0;
                case CustomTypeEnum.Long:
                    return (long)0;
                case CustomTypeEnum.ULong:
                    return (ulong)0;
                case CustomTypeEnum.Float:
                    return (float)0;
                case CustomTypeEnum.Double:
                    return (double)0;
                case CustomTypeEnum.Decimal:
                    return decimal.Zero;
                case CustomTypeEnum.DateTime:
                    return DateTime.MinValue;
                case CustomTypeEnum.Enums:
                    return null;
                case CustomTypeEnum.Object:
                    return null;
                case CustomTypeEnum.String:
                    return null;
            }
            // Combinations not listed above, or values outside the enum, give null.
            return null;
        }

        public static string GetCustomTypeName(this Type type)
        {
            // A null type makes the dictionary lookup throw ArgumentNullException.
            if (BuiltInTypesMap.TryGetValue(type, out string csharpName))
            {
                return csharpName;
            }
            if (type.IsEnum)
                return "enum";
            if (Nullable.GetUnderlyingType(type) != null)
                return "nullable";
            return null;
        }

        public static string CalcArrayListInnerTypeName(this Type t)
        {
            // With exactly one generic argument, that argument is named. Otherwise it falls back
            // to the array element type: List<string> gives "string", int[] gives "int", and
            // Dictionary<K,V> or a non-generic collection gives null.
            if (IsList(t) || typeof(IEnumerable).IsAssignableFrom(t))
            {
                var ts = t.GetGenericArguments();
                if (ts.Length == 1)
                {
                    return ts.First().GetCustomTypeName();
                }
            }
            return t.GetElementType()?.GetCustomTypeName();
        }

        public static bool IsCustomType(this Type type)
        {
            // True for classes other than string, arrays and enumerables. Value types and
            // interfaces count as not custom.
            return type.IsClass && type.CalcCustomTypeEnum() != CustomTypeEnum.String && !type.IsArray && !type.IsList() && !typeof(IEnumerable).IsAssignableFrom(type);
        }

        public static bool IsList(this Type type)
        {
            // Only a constructed List<T> matches, not a subclass of it or another IList<T>.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        public static bool IsArrayOrList(this Type type)
        {
            // Checks run in order: the non-generic IList, then arrays, then any IEnumerable except
            // string.
            if (typeof(IList).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.IsArray) return true;
            if (typeof(IEnumerable).IsAssignableFrom(type) && !typeof(string).IsAssignableFrom(type)) return true;
            foreach (var intf in type.GetInterfaces())
            {
                if (intf.IsGenericType && typeof(IList<>) == intf.GetGenericTypeDefinition())
                    return true;
            }
            return false;
        }

        public static Dictionary<string, PropertyInfo[]> CalcPropertiesDictionary(this PropertyInfo property)
        {
            // The property's own type is the top level, so it is listed even when it is a struct.
            return CalcPropertiesDictionary(property.PropertyType, true);
        }

        public static Dictionary<string, PropertyInfo[]> CalcPropertiesDictionary(this Type type, bool isTopLevel = true, Dictionary<string, PropertyInfo[]> parentDictionary = null)
        {
            // GetProperties() with no flags returns all public properties, both instance and
            // static.
            PropertyInfo[] ps = type.GetProperties();
            // Starts from the parent's entries, so every type already on the walk is known here.
            Dictionary<string, PropertyInfo[]> resultDictionary = parentDictionary == null ? new Dictionary<string, PropertyInfo[]>() : new Dictionary<string, PropertyInfo[]>(parentDictionary);
            // The top-level type is always listed. Nested types are listed only if they are
            // classes.
            if (type.IsClass || isTopLevel)
            {
                // The key is the short Type.Name, so same-named types from different namespaces
                // share one entry. List<int> and List<string> share "[List`1]" as well.
                resultDictionary[type.CalcPropertiesDirSingleKeyStr()] = ps;
            }
            // Only class-typed properties are followed. string is a class, so a string property
            // adds a "[String]" entry too.
            var awaitForwardProps = ps.Where(t => t.PropertyType.IsClass).ToArray();
            if (awaitForwardProps != null && awaitForwardProps.Length > 0)
            {
                foreach (var forwardProp in awaitForwardProps)
                {
                    // An array is followed through its element type, as a list is through its indexer.
                    var forwardType = forwardProp.PropertyType.GetElementType() ?? forwardProp.PropertyType;
                    // A type that is already listed is not walked again, so types that refer to
                    // themselves or to each other end the walk.
                    if (resultDictionary.ContainsKey(forwardType.CalcPropertiesDirSingleKeyStr()))
                    {
                        continue;
                    }
                    // The recursive call gets the current dictionary as its parent and returns a
                    // superset of it, which is merged back. For class A { B Child; A Self; }, Self
                    // is skipped because [A] is present, B is walked, and the result is {[A],
                    // [B]}.
                    var result = forwardType.CalcPropertiesDictionary(false, resultDictionary);
                    if (result != null && result.Count > 0)
                    {
                        foreach (var item in result)
                        {
                            resultDictionary[item.Key] = item.Value;
                        }
                    }
                }
            }
            return resultDictionary;
        }

        public static string CalcPropertiesDirSingleKeyStr(this PropertyInfo p)
        {
            // Property keys use the same "[Name]" form as type keys, so a property and a type with
            // equal names give the same key.
            return "[" + p.Name + "]";
        }

        public static string CalcPropertiesDirSingleKeyStr(this Type t)
        {
            return "[" + t.Name + "]";
        }
    }
}
