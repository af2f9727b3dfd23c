using System;
using System.IO;

namespace SolreTor.PublicCommons.Tests;

internal static class TestFiles
{
    /// <summary>
    /// A new empty folder under the system's temporary folder.
    /// </summary>
    public static string NewDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), "SolreTor.Tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// The text of a file that other tests may be appending to at the same time.
    /// </summary>
    public static string ReadShared(string path)
    {
        using (var reader = new StreamReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            return reader.ReadToEnd();
    }
}
