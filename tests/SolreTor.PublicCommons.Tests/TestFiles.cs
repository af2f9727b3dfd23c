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
}
