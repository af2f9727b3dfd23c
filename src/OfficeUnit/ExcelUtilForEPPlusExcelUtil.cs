/*
 * Writes DataTables or a DataSet straight to an Excel file. Each overload makes a workbook with
 * ExcelUtil.Init, adds sheets through ExportByTable named after each table's TableName, and
 * returns the result of ExcelUtil.Save. A blank TableName makes ExportByTable choose a SheetN
 * name.
 */
using System.Collections.Generic;
using System.Data;
using Color = System.Drawing.Color;

namespace SolreTor.PublicCommons.OfficeUnit
{

    public static class ExcelUtilForEPPlusExcelUtil
    {
        /// <summary>
        /// maxColumnWidth is not passed on: MaxColumnWidth is always sent as -1. The return is the
        /// Save extension's result, which logs a failure and gives false.
        /// </summary>
        public static bool write2File(string filePath, DataTable sourceTable, bool isFreezeFirstRow=false,bool isFilterFirstRow=false,double maxColumnWidth=-1,SheetRowStyle[] rowStyles=null)
        {

            var workbook = ExcelUtil.Init();
            workbook.ExportByTable(sourceTable.TableName,sourceTable,new ExportByTableConfig{
                IsFilterFirstRow=isFilterFirstRow,
            IsFreezeFirstRow =isFreezeFirstRow,
            MaxColumnWidth  =-1,
            RowStyles =rowStyles,
            SrcColumnInfos =null
            },"",false);
            return ExcelUtil.Save(workbook, filePath);
        }

        /// <summary>
        /// A null config makes ExportByTable use its own fallbacks: a caption row, no freeze and no
        /// filter.
        /// </summary>
        public static bool write2File(string filePath,DataTable sourceTable, ExportByTableConfig config)
        {
            var workbook = ExcelUtil.Init();
            workbook.ExportByTable(sourceTable.TableName,sourceTable,config,"",false);
            return ExcelUtil.Save(workbook, filePath);
        }
        /// <summary>
        /// Each table becomes one sheet, in DataSet order. A table whose name is a key in
        /// customConfig uses that config, and all other tables share the one config built from the
        /// flags. A null or empty DataSet still saves a workbook with no sheets added by this
        /// method.
        /// </summary>
        public static bool write2File(string filePath, DataSet dataSet, bool isFreezeFirstRow=false, bool isFilterFirstRow=false, double maxColumnWidth=-1,bool isEmptyCaption=false,Dictionary<string,ExportByTableConfig> customConfig=null)
        {
            var workbook=ExcelUtil.Init();
            var config =new ExportByTableConfig(){
                IsFilterFirstRow=isFilterFirstRow,
                IsFreezeFirstRow =isFreezeFirstRow,
                MaxColumnWidth =-1
            } ;
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                foreach (DataTable tbl in dataSet.Tables)
                {
                    if (customConfig != null && customConfig.ContainsKey(tbl.TableName))
                    {
                        workbook.ExportByTable(tbl.TableName, tbl, customConfig[tbl.TableName],"",isEmptyCaption);
                    }
                    else
                    {
                        workbook.ExportByTable(tbl.TableName, tbl, config,"",isEmptyCaption);
                    }
                }
            }
            return ExcelUtil.Save(workbook, filePath);
        }
    }
}
