using SolreTor.PublicCommons.Extensions;
using Org.BouncyCastle.Security;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SolreTor.PublicCommons.OfficeUnit.UnitV2
{
    /// <summary>
    /// Keeps a name-keyed cache of sheets in step with the concrete workbook that subclasses
    /// supply.
    /// </summary>
    public abstract class BaseWorkbookDto : IWorkbookDto
    {
        private string[] _sheetNames;

        protected Dictionary<string, ISheetDto> _cahce = new Dictionary<string, ISheetDto>();

        /// <summary>
        /// 创建一个空的工作簿实例
        /// </summary>
        /// <returns></returns>
        protected abstract IWorkbookDto CreateTWorkbook();

        /// <summary>
        /// 创建一个具体的表单实例
        /// </summary>
        /// <returns></returns>
        protected abstract ISheetDto CreateTSheet();

        /// <summary>
        /// 从文件指定的目录中加载
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected abstract IWorkbookDto CreateTWorkbook(string path);

        /// <summary>
        /// 保存文件到指定目录path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected abstract IWorkbookDto SaveTWorkbook(string path);

        /// <summary>
        /// 删除指定 Sheet 表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        protected abstract bool RemoveTWorkbook(string sheetName);


        public IWorkbookDto Init()
        {
            // A fresh cache keeps sheets from any earlier workbook out of the new one.
            _cahce = new Dictionary<string, ISheetDto>();
            return CreateTWorkbook();
        }

        /// <summary>
        /// 加载工作簿
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="IOException"></exception>
        public IWorkbookDto CreateFrom(string path)
        {
            if (!File.Exists(path))
            {
                throw new IOException($"{path}路径不存在");
            }
            // The cache is only reset after the file check passes, so a bad path leaves the
            // current sheets in place.
            _cahce = new Dictionary<string, ISheetDto>();
            return CreateTWorkbook(path);
        }

        /// <summary>
        /// 添加一个新的 Sheet 表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public ISheetDto AddSheet(string sheetName)
        {
            if(sheetName.IsNullOrEmpty()) throw new InvalidKeyException($"sheetName 不能为空或者空串");
            if (_cahce.ContainsKey(sheetName)) throw new InvalidKeyException($"`{sheetName}`已经出现同名 sheet 表，请修改名称");
            var ret = CreateTSheet();
            // Count before the add becomes the new sheet's position, so with three sheets cached
            // the new one gets 3.
            ret.Init(sheetName, _cahce.Count);
            _cahce.Add(sheetName, ret);
            return ret;
        }

        /// <summary>
        /// 索引指定的 Sheet 
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        /// <exception cref="KeyNotFoundException"></exception>
        public ISheetDto IndexSheet(string sheetName)
        {
            return _cahce[sheetName];
        }

        /// <summary>
        /// 索引指定的 Sheet 
        /// </summary>
        /// <param name="sheetIndex"></param>
        /// <returns></returns>
        public ISheetDto IndexSheet(int sheetIndex)
        {
            // Position follows the key order of the cache, which follows the workbook's sheet order;
            // an index outside 0..Count-1 throws IndexOutOfRangeException from the array.
            return _cahce[_cahce.Keys.ToArray()[sheetIndex]];
        }

        /// <summary>
        /// 删除指定的 Sheet 表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <exception cref="KeyNotFoundException"></exception>
        public bool RemoveSheet(string sheetName)
        {
            if (!_cahce.ContainsKey(sheetName)) throw new KeyNotFoundException($"{sheetName} 不存在");
            // The cache entry is dropped only after the backing workbook deleted the sheet, and the
            // cache is rebuilt so that its key order keeps following the workbook's sheet order.
            if (!RemoveTWorkbook(sheetName)) return false;
            _cahce = _cahce.Where(t => t.Key != sheetName).ToDictionary(t => t.Key, t => t.Value);
            return true;
        }

        /// <summary>
        /// 指定索引删除对应的 Sheet 表
        /// </summary>
        /// <param name="sheetIndex"></param>
        /// <returns></returns>
        public bool RemoveSheet(int sheetIndex)
        {
            /* 先通过 索引 获取 key */
            var key = _cahce.Keys.ToArray()[sheetIndex];
            // The key was just read from the cache, so this check only fails if the key is removed
            // in between.
            if (!_cahce.ContainsKey(key)) return false;
            return RemoveSheet(key);
        }

        /// <summary>
        /// 重命名 Sheet 表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="newSheetName"></param>
        /// <exception cref="KeyNotFoundException"></exception>
        /// <exception cref="InvalidKeyException"></exception>
        public void RenameSheet(string sheetName, string newSheetName)
        {
            if (!_cahce.ContainsKey(sheetName)) throw new KeyNotFoundException($"未找到{sheetName}名称对应的 Sheet 表");
            if (newSheetName.IsNullOrEmpty()) throw new InvalidKeyException($"sheetName 不能为空或者空串");
            if (_cahce.ContainsKey(newSheetName)) throw new InvalidKeyException($"`{newSheetName}`已经出现同名 sheet 表，请修改名称");
            var ret = _cahce[sheetName];
            ret.SetSheetName(newSheetName);
            // Confirms that the concrete sheet really applied the name; if it did not, the old
            // entry stays in the cache.
            if (ret.SheetName !=  newSheetName)
            {
                throw new Exception($"从{sheetName}变更为{newSheetName}失败！表格当前名称{ret.SheetName}");
            }
            // The freed slot is taken again by the new key, so the sheet keeps its position.
            _cahce.Remove(sheetName);
            _cahce.Add(ret.SheetName, ret);
        }

        /// <summary>
        /// 保存工作簿到指定目录
        /// </summary>
        /// <param name="path">保存路径</param>
        /// <returns></returns>
        public bool Save(string path)
        {
            // Compared case-sensitively, so "book.XLSX" is rejected.
            if (Path.GetExtension(path) != ".xlsx")
            {
                throw new ArgumentException("仅支持 .xlsx 类型的文件导出");
            }
            // The folder of the full path, so a bare file name such as "a.xlsx" checks the current folder.
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(directory))
            {
                throw new IOException($"【{directory}】路径不存在");
            }
            SaveTWorkbook(path);
            return true;
        }

        /// <summary>
        /// A new array on every read; its order matches the positions used by the integer
        /// overloads.
        /// </summary>
        public string[] SheetNames => _cahce.Keys.ToArray();

        public virtual object InnerWorkbook => throw new NotImplementedException("请重载Workbook");
    }
}
