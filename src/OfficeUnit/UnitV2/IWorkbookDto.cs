/*
 * Workbook contract: Init or CreateFrom builds it, AddSheet and IndexSheet (by name or position)
 * return chainable ISheetDto objects, and Save reports success as a bool.
 */
namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

public interface IWorkbookDto
{
    public IWorkbookDto Init();
    public IWorkbookDto CreateFrom(string path);

    #region Core
    public ISheetDto AddSheet(string sheetName);

    public ISheetDto IndexSheet(string sheetName);
    public ISheetDto IndexSheet(int sheetIndex);
    public bool RemoveSheet(string sheetName);
    public void RenameSheet(string sheetName, string newSheetName);
    public bool Save(string path);

    public string[] SheetNames { get; }
    public object InnerWorkbook { get; }
    #endregion
}
