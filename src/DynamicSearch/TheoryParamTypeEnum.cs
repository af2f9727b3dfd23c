/*
 * Members from 0 to 18 match System.TypeCode, where 17 is also unused, so a TypeCode casts
 * straight across; the negative members mark names, expressions and an unset state.
 */
using System;

namespace SolreTor.PublicCommons.DynamicSearch;

public enum TheoryParamTypeEnum
{
    Default = -9,
    ColonmName = -3,
    MemberName = -2,
    Expression = -1,
    Empty = 0, // Note that the first item in this enum is TypeCode.Empty, so Empty must be 0
    Object = 1,
    DBNull = 2,
    Boolean = 3,
    Char = 4,
    SByte = 5,
    Byte = 6,
    Int16 = 7,
    UInt16 = 8,
    Int32 = 9,
    UInt32 = 10,
    Int64 = 11,
    UInt64 = 12,
    Single = 13,
    Double = 14,
    Decimal = 15,
    DateTime = 16,
    //Reference TypeCodes
    String = 18
}
