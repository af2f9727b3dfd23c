/*
 * Appends UTF-8 text to a file, creating the file if it does not exist. Each single-string
 * overload wraps its text in an array and delegates to the array version. The two array versions
 * differ only in whether a line break follows each item.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SolreTor.PublicCommons.Utils
{
    /// <summary>
    /// 关于操作文件的帮助函数
    /// </summary>
    public static class TxtFileUtil
    {
        /// <summary>
        /// 写入字符换以换行的形式写入到对应地址文件中
        /// </summary>
        /// <param name="filePath">文件地址</param>
        /// <param name="content">写入内容</param>
        public static void WriteAppendByNewLine(string filePath, string content)
        {
            WriteAppendByNewLine(filePath, new string[] { content });
        }

        /// <summary>
        /// 以换行的形式写入多项字符串
        /// </summary>
        /// <param name="filePath">文件地址</param>
        /// <param name="contents">写入内容</param>
        public static void WriteAppendByNewLine(string filePath, string[] contents)
        {
            // OpenOrCreate creates a missing file, and FileShare.ReadWrite lets other handles read
            // and write the file while it is open.
            using (FileStream fsWrite = new FileStream(filePath,
            FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
            {
                // A new stream starts at position 0, so seeking Length from Current lands at the
                // end of the file and the text is appended instead of overwriting.
                fsWrite.Seek(fsWrite.Length, SeekOrigin.Current);
                // Every item, the last one included, ends with a line break. Example: ["a","b"]
                // becomes "a", newline, "b", newline.
                var txt = string.Join(Environment.NewLine, contents) + Environment.NewLine;
                // GetBytes writes no byte order mark, so an appended chunk never inserts one into
                // the middle of the file.
                byte[] bs = Encoding.UTF8.GetBytes(txt);
                fsWrite.Write(bs, 0, bs.Length);
                fsWrite.Close();
            }
        }

        /// <summary>
        /// 一次性写入字符串
        /// </summary>
        /// <param name="filePath">文件地址</param>
        /// <param name="content">写入内容</param>
        public static void WriteAppend(string filePath, string content)
        {
            WriteAppend(filePath, new string[] { content });
        }

        /// <summary>
        /// 一次性添加数据
        /// </summary>
        /// <param name="filePath">文件地址</param>
        /// <param name="contents">写入内容</param>
        public static void WriteAppend(string filePath, string[] contents)
        {
            using (FileStream fsWrite = new FileStream(filePath,
            FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
            {
                fsWrite.Seek(fsWrite.Length, SeekOrigin.Current);
                // Items are joined with no separator. Example: ["a","b"] is written as "ab".
                var txt = string.Join("", contents);
                byte[] bs = Encoding.UTF8.GetBytes(txt);
                fsWrite.Write(bs, 0, bs.Length);
                fsWrite.Close();
            }
        }
    }
}
