/*
 * Describes a value's type as a bit set: each low bit from 1 to 8192 names one base kind, and the
 * high Array and Nullable bits are OR-ed onto a base kind to form the combined members.
 */
using System;

namespace SolreTor.PublicCommons
{
    [Flags]
    public enum CustomTypeEnum
    {
        /// <summary>
        /// Zero sets no bit, so HasFlag(Unknow) is true for every value; test for it with equality
        /// instead.
        /// </summary>
        Unknow = 0,
        String = 1,
        Boolean = 2,
        Short = 4,
        UShort = 8,
        Int = 16,
        UInt = 32,
        Long = 64,
        ULong = 128,
        Float = 256,
        Double = 512,
        Decimal = 1024,
        DateTime = 2048,
        Enums = 4096,
        Object = 8192,
        /// <summary>
        /// Bit 20 keeps the modifiers apart from the base kinds, so IntArray is 16 | 1048576 =
        /// 1048592, and masking with Array recovers the modifier.
        /// </summary>
        Array = 1 << 20,
        Nullable = 1 << 21,

        StrArray = String | Array,
        BooleanArray = Boolean | Array,
        ShortArray = Short | Array,
        UShortArray = UShort | Array,
        IntArray = Int | Array,
        UIntArray = UInt | Array,
        LongArray = Long | Array,
        ULongArray = ULong | Array,
        FloatArray = Float | Array,
        DoubleArray = Double | Array,
        DecimalArray = Decimal | Array,
        DateTimeArray = DateTime | Array,
        EnumsArray = Enums | Array,
        ObjectArray = Object | Array,

        StrNullable = String | Nullable,
        BooleanNullable = Boolean | Nullable,
        ShortNullable = Short | Nullable,
        UShortNullable = UShort | Nullable,
        IntNullable = Int | Nullable,
        UIntNullable = UInt | Nullable,
        LongNullable = Long | Nullable,
        ULongNullable = ULong | Nullable,
        FloatNullable = Float | Nullable,
        DoubleNullable = Double | Nullable,
        DecimalNullable = Decimal | Nullable,
        DateTimeNullable = DateTime | Nullable,
        EnumsNullable = Enums | Nullable,
        ObjectNullable = Object | Nullable,
    }
}
