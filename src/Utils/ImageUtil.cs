/*
 * Converts between image files, byte arrays and System.Drawing Image objects, and scales images
 * proportionally. GetPictureData, ImageToBytes and BytesToImage return null instead of throwing
 * when opening, reading the format or decoding fails. CreateImageFromBytes decodes the bytes
 * through BytesToImage only to pick a file extension, then writes the bytes exactly as given.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;

namespace SolreTor.PublicCommons.Utils
{
    /// <summary>
    /// 图片工具类
    /// </summary>
    public static class ImageUtil
    {

        /// <summary>
        /// 获取图片字节数组
        /// </summary>
        /// <param name="imagePath">图片的路径位置</param>
        public static byte[] GetPictureData(string imagePath)
        {
            FileStream fs = null;
            try
            {
                // The file is opened for reading only. Any open failure, such as a missing file or a
                // lock, yields null instead of an exception.
                fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex) 
            { 
                return null; 
            }
            // The array is sized to the whole file, so the entire image is loaded into memory.
            byte[] picByte = new byte[fs.Length];
            fs.Read(picByte, 0, picByte.Length);
            fs.Close();
            return picByte;
        }

        /// <summary>
        /// 图片转换为字节数组
        /// </summary>
        /// <param name="image">图片对象</param>
        /// <returns></returns>
        public static byte[] ImageToBytes(this Image image)
        {
            ImageFormat format = null;
            try
            {
                // Only reading RawFormat is guarded; a failure there returns null.
                format = image.RawFormat;
            }
            catch (Exception ex) 
            { 
                return null; 
            }
            using (var ms = new MemoryStream())
            {
                // The image is re-encoded in its own raw format for these five formats only. For
                // any other format nothing is saved, and the array below has length zero.
                if (format.Equals(ImageFormat.Jpeg))
                {
                    image.Save(ms, ImageFormat.Jpeg);
                }
                else if (format.Equals(ImageFormat.Png))
                {
                    image.Save(ms, ImageFormat.Png);
                }
                else if (format.Equals(ImageFormat.Bmp))
                {
                    image.Save(ms, ImageFormat.Bmp);
                }
                else if (format.Equals(ImageFormat.Gif))
                {
                    image.Save(ms, ImageFormat.Gif);
                }
                else if (format.Equals(ImageFormat.Icon))
                {
                    image.Save(ms, ImageFormat.Icon);
                }
                // ms.Length is the number of bytes that Save wrote.
                byte[] buffer = new byte[ms.Length];
                //Image.Save()会改变MemoryStream的Position，需要重新Seek到Begin
                ms.Seek(0, SeekOrigin.Begin);
                ms.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        /// <summary>
        /// 还原图片
        /// </summary>
        public static Image BytesToImage(byte[] buffer)
        {
            // The stream is not disposed, because GDI+ needs the stream of an Image made by
            // FromStream to stay open while the image is in use.
            MemoryStream ms = new MemoryStream(buffer);
            Image image = null;
            try
            {
                // Data that is not an image makes FromStream throw, and that is caught and turned
                // into null.
                image = System.Drawing.Image.FromStream(ms);
            }
            catch (Exception ex) { return null; }
            return image;
        }

        /// <summary>
        /// 创建图像
        /// </summary>
        /// <param name="fileName">无后缀名的图像路径</param>
        public static string CreateImageFromBytes(string fileName,byte[] buffer)
        {
            // fileName comes without an extension. Example: "out/pic" with PNG bytes becomes
            // "out/pic.png". An unrecognized format adds no extension.
            string file = fileName;
            using Image image = BytesToImage(buffer);
            // The decoded image is used only for its format and is disposed by the using
            // declaration when the method ends.
            ImageFormat format = image.RawFormat;
            if (format.Equals(ImageFormat.Jpeg))
            {
                file += ".jpeg";
            }
            else if (format.Equals(ImageFormat.Png))
            {
                file += ".png";
            }
            else if (format.Equals(ImageFormat.Bmp))
            {
                file += ".bmp";
            }
            else if (format.Equals(ImageFormat.Gif))
            {
                file += ".gif";
            }
            else if (format.Equals(ImageFormat.Icon))
            {
                file += ".ico";
            }

            // FileInfo is used only to find the parent folder, so that the whole folder chain
            // exists before writing.
            FileInfo fi = new FileInfo(file);
            //获取文件上层目录并创建该目录
            Directory.CreateDirectory(fi.Directory.FullName);
            // The original buffer is written unchanged, not re-encoded, and any existing file is
            // overwritten.
            File.WriteAllBytes(file, buffer);
            return file;
        }

        // 按比例将图片缩放到指定尺寸范围内
        public static Image ResizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            // The smaller of the two axis ratios is used, so both sides fit inside size while the
            // aspect ratio is kept. Example: 800x600 into 400x400 gives 0.5 and 0.667, chooses
            // 0.5, and yields 400x300.
            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            // The cast truncates toward zero, so the result can be up to one pixel smaller than
            // the exact scaled size.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);
            // The caller owns the returned Bitmap and must dispose it. Only the Graphics object is
            // disposed here.
            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            return b;
        }
    }
}
