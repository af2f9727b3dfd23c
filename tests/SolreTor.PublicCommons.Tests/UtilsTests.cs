/*
 * Checks the Utils helpers against the real operating system: command runners, color and text
 * conversions, folder copying and clearing, image bytes and files, bash and service checks, and
 * text appending. Several expectations are Linux ones: echo output ends in a newline, sleep is a
 * command, and LinuxUtil calls bash and service.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using SolreTor.PublicCommons.Utils;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class UtilsTests
{
    [Fact]
    public void CmdRunner_RunsThroughCmdExe_AndRejectsAnEmptyCommand()
    {
        Assert.Equal("hi\n", new CmdRunner().Execute("echo hi"));
        // Assert.Throws needs the exact type, so an empty command must raise a plain Exception.
        Assert.Throws<Exception>(() => new CmdRunner().Execute(""));
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // With a 300 ms limit the call returns long before the 5-second sleep would end.
        new CmdRunner().Execute("sleep 5", 300);
        Assert.True(watch.ElapsedMilliseconds < 3000);
    }

    [Fact]
    public void Colors_ConvertBetweenTextPensAndBrushes()
    {
        Assert.Equal(Color.FromArgb(255, 0, 128), ColorUtil.Convert2Color("#FF0080"));
        // A comma-separated triple is read as red, green and blue.
        Assert.Equal(Color.FromArgb(192, 10, 20).ToArgb(), ColorUtil.Convert2Color("192,10,20").ToArgb());
        Assert.Equal(Color.Red.ToArgb(), ColorUtil.Convert2Color("Red").ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), ColorUtil.Convert2Color(" ", "#0000FF").ToArgb());
        // Blank text or an unknown name falls back to the second argument.
        Assert.Equal(Color.Blue.ToArgb(), ColorUtil.Convert2Color("Bleu", "#0000FF").ToArgb());
        // Alpha is dropped, so only the RGB part is written.
        Assert.Equal("#FF0000", Color.FromArgb(128, 255, 0, 0).Convert2ColorStr());
        Assert.Equal("#123456", ColorUtil.Convet2PenStr(ColorUtil.Convert2Pen("#123456", 3)));
        // The pen keeps the width it is given.
        Assert.Equal(3, ColorUtil.Convert2Pen("#00FF00", 3).Width);
        Assert.Equal("#123456", ColorUtil.Convert2BrushStr(ColorUtil.Convert2Brush(Color.FromArgb(0x12, 0x34, 0x56))));
        Assert.Equal(Color.FromArgb(1, 2, 3), ColorUtil.FromRGB(1, 2, 3));
        Assert.Equal(Color.Black, ColorUtil.Convert2Pen(Color.Black).Color);
    }

    [Fact]
    public void Folders_ListCopyDeleteAndClear()
    {
        var root = TestFiles.NewDir();
        // CreateDirectory returns the sub folder, so Parent gives the src folder.
        var source = Directory.CreateDirectory(Path.Combine(root, "src", "sub")).Parent.FullName;
        File.WriteAllText(Path.Combine(source, "a.txt"), "a");
        File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");

        Assert.Equal(new[] { "a.txt" }, FileFolderUtil.GetAllFileInfo(source, false).Select(f => f.Name));
        // The recursive flag also counts the file in sub.
        Assert.Equal(2, FileFolderUtil.GetAllFileInfo(source, true).Length);
        Assert.Equal(new[] { "sub" }, FileFolderUtil.GetAllFolderInfo(source, true).Select(d => d.Name));
        // A folder that does not exist gives null rather than an empty array.
        Assert.Null(FileFolderUtil.GetAllFolderInfo(Path.Combine(root, "none"), false));

        // The file is copied into a target folder that does not exist yet.
        FileFolderUtil.CopyToFile(Path.Combine(source, "a.txt"), Path.Combine(root, "one"));
        Assert.True(File.Exists(Path.Combine(root, "one", "a.txt")));
        // CopyDirectory puts the source folder itself inside the target, so the path gains src.
        FileFolderUtil.CopyDirectory(source, Path.Combine(root, "tree"));
        Assert.Equal("b", File.ReadAllText(Path.Combine(root, "tree", "src", "sub", "b.txt")));
        // CopySubInfoToDirectory copies only the contents, keeping their layout under the target.
        FileFolderUtil.CopySubInfoToDirectory(source, Path.Combine(root, "flat"));
        Assert.True(File.Exists(Path.Combine(root, "flat", "a.txt")));
        Assert.True(File.Exists(Path.Combine(root, "flat", "sub", "b.txt")));

        // The folder stays but is left empty, while DeleteFileByDirectory below removes the folder
        // itself.
        FileFolderUtil.ClearDirectory(new DirectoryInfo(Path.Combine(root, "flat")));
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(root, "flat")));
        FileFolderUtil.DeleteFileByDirectory(new DirectoryInfo(Path.Combine(root, "tree")));
        Assert.False(Directory.Exists(Path.Combine(root, "tree")));
    }

    [Fact]
    public void Images_ToBytesFilesAndSmallerSizes()
    {
        var dir = TestFiles.NewDir();
        byte[] png;
        // Builds a small PNG in memory to use as test input.
        using (var bitmap = new Bitmap(40, 20))
        using (var stream = new MemoryStream())
        {
            bitmap.Save(stream, ImageFormat.Png);
            png = stream.ToArray();
        }

        var image = ImageUtil.BytesToImage(png);
        Assert.Equal(new Size(40, 20), image.Size);
        // Only the leading eight bytes, the PNG file signature, are compared, which shows the
        // bytes are written as PNG.
        Assert.Equal(png.Take(8), image.ImageToBytes().Take(8));
        // Bytes that are not an image give null instead of an exception.
        Assert.Null(ImageUtil.BytesToImage(new byte[] { 1, 2, 3 }));

        var file = ImageUtil.CreateImageFromBytes(Path.Combine(dir, "pic"), png);
        // The .png extension is added to the given path.
        Assert.Equal(Path.Combine(dir, "pic.png"), file);
        Assert.Equal(png, ImageUtil.GetPictureData(file));
        Assert.Null(ImageUtil.GetPictureData(Path.Combine(dir, "missing.png")));
        // 正在运行的程序文件只能读, 不能写
        var running = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        // The whole file is read even though the running process has it open.
        Assert.Equal(File.ReadAllBytes(running).Length, ImageUtil.GetPictureData(running).Length);

        // The aspect ratio is kept: 40×20 fitted into 10×10 gives 10×5.
        Assert.Equal(new Size(10, 5), ImageUtil.ResizeImage(image, new Size(10, 10)).Size);
    }

    [Fact]
    public void Linux_RunsBashAndChecksServices()
    {
        Assert.Equal("hi\n", LinuxUtil.RunBash("echo hi"));
        // About 200 000 bytes go to stderr before the echo; running on a task with a 20-second
        // wait turns a hang into a failed assertion.
        var noisy = System.Threading.Tasks.Task.Run(() => LinuxUtil.RunBash("head -c 200000 /dev/zero | tr '\\0' x >&2; echo done"));
        Assert.True(noisy.Wait(20000));
        Assert.Equal("done\n", noisy.Result);
        // An unknown service is reported as not active, with the status text "inactive".
        Assert.Equal((false, "inactive"), LinuxUtil.CheckLinuxServiceIsActive("no-such-service"));
        // 2>&1 sends the service error text to stdout so RunBash returns it.
        Assert.Contains("unrecognized service", LinuxUtil.RunBash("service no-such-service start 2>&1"));
    }

    [Fact]
    public void TextFiles_AppendLinesAndText()
    {
        var file = Path.Combine(TestFiles.NewDir(), "notes.txt");

        TxtFileUtil.WriteAppendByNewLine(file, "one");
        TxtFileUtil.WriteAppendByNewLine(file, new[] { "two", "three" });
        TxtFileUtil.WriteAppend(file, new[] { "a", "b" });
        TxtFileUtil.WriteAppend(file, "c");

        // The line-based calls leave each write on its own line, while WriteAppend adds no
        // separators, so a, b and c run together on the last line.
        Assert.Equal(string.Join(Environment.NewLine, "one", "two", "three", "abc"), File.ReadAllText(file));
    }
}
