using System;

namespace SolreTor.PublicCommons.Extensions;

/// <summary>
/// 自定义类型枚举
/// </summary>
[Flags]
public enum CustomTypeEnum
{
    #region 单独
    /// <summary>
    /// 未知
    /// </summary>
    Unknow = 0,

    /// <summary>
    /// 未指定类型(同 Unknow)
    /// </summary>
    Null = Unknow,

    /// <summary>
    /// 字符串类型
    /// </summary>
    String = (1 << 0),
    /// <summary>
    /// 布尔类型
    /// </summary>
    Boolean = (2 << 0),
    
    /// <summary>
    /// Short 类型
    /// </summary>
    Short = (2 << 1),
    /// <summary>
    /// UShort 类型
    /// </summary>
    UShort = (2 << 2),
    /// <summary>
    /// Int 类型
    /// </summary>
    Int = (2 << 3),
    /// <summary>
    /// UInt 类型
    /// </summary>
    UInt = (2 << 4),
    /// <summary>
    /// Long 类型
    /// </summary>
    Long = (2 << 5),
    /// <summary>
    /// ULong 类型
    /// </summary>
    ULong = (2 << 6),
    
    /// <summary>
    /// float 类型
    /// </summary>
    Float = (2 << 7),
    /// <summary>
    /// double 类型
    /// </summary>
    Double = (2 << 8),
    /// <summary>
    /// decimal 类型
    /// </summary>
    Decimal = (2 << 9),
    /// <summary>
    /// DateTime 类型
    /// </summary>
    DateTime = (2 << 10),
    /// <summary>
    /// Enums 类型
    /// </summary>
    Enums = (2 << 11),
    /// <summary>
    /// object 类型
    /// </summary>
    Object = (2 << 12),

    #endregion
    #region 集合

    /// <summary>
    /// 数组
    /// </summary>
    Array = (2 << 19),
    /// <summary>
    /// Nullable 泛型
    /// </summary>
    Nullable = (2 << 20),

    /// <summary>
    /// 数组-string
    /// </summary>
    StrArray = String | Array,
    /// <summary>
    /// 数组-bool
    /// </summary>
    BooleanArray = Boolean | Array,
    /// <summary>
    /// 数组-Short
    /// </summary>
    ShortArray = Short | Array,
    /// <summary>
    /// 数组-UShort
    /// </summary>
    UShortArray = UShort | Array,
    /// <summary>
    /// 数组-int
    /// </summary>
    IntArray = Int | Array,
    /// <summary>
    /// 数组-UInt
    /// </summary>
    UIntArray = UInt | Array,
    /// <summary>
    /// 数组-long
    /// </summary>
    LongArray = Long | Array,
    /// <summary>
    /// 数组- ULongArray
    /// </summary>
    ULongArray = ULong | Array,

    /// <summary>
    /// 数组-float
    /// </summary>
    FloatArray = Float | Array,
    /// <summary>
    /// 数组-double
    /// </summary>
    DoubleArray = Double | Array,
    /// <summary>
    /// 数组-decimal
    /// </summary>
    DecimalArray = Decimal | Array,
    /// <summary>
    /// 数组-DateTime
    /// </summary>
    DateTimeArray = DateTime | Array,
    /// <summary>
    /// 数组-Enums
    /// </summary>
    EnumsArray = Enums | Array,
    /// <summary>
    /// 数组-object
    /// </summary>
    ObjectArray = Object | Array,

    /// <summary>
    /// 泛型-string
    /// </summary>
    StrNullable = String | Nullable,
    /// <summary>
    /// 泛型-bool
    /// </summary>
    BooleanNullable = Boolean | Nullable,
    /// <summary>
    /// 泛型-Short
    /// </summary>
    ShortNullable = Short | Nullable,
    /// <summary>
    /// 泛型-UShort
    /// </summary>
    UShortNullable = UShort | Nullable,
    /// <summary>
    /// 泛型-int
    /// </summary>
    IntNullable = Int | Nullable,
    /// <summary>
    /// 泛型-UInt
    /// </summary>
    UIntNullable = UInt | Nullable,
    /// <summary>
    /// 泛型-long
    /// </summary>
    LongNullable = Long | Nullable,
    /// <summary>
    /// 泛型-ULong
    /// </summary>
    ULongNullable = ULong | Nullable,

    /// <summary>
    /// 泛型-float
    /// </summary>
    FloatNullable = Float | Nullable,
    /// <summary>
    /// 泛型-double
    /// </summary>
    DoubleNullable = Double | Nullable,
    /// <summary>
    /// 泛型-decimal
    /// </summary>
    DecimalNullable = Decimal | Nullable,
    /// <summary>
    /// 泛型-DateTime
    /// </summary>
    DateTimeNullable = DateTime | Nullable,
    /// <summary>
    /// 泛型-Enums
    /// </summary>
    EnumsNullable = Enums | Nullable,

    /// <summary>
    /// 泛型-object
    /// </summary>
    ObjectNullable = Object | Nullable

    #endregion
}
