/*
 * Holds optional cell formatting switches for sheet output, where a null property means unset, and
 * combines several such settings into one. MergeOrDefault walks its arguments in order and takes,
 * for each property, the first value that is set, then optionally fills the rest from the shared
 * Default instance. CopyFrom and Clone copy all eight properties from one instance to another, and
 * every merge result is a new instance.
 */
using System;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetCellFormat: ICloneable
    {
        /// <summary>
        /// Fallback values that build Default; MergeOrDefault reads them through Default rather
        /// than through these constants directly.
        /// </summary>
        public const bool DefaultIsHideMaxAndMinDateTime = true;
        public const string DefaultDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const bool DefaultIsHideWhenValueIsZero = false;
        public const bool DefaultIsFormatDecimalToCommaThousandth = true;
        public const bool DefaultIsFormatDoubleFloatToN2 = true;

        public const bool DefaultIsDecimalFloatDoubleToString = false;
        public const bool DefaultIsShortIntLongToString = true;
        public const bool DefaultIsDateTimeToString = true;
       
        /// <summary>
        /// Overwrites every property with the source's value, nulls included, so fields unset in
        /// the source are cleared here; a null model sets all eight properties to null through the
        /// null-conditional reads.
        /// </summary>
        public void CopyFrom(SheetCellFormat model)
        {
            this.IsDecimalFloatDoubleToString = model?.IsDecimalFloatDoubleToString;
            this.IsShortIntLongToString = model?.IsShortIntLongToString;
            this.IsDateTimeToString = model?.IsDateTimeToString;
            this.IsHideMaxAndMinDateTime = model?.IsHideMaxAndMinDateTime;
            this.DateTimeFormat = model?.DateTimeFormat;
            this.IsHideWhenValueIsZero = model?.IsHideWhenValueIsZero;
            this.IsFormatDecimalToCommaThousandth = model?.IsFormatDecimalToCommaThousandth;
            this.IsFormatDoubleFloatToN2 = model?.IsFormatDoubleFloatToN2;
        }
        /// <summary>
        /// Merges property by property with first-set-wins priority: earlier entries beat later
        /// ones, null entries are skipped, and a blank DateTimeFormat counts as unset. For example,
        /// formats (A with IsHideWhenValueIsZero true, B with false) give true; if neither sets
        /// DateTimeFormat it becomes yyyy-MM-dd HH:mm:ss when isNullForDefault is true and stays
        /// null when it is false.
        /// </summary>
        public static SheetCellFormat MergeOrDefault(bool isNullForDefault, params SheetCellFormat[] formats)
        {
            SheetCellFormat model = new SheetCellFormat();
            // With no arguments at all the result is a copy of Default whatever isNullForDefault
            // says, while an array holding only nulls falls through and yields all-null properties
            // unless isNullForDefault is true.
            if (formats == null || formats.Length == 0)
            {
                model.CopyFrom(Default);
                return model;
            }
            foreach (var item in formats)
            {
                if (item == null)
                {
                    continue;
                }
                // The model-is-null test keeps the first set value; without it later entries would
                // override earlier ones.
                if (model.IsHideMaxAndMinDateTime == null && item.IsHideMaxAndMinDateTime != null)
                {
                    model.IsHideMaxAndMinDateTime = item.IsHideMaxAndMinDateTime;
                }
                
                if (string.IsNullOrWhiteSpace(model.DateTimeFormat) && !string.IsNullOrWhiteSpace(item.DateTimeFormat))
                {
                    model.DateTimeFormat = item.DateTimeFormat;
                }
               
                if (model.IsHideWhenValueIsZero == null && item.IsHideWhenValueIsZero != null)
                {
                    model.IsHideWhenValueIsZero = item.IsHideWhenValueIsZero;
                }
                
                if (model.IsFormatDecimalToCommaThousandth == null && item.IsFormatDecimalToCommaThousandth != null)
                {
                    model.IsFormatDecimalToCommaThousandth = item.IsFormatDecimalToCommaThousandth;
                }
               
                if (model.IsFormatDoubleFloatToN2 == null && item.IsFormatDoubleFloatToN2 != null)
                {
                    model.IsFormatDoubleFloatToN2 = item.IsFormatDoubleFloatToN2;
                }

                if (model.IsDecimalFloatDoubleToString == null && item.IsDecimalFloatDoubleToString != null)
                {
                    model.IsDecimalFloatDoubleToString = item.IsDecimalFloatDoubleToString;
                }

                if (model.IsShortIntLongToString == null && item.IsShortIntLongToString != null)
                {
                    model.IsShortIntLongToString = item.IsShortIntLongToString;
                }

                if (model.IsDateTimeToString == null && item.IsDateTimeToString != null)
                {
                    model.IsDateTimeToString = item.IsDateTimeToString;
                }
                
            }
            // Only here do unset properties receive Default's values; with false, as
            // StyleModel.CopyMergeFrom passes, nulls survive so a later merge can still fill them.
            if (isNullForDefault)
            {
                model.IsHideMaxAndMinDateTime = model.IsHideMaxAndMinDateTime != null ? model.IsHideMaxAndMinDateTime : Default.IsHideMaxAndMinDateTime;
                model.DateTimeFormat = !string.IsNullOrWhiteSpace(model.DateTimeFormat) ? model.DateTimeFormat : Default.DateTimeFormat;
                model.IsHideWhenValueIsZero = model.IsHideWhenValueIsZero != null ? model.IsHideWhenValueIsZero : Default.IsHideWhenValueIsZero;
                model.IsFormatDecimalToCommaThousandth = model.IsFormatDecimalToCommaThousandth != null ? model.IsFormatDecimalToCommaThousandth : Default.IsFormatDecimalToCommaThousandth;
                model.IsFormatDoubleFloatToN2 = model.IsFormatDoubleFloatToN2 != null ? model.IsFormatDoubleFloatToN2 : Default.IsFormatDoubleFloatToN2;
                model.IsDecimalFloatDoubleToString = model.IsDecimalFloatDoubleToString != null ? model.IsDecimalFloatDoubleToString : Default.IsDecimalFloatDoubleToString;
                model.IsShortIntLongToString = model.IsShortIntLongToString != null ? model.IsShortIntLongToString : Default.IsShortIntLongToString;
                model.IsDateTimeToString = model.IsDateTimeToString != null ? model.IsDateTimeToString : Default.IsDateTimeToString;
            }
            return model;
        }
        /// <summary>
        /// Shared fallback whose properties are all set from the constants above; MergeOrDefault
        /// copies its values into a new instance instead of returning it.
        /// </summary>
        public static readonly SheetCellFormat Default = new SheetCellFormat()
        {
            IsDecimalFloatDoubleToString = SheetCellFormat.DefaultIsDecimalFloatDoubleToString,
            IsShortIntLongToString = SheetCellFormat.DefaultIsShortIntLongToString,
            IsDateTimeToString = SheetCellFormat.DefaultIsDateTimeToString,
            IsHideMaxAndMinDateTime = SheetCellFormat.DefaultIsHideMaxAndMinDateTime,
            DateTimeFormat= SheetCellFormat.DefaultDateTimeFormat,
            IsHideWhenValueIsZero = SheetCellFormat.DefaultIsHideWhenValueIsZero,
            IsFormatDecimalToCommaThousandth= SheetCellFormat.DefaultIsFormatDecimalToCommaThousandth,
            IsFormatDoubleFloatToN2 = SheetCellFormat.DefaultIsFormatDoubleFloatToN2
        };
        /// <summary>
        /// Null means unset, which is what MergeOrDefault treats as open to a later or default
        /// value.
        /// </summary>
        public bool? IsDecimalFloatDoubleToString { get; set; } = null;
        public bool? IsShortIntLongToString { get; set; } = null;
        public bool? IsDateTimeToString { get; set; } = null;
        public bool? IsHideMaxAndMinDateTime { get; set; } = null;
        /// <summary>
        /// Unlike the flags, an empty or whitespace-only format is also treated as unset by
        /// MergeOrDefault.
        /// </summary>
        public string DateTimeFormat { get; set; } = null;
        public bool? IsHideWhenValueIsZero { get; set; } = null;
        public bool? IsFormatDecimalToCommaThousandth { get; set; } = null;
        public bool? IsFormatDoubleFloatToN2 { get; set; } = null;
        /// <summary>
        /// Builds a new instance and fills it through CopyFrom, so it carries the same eight
        /// values.
        /// </summary>
        public object Clone()
        {
            SheetCellFormat format = new SheetCellFormat();
            format.CopyFrom(this);
            return format;
        }
    }
}
