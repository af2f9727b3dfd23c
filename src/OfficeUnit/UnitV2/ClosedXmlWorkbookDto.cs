/*
 * Wraps a ClosedXML XLWorkbook, either empty from the constructor or loaded from a file, while the
 * base class keeps the sheet cache and these overrides do the library work. Loading fills that
 * cache with one sheet wrapper per worksheet, in workbook order.
 */
using ClosedXML.Excel;

using System;
using System.Linq;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2
{
    public class ClosedXmlWorkbookDto : BaseWorkbookDto
    {
        private XLWorkbook _workbook = null;
        #region 初始化
        public ClosedXmlWorkbookDto() { 
            // Init resets the cache and creates an empty workbook, so a new instance can take
            // sheets without loading a file.
            Init();
        }
        #endregion

        /// <summary>
        /// 创建一个空的工作簿实例
        /// </summary>
        /// <returns></returns>
        protected override IWorkbookDto CreateTWorkbook()
        {
            _workbook = new XLWorkbook();
            return this;
        }

        /// <summary>
        /// 创建一个具体的表单实例
        /// </summary>
        /// <returns></returns>
        protected override ISheetDto CreateTSheet()
        {
            return new ClosedXmlSheetDto(this);
        }

        /// <summary>
        /// 从文件指定的目录中加载
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected override IWorkbookDto CreateTWorkbook(string path)
        {
            _workbook = new XLWorkbook(path);
            foreach (var item in _workbook.Worksheets)
            {
                // The position is the cache count before adding, so worksheets get 0, 1, 2 in
                // order.
                _cahce.Add(item.Name, new ClosedXmlSheetDto(this, item, _cahce.Count));
            }
            return this;
        }
        /// <summary>
        /// 保存到path路径下
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected override IWorkbookDto SaveTWorkbook(string path)
        {
            _workbook.SaveAs(path);
            return this;
        }

        /// <summary>
        /// 删除指定 Sheet 表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        protected override bool RemoveTWorkbook(string sheetName)
        {
            // Reports success after Delete, so the base class then drops the cache entry.
            _workbook.Worksheets.Delete(sheetName);
            return true;
        }
        /// <summary>
        /// Exposes the XLWorkbook in place of the base property, which throws.
        /// </summary>
        public override object InnerWorkbook => _workbook;
    }
}
