using System;
using System.IO;

namespace Mgt.Tests
{
    /// <summary>
    /// Test input: the example's frame.mgt copied into a fresh folder, or a small text written there.
    /// </summary>
    internal static class MgtFiles
    {
        public static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "mgt-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Frame()
        {
            var source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "example", "mgt", "frame.mgt");
            var path = Path.Combine(NewFolder(), "frame.mgt");
            File.Copy(source, path);
            return path;
        }

        public static string Write(string text)
        {
            var path = Path.Combine(NewFolder(), "model.mgt");
            File.WriteAllText(path, text);
            return path;
        }
    }
}
