/*
 * Defines a spreadsheet sheet that exposes its underlying sheet and data only as object, so
 * callers must cast InnerSheet and DataSource. Nearly every operation returns ISheetDto so calls
 * chain on one sheet, e.g. sheet.SetDataSource(table,
 * true).SetTopRowFreeze().SetAutoFitColumnWidth(). The sheet links to its IWorkbookDto through
 * Workbook, and FormatCell lets handlers take part in cell formatting.
 */
using System.Collections.Generic;
using System.Data;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

public interface ISheetDto
{
    public string SheetName { get; }
    public int SheetIndex { get; }
    public object DataSource { get; }
    public object InnerSheet { get; }
    /// <summary>
    /// Workbook is the only settable property, while SheetName and SheetIndex are set through Init
    /// or SetSheetName.
    /// </summary>
    public IWorkbookDto Workbook { get; set; }
    public ISheetDto Init(string sheetName, int sheetIndex);

    public event FormatCellEventHandler FormatCell;
    /// <summary>
    /// OnFormatCell is public on the interface, so any holder of the sheet can raise FormatCell.
    /// </summary>
    public void OnFormatCell(FormatCellEventArgs args);

    #region Core

    /// <summary>
    /// 合并单元格
    /// </summary>
    public ISheetDto MergeCells(SheetCellRangeInfo cellRange);
    /// <summary>
    /// 取消合并单元格
    /// </summary>
    public ISheetDto UnMergeCells(SheetCellRangeInfo cellRange);
    public ISheetDto SetCommit(int rowIndex, int columnIndex, string text,bool isVisble);
    public ISheetDto SetCellStyle<TStyle>(int rowIndex, int columnIndex, TStyle style) where TStyle : StyleModel;
    /// <summary>
    /// models is the non-generic IEnumerable, so any sequence fits, and transpose is required; the
    /// DataTable overload takes no such flag.
    /// </summary>
    public ISheetDto InsertData(int rowIndex, int columnIndex, System.Collections.IEnumerable models, bool transpose);
    public ISheetDto InsertData(int rowIndex, int columnIndex, DataTable table);
    public ISheetDto DeleteCommit(int rowIndex, int columnIndex);
    public ISheetDto SetSheetName(string sheetName);
    /// <summary>
    /// Only SetDataSource takes addHeading, and the Smart forms accept any IEnumerable&lt;T&gt;
    /// rather than List&lt;T&gt;.
    /// </summary>
    public ISheetDto SetDataSource(DataTable table, bool addHeading);
    public ISheetDto SetDataSource<T>(List<T> models, bool addHeading);
    public ISheetDto SetDataSourceSmart(DataTable table);
    public ISheetDto SetDataSourceSmart<T>(IEnumerable<T> models);    
    #endregion

    #region Style
    /// <summary>
    /// Colors are strings, and each style setter comes with one overload for a single cell and one
    /// for a SheetCellRangeInfo range.
    /// </summary>
    public ISheetDto SetColor(int rowIndex, int columnIndex, string color);
    public ISheetDto SetColor(SheetCellRangeInfo cellRange, string color);
    public ISheetDto SetBackgroundColor(int rowIndex, int columnIndex, string bgcolor);
    public ISheetDto SetBackgroundColor(SheetCellRangeInfo cellRange, string bgcolor);
    public ISheetDto SetFont(int rowIndex, int columnIndex,double? fontSize, string fontName = null);
    public ISheetDto SetFont(SheetCellRangeInfo cellRange, double? fontSize, string fontName = null);
    /// <summary>
    /// AlignmentTypeDtoEnum is a Flags enum, so a vertical and a horizontal value combine, e.g.
    /// Middle | Center.
    /// </summary>
    public ISheetDto SetAlignment(int rowIndex, int columnIndex, AlignmentTypeDtoEnum alignmentTypeDto);
    public ISheetDto SetAlignment(SheetCellRangeInfo cellRange, AlignmentTypeDtoEnum alignmentTypeDto);
    #endregion

    #region Layout

    public ISheetDto SetRowHeight(double rowHeight, int startRow, int endRow = -1);
    public ISheetDto SetColumnWidth(double columnWidth, int startColumn, int endColumn = -1);
    public ISheetDto SetAutoFitRowHeight(int startRow);
    public ISheetDto SetAutoFitColumnWidth(int startColumn);
    public ISheetDto SetAutoFitRowHeight();
    public ISheetDto SetAutoFitColumnWidth();
    public ISheetDto SetTopRowFreeze();
    public ISheetDto SetFirstColumnFreeze();
    public ISheetDto SetFreeze(int rowIndex, int columnIndex);
    public ISheetDto SetUnFreese();
    public ISheetDto SetTopRowAutoFilter();

    /// <summary>
    /// Pictures come as an ImageSharp image with a name and double sizes, a System.Drawing image
    /// with int sizes and JPEG by default, or a prepared SheetImageInfo.
    /// </summary>
    public ISheetDto AddPicture(SixLabors.ImageSharp.Image image, string imageName, int rowIndex, int columnIndex, double width, double height, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto);
    public ISheetDto AddPicture(System.Drawing.Image image, int rowIndex, int columnIndex, int width, int height, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto = PictTypeDtoEnum.JPEG);
    public ISheetDto AddPicture(SheetImageInfo imgInfo, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto);
    public ISheetDto AddPicture(SixLabors.ImageSharp.Image image, string imageName, SheetCellRangeInfo cellRangeDto, AnchorTypeDtoEnum anchorTypeDto, PictTypeDtoEnum pictTypeDto);

    public ISheetDto Group(int startRow, int endRow,bool isMergeGroup);
    public ISheetDto Group(SheetGroupInfo[] groupInfos);
    #endregion

    #region SparkLines

    public ISheetDto AddSparkLines(SheetCellRangeInfo pointRnageDto, SheetCellRangeInfo dataRangeDto, SparkLinesTypeDtoEnum sparkLinesTypeDto);

    #endregion

    public ISheetDto SetCellStyle(int rowIndex,int columnIndex, SheetCellStyle sheetCellStyle);

    public StyleModel ToStyleModel(int eRow, int eCol);

}
