using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace CEDXM.Tests
{
    /// <summary>The hand-made CEDXM file, and the material database put where the import reads it.</summary>
    internal static class TestFiles
    {
        public static string DataDir([CallerFilePath] string source = "") => Path.Combine(Path.GetDirectoryName(source), "Data");

        public static string SmallPath => Path.Combine(DataDir(), "small.cedxm");

        public static XDocument Small() => XDocument.Load(SmallPath);

        /// <summary>Where Domain.EELMaterialList reads the database (%APPDATA%\Grasshopper\Libraries\EEL\CEDXM).</summary>
        public static string DatabasePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Grasshopper", "Libraries", "EEL", "CEDXM", "材料データベース.csv");

        /// <summary>Copies the database shipped with 002 to its place, as the installer does.</summary>
        public static void InstallDatabase([CallerFilePath] string source = "")
        {
            var shipped = Path.Combine(Path.GetDirectoryName(source), "..", "..", "002_CEDXMtoGHRH7", "材料データベース.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            File.Copy(shipped, DatabasePath, true);
        }
    }
}
