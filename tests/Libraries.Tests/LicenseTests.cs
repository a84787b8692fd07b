/*
 * Checks how LicenseManager reports activation for each state of its licence folder: absent,
 * empty, one file, three files, and date-only activation. Each test instance points
 * XDG_CONFIG_HOME at its own temp path before the test body runs. LicenseFolder creates the folder
 * only when a test needs it, and Dispose restores the variable and deletes the temp tree.
 */
using System;
using System.IO;
using EELLicense;
using Xunit;

namespace Libraries.Tests
{
    // Activate reads %APPDATA%\EEL\License (~/.config under Mono), so these tests point
    // XDG_CONFIG_HOME at a temp folder; the collection runs alone so no other test sees it.
    [CollectionDefinition("AppData", DisableParallelization = true)]
    public class AppDataCollection { }

    [Collection("AppData")]
    public class LicenseTests : IDisposable
    {
        /// <summary>
        /// Keeps the prior value, null if unset, so Dispose can restore it; setting null removes
        /// the variable.
        /// </summary>
        private readonly string _saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// The Guid suffix gives each test instance its own folder, so files written by one test
        /// never reach another.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "eel-lic-" + Guid.NewGuid().ToString("N"));

        public LicenseTests() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _root);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _saved);
            if (Directory.Exists(_root)) Directory.Delete(_root, true);
        }

        /// <summary>
        /// Called after the constructor's redirect, so the folder lands inside _root;
        /// CreateDirectory does nothing if it already exists.
        /// </summary>
        private string LicenseFolder()
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EEL", "License");
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ActivateOnlyWithDate_IsRefusedAsExpired()
        {
            var manager = new LicenseManager();
            // The refusal comes as a plain Exception, yet ResultStatus still reads Free
            // afterwards.
            var error = Assert.Throws<Exception>(() => manager.ActivateOnlyWithDate());
            Assert.Equal("有効期限が切れています。有効期限は2024年12月31日です。", error.Message);
            Assert.Equal(ActivationResult.Free, manager.ResultStatus);
        }

        [Fact]
        public void Activate_WithOneLicenceFile_IsRefusedAndRunsFree()
        {
            // The file's content is not a usable licence, so activation ends in Fail, not an
            // exception.
            File.WriteAllText(Path.Combine(LicenseFolder(), "license.eelic"), "x");
            var manager = new LicenseManager();
            manager.Activate();
            Assert.Equal(ActivationResult.Fail, manager.ResultStatus);
            Assert.Equal("認証に失敗しました。MACアドレスが一致しません。FREE版で動作します。", manager.Message);
        }

        [Fact]
        public void Activate_WithoutLicenceFiles_IsFree()
        {
            // An empty folder yields Free, while a missing folder throws
            // DirectoryNotFoundException.
            LicenseFolder();
            var manager = new LicenseManager();
            manager.Activate();
            Assert.Equal(ActivationResult.Free, manager.ResultStatus);
            Assert.Equal("ライセンスファイルが存在しません。", manager.Message);
        }

        [Fact]
        public void Activate_WithoutLicenceFolder_Throws()
        {
            Assert.Throws<DirectoryNotFoundException>(() => new LicenseManager().Activate());
        }

        [Fact]
        public void Activate_WithThreeLicenceFiles_Throws()
        {
            var dir = LicenseFolder();
            foreach (var name in new[] { "a", "b", "c" }) File.WriteAllText(Path.Combine(dir, name + ".eelic"), "x");
            var error = Assert.Throws<Exception>(() => new LicenseManager().Activate());
            // StartsWith is used because the message text continues past this prefix.
            Assert.StartsWith("ライセンスファイルが3つ以上存在します。", error.Message);
        }
    }
}
