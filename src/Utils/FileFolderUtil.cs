/*
 * Static helpers that list, copy and delete files and folders with System.IO. The two Get methods
 * return null when the root directory is missing and an array otherwise. CopySubInfoToDirectory
 * uses them to copy top-level files through CopyToFile and top-level folders through the recursive
 * CopyDirectory. DeleteFileByDirectory removes a folder tree depth first. ClearDirectory reuses it
 * to empty a folder but keeps the folder itself.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SolreTor.PublicCommons.Utils
{
    /// <summary>
    /// 文件路径操作
    /// </summary>
    public class FileFolderUtil
    {
        /// <summary>
        /// 获取目录下的文件夹信息
        /// </summary>
        /// <param name="rootPath">指定目录</param>
        /// <param name="searchALL">是否扫描后代</param>
        /// <returns>所有文件夹数组</returns>
        public static DirectoryInfo[] GetAllFolderInfo(string rootPath,bool searchALL)
        {
            // A missing directory gives null, while an existing empty one gives an empty array, so
            // callers must check both cases.
            if (!Directory.Exists(rootPath))
            {
                return null;
            }
            else
            {
                DirectoryInfo dirInfo = new DirectoryInfo(rootPath);
                //取得所有文件夹
                DirectoryInfo[] dirArray = dirInfo.GetDirectories("*",searchALL?SearchOption.AllDirectories: SearchOption.TopDirectoryOnly);
                if (dirArray == null || dirArray.Length <= 0)
                {
                    return Array.Empty<DirectoryInfo>();
                }
                return dirArray;
            }
        }

        /// <summary>
        /// 获取目录下的文件信息
        /// </summary>
        /// <param name="rootPath">指定目录</param>
        /// <param name="searchALL">是否扫描后代</param>
        /// <returns>所有文件数组</returns>
        public static FileInfo[] GetAllFileInfo(string rootPath,bool searchALL)
        {
            if (!Directory.Exists(rootPath))
            {
                return null;
            }
            else
            {
                DirectoryInfo dirInfo = new DirectoryInfo(rootPath);
                //取得所有文件
                FileInfo[] fileArray = dirInfo.GetFiles("*",searchALL? SearchOption.AllDirectories: SearchOption.TopDirectoryOnly);
                if (fileArray == null || fileArray.Length <= 0)
                {
                    return Array.Empty<FileInfo>();
                }
                return fileArray;
            }
        }

        /// <summary>
        /// 将文件拷贝到文件夹下
        /// </summary>
        /// <param name="sourceName">文件原始地址</param> 
        /// <param name="folderPath">文件夹目录</param>  
        public static void CopyToFile(string sourceName, string folderPath)
        {
            #region 校验路径存在或创建，将文件复制到文件夹目录下
            if (!Directory.Exists(folderPath))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(folderPath);
            }

            // The copy keeps the source file name. Example: "/a/x.txt" with folderPath "/out"
            // becomes "/out/x.txt".
            string name = Path.GetFileName(sourceName);
            string destPath = Path.Combine(folderPath,name);
            FileInfo file = new FileInfo(sourceName);
            // A missing source file is skipped without error, and overwrite is true, so an
            // existing target is replaced.
            if (file.Exists)
            {
                file.CopyTo(destPath, true);
            }
            #endregion

        }

        /// <summary>
        /// 将来源目录复制到指定目录
        /// </summary>
        /// <param name="sourcePath">来源目录</param>
        /// <param name="destPath">目标目录</param>
        public static void CopyDirectory(string sourcePath, string destPath)
        {
            string name = Path.GetFileName(sourcePath);
            // CreateDirectory does nothing if the folder already exists, so repeated copies merge
            // into it. Example: source "/src/data" with destPath "/dst" is copied to "/dst/data".
            DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(destPath,name));
            // Entries hold both files and folders, and Directory.Exists below tells them apart.
            string[] files = Directory.GetFileSystemEntries(sourcePath);
            foreach (string file in files)
            {
                if (Directory.Exists(file))
                {
                    // The newly created folder becomes the parent for the recursion, so the nested
                    // layout is kept.
                    CopyDirectory(file, dir.FullName);
                }
                else
                {
                    File.Copy(file, Path.Combine(dir.FullName, Path.GetFileName(file)), true);
                }
            }
        }

        /// <summary>
        /// 将来源文件夹下的所有 子级目录 和 文件 复制到指定目录
        /// </summary>
        /// <param name="sourcePath">来源目录</param>
        /// <param name="destPath">目标目录</param>
        public static void CopySubInfoToDirectory(string sourcePath, string destPath)
        {
            //获取所有文件信息
            FileInfo[] fileArray = GetAllFileInfo(sourcePath, false);

            // A missing source gives null here, so nothing is copied. Files are copied before
            // folders.
            if (fileArray != null && fileArray.Length > 0)
            {
                foreach (FileInfo fileInfo in fileArray)
                {
                    CopyToFile(fileInfo.FullName, destPath);
                }
            }

            //获取所有文件夹信息
            DirectoryInfo[] dirArray = GetAllFolderInfo(sourcePath,false);

            if (dirArray != null && dirArray.Length > 0)
            {
                foreach (DirectoryInfo dirInfo2 in dirArray)
                {
                    // Each subfolder is recreated under destPath with its own name, so the
                    // contents of sourcePath land directly in destPath and no sourcePath folder is
                    // added.
                    CopyDirectory(dirInfo2.FullName, destPath);
                }
            }
        }

        /// <summary>
        /// 通过目录文件删除指定文件 (包含目录对象)
        /// </summary>
        /// <param name="info">目录文件对象</param>
        public static void DeleteFileByDirectory(DirectoryInfo info)
        {
            // Children are deleted first, because the parameterless DirectoryInfo.Delete used
            // below only removes an empty directory.
            foreach (DirectoryInfo dirInfo in info.GetDirectories())
            {
                //递归调用，完善删除代码
                DeleteFileByDirectory(dirInfo);
            }

            foreach (FileInfo fileInfo in info.GetFiles())
            {
                // Removing ReadOnly stops Delete from failing on read-only files. Hidden and
                // Archive are cleared as well.
                fileInfo.Attributes = fileInfo.Attributes & ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Archive);
                fileInfo.Delete();
            }
            // By this point the folder is empty, so its own attributes are cleared and it can be
            // deleted.
            info.Attributes = info.Attributes & ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Archive);
            info.Delete();
        }

        /// <summary>
        /// 通过目录文件清空目录文件对象但保留目录对象
        /// </summary>
        /// <param name="info">目录文件对象</param>
        public static void ClearDirectory(DirectoryInfo info)
        {
            // Each subfolder is removed entirely, but info itself is never deleted, so it stays as
            // an empty directory.
            foreach (DirectoryInfo dirInfo in info.GetDirectories())
            {
                //递归调用，完善删除代码
                DeleteFileByDirectory(dirInfo);
            }

            foreach (FileInfo fileInfo in info.GetFiles())
            {
                fileInfo.Attributes = fileInfo.Attributes & ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Archive);
                fileInfo.Delete();
            }
        }
    }
}
