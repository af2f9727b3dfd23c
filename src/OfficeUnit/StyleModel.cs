/*
 * Base set of cell or row style settings where null means unset, with several ways to combine
 * them. CopyMergeFrom builds a new instance in which the argument's set values override this one's
 * and, for SheetCellStyle and SheetRowStyle pairs, also merges their extra members.
 * MergeIfSelfNULL works the other way, filling only this instance's unset values in place, and
 * IsSameModel compares the shared settings with unset colors read as defaults.
 */
using SolreTor.PublicCommons.Extensions;
using SolreTor.PublicCommons.Utils;
using System.Drawing;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public class StyleModel
    {
        public Color? FontColor { get; set; } = null;
        public Color? BackColor { get; set; } = null;
        public int? FontSize { get; set; } = null;
        public string FontName { get; set; } = null;
        public bool? IsBold { get; set; } = null;
        public bool? IsItalic { get; set; } = null;
        /// <summary>
        /// Starts as false rather than null, so merges treat it as already set unless null is
        /// assigned.
        /// </summary>
        public bool? UseHtmlFormart2RichText { get; set; } = false;
        /// <summary>
        /// Always returns a base StyleModel, so on a SheetCellStyle or SheetRowStyle the subclass
        /// members are dropped.
        /// </summary>
        public StyleModel Copy()
        {
            StyleModel model = new StyleModel()
            {
                FontColor = this.FontColor,
                BackColor = this.BackColor,
                FontSize = this.FontSize,
                FontName = this.FontName,
                IsBold = this.IsBold,
                IsItalic = this.IsItalic,
                UseHtmlFormart2RichText = UseHtmlFormart2RichText
            };
            return model;
        }
        /// <summary>
        /// formStyle wins wherever it has a value and this instance fills the rest; a null
        /// formStyle yields this instance's base values in a new TStyle. For example, this bold
        /// with size 10 and formStyle with size 12 and IsBold null give size 12 and bold.
        /// UseHtmlFormart2RichText nearly always comes from formStyle because it defaults to false.
        /// </summary>
        public TStyle CopyMergeFrom<TStyle>(StyleModel formStyle) where TStyle : StyleModel, new()
        {
            TStyle toStyle = new TStyle();
            toStyle.FontColor = formStyle != null && formStyle.FontColor.HasValue ? formStyle.FontColor : this.FontColor;
            toStyle.BackColor = formStyle != null && formStyle.BackColor.HasValue ? formStyle.BackColor : this.BackColor;
            toStyle.FontSize = formStyle != null && formStyle.FontSize.HasValue ? formStyle.FontSize : this.FontSize;
            toStyle.FontName = string.IsNullOrWhiteSpace(formStyle?.FontName) ? this.FontName : formStyle.FontName;
            toStyle.IsBold = formStyle != null && formStyle.IsBold.HasValue ? formStyle.IsBold : this.IsBold;
            toStyle.IsItalic = formStyle != null && formStyle.IsItalic.HasValue ? formStyle.IsItalic : this.IsItalic;
            toStyle.UseHtmlFormart2RichText = formStyle != null && formStyle.UseHtmlFormart2RichText.HasValue ? formStyle.UseHtmlFormart2RichText : this.UseHtmlFormart2RichText;
            // Cell members are merged only when both toStyle and formStyle are cells; this style
            // fills them when it is a cell too.
            if ((object)toStyle is SheetCellStyle toCell && (object)formStyle is SheetCellStyle formCell)
            {
                // When this instance is not a cell, the fresh toCell supplies the fallbacks, which
                // are just its own property defaults.
                var selfCell = this as SheetCellStyle ?? toCell;
                toCell.SrcRowIndex = !formCell.SrcRowIndex.HasValue ? selfCell.SrcRowIndex : formCell.SrcRowIndex;
                toCell.SrcColIndex = !formCell.SrcColIndex.HasValue ? selfCell.SrcColIndex : formCell.SrcColIndex;
                // Zero counts as unset here, so formCell's index 0 never overrides this style's
                // value.
                toCell.RowIndex = formCell.RowIndex == 0 ? selfCell.RowIndex : formCell.RowIndex;
                toCell.ColumnIndex = formCell.ColumnIndex == 0 ? selfCell.ColumnIndex : formCell.ColumnIndex;
                toCell.Contents = formCell.Contents.IsNullOrEmpty() ? selfCell.Contents : formCell.Contents;
                // The default mode 合并 also counts as unset, so only a different mode on formCell
                // replaces this style's.
                toCell.StyleMergeMode = formCell.StyleMergeMode == SheetStyleMergeModeEnum.合并 ? selfCell.StyleMergeMode : formCell.StyleMergeMode;
                // Each formCell format field wins over this style's where set. Fields unset in both
                // stay null.
                toCell.CellFormat = SheetCellFormat.MergeOrDefault(false, formCell.CellFormat, selfCell.CellFormat);
            }
            // Row members follow the same rule, only when both toStyle and formStyle are rows.
            if ((object)toStyle is SheetRowStyle toRow && (object)formStyle is SheetRowStyle formRow)
            {
                var selfRow = this as SheetRowStyle ?? toRow;
                toRow.SrcRowIndex = !formRow.SrcRowIndex.HasValue ? selfRow.SrcRowIndex : formRow.SrcRowIndex;
                toRow.SrcColName = formRow.SrcColName.IsNullOrEmpty() ? selfRow.SrcColName : formRow.SrcColName;
                toRow.SrcColNameInValues = formRow.SrcColNameInValues.IsNullOrEmpty() ? selfRow.SrcColNameInValues : formRow.SrcColNameInValues;
            }
            return toStyle;
        }
        /// <summary>
        /// Null font color compares as black and null back color as white, so an unset font color
        /// matches an explicit Color.Black; colors are compared through their ColorUtil string
        /// form, the other members by direct equality where null only equals null.
        /// </summary>
        public bool IsSameModel(StyleModel model)
        {
            return ColorUtil.Convert2ColorStr(model.FontColor ?? Color.Black) == ColorUtil.Convert2ColorStr(this.FontColor ?? Color.Black)
                && ColorUtil.Convert2ColorStr(model.BackColor ?? Color.White) == ColorUtil.Convert2ColorStr(this.BackColor ?? Color.White)
                && model.FontSize == this.FontSize && model.FontName == this.FontName && model.IsBold == this.IsBold && model.IsItalic == this.IsItalic && model.UseHtmlFormart2RichText == this.UseHtmlFormart2RichText;
        }
        /// <summary>
        /// Unlike CopyMergeFrom, this keeps every value already set here and only fills null ones
        /// from formStyle, changing this instance; a whitespace font name counts as unset.
        /// </summary>
        public void MergeIfSelfNULL(StyleModel formStyle)
        {
            Color? nullable1 = this?.FontColor;
            this.FontColor = nullable1.HasValue ? nullable1 : formStyle.FontColor;
            Color? nullable2 = this?.BackColor;
            this.BackColor = nullable2.HasValue ? nullable2 : formStyle.BackColor;
            int? nullable3 = this?.FontSize;
            this.FontSize = nullable3.HasValue ? nullable3 : formStyle.FontSize;
            this.FontName = string.IsNullOrWhiteSpace(this.FontName) ? formStyle?.FontName : this.FontName;
            bool? nullable4 = this?.IsBold;
            this.IsBold = nullable4.HasValue ? nullable4 : formStyle.IsBold;
            bool? nullable5 = this?.IsItalic;
            this.IsItalic = nullable5.HasValue ? nullable5 : formStyle.IsItalic;
            bool? nullable6 = this?.UseHtmlFormart2RichText;
            this.UseHtmlFormart2RichText = nullable6.HasValue ? nullable6 : formStyle.UseHtmlFormart2RichText;
        }
    }
}
