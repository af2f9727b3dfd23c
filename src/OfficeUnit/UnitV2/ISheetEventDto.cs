/*
 * Signature of FormatCell handlers, which receive the raising sheet and the event arguments.
 */
namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

public delegate void FormatCellEventHandler(ISheetDto sender, FormatCellEventArgs args);
