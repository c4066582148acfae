/*
 * Checks RegHelp's registry settings, the data path that DataClass attaches and the Report icon
 * resource. SaveSetting is read back through Application.UserAppDataRegistry. The key GetSetting
 * reads is taken from a string inside GetSetting itself, so the test writes exactly where that
 * method reads.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ImportVendorDataUtility;
using Microsoft.Win32;
using WinForm.DataLayer;
using Xunit;

namespace WinForm.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void SaveSettingStoresUnderProgramKey()
        {
            RegHelp.SaveSetting("Tests", "Path", "/tmp/data.db");
            using (RegistryKey key = Application.UserAppDataRegistry.OpenSubKey("Tests"))
            {
                Assert.Equal("/tmp/data.db", key.GetValue("Path"));
            }
            Application.UserAppDataRegistry.DeleteSubKey("Tests");
        }

        // The desktop program's settings key, under which GetSetting reads, as its code names it.
        private static string SettingKey()
        {
            MethodInfo method = typeof(RegHelp).GetMethod("GetSetting");
            byte[] il = method.GetMethodBody().GetILAsByteArray();
            // Scans GetSetting's IL for the two bytes it matches, with a four-byte token between
            // them. Each token is resolved as a string literal with Module.ResolveString, and the
            // first that starts with HKEY_CURRENT_USER is returned, or null if none does.
            for (int i = 0; i + 4 < il.Length; i++)
            {
                if (il[i] == 0x72 && il[i + 4] == 0x70)
                {
                    string text = method.Module.ResolveString(BitConverter.ToInt32(il, i + 1));
                    if (text.StartsWith("HKEY_CURRENT_USER")) return text;
                }
            }
            return null;
        }

        [Fact]
        public void DataClassAttachesDataPathThatGetSettingReturns()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            // Values go under the key GetSetting reads, with Options appended, the section
            // DataClass asks for; the Guid keeps the file path unique.
            Registry.SetValue(SettingKey() + "Options", "DefaultDataPath", path);
            Registry.SetValue(SettingKey() + "Options", "OtherPath", "/tmp/other.db");
            try
            {
                Assert.Equal(path, RegHelp.GetSetting("Options", "DefaultDataPath", ""));
                // With the setting in place the constructor attaches that file and fills all three
                // tables, and the test expects the file to exist afterwards.
                Assert.Equal(3, new DataClass().Data.Tables.Count);
                Assert.True(File.Exists(path));
                // Other keys and sections are read, and a missing value or key gives the default.
                Assert.Equal("/tmp/other.db", RegHelp.GetSetting("Options", "OtherPath", ""));
                Assert.Equal("none", RegHelp.GetSetting("Options", "NoValue", "none"));
                Assert.Equal("none", RegHelp.GetSetting("NoSection", "DefaultDataPath", "none"));
            }
            finally
            {
                // Registry.CurrentUser opens paths relative to its hive, so the HKEY_CURRENT_USER\
                // prefix is cut off; only the two values are deleted and the key stays.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingKey().Substring("HKEY_CURRENT_USER\\".Length) + "Options", true))
                {
                    key.DeleteValue("DefaultDataPath");
                    key.DeleteValue("OtherPath");
                }
            }
        }

        [Fact]
        public void ReportResourceIsIcon()
        {
            Icon icon = ImportVendorDataUtility.Properties.Resources.Report;
            Assert.Equal(16, icon.Width);
        }
    }
}
