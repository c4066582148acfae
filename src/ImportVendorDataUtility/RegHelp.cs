/*
 * Stores and reads string settings in the current user's registry hive. SaveSetting writes a value
 * under a subkey of the application's per-user registry key, ignores write failures and always
 * closes the key. GetSetting reads the Key value of the Section subkey under the desktop program's
 * settings key, and returns Default when the key or the value is missing.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace ImportVendorDataUtility
{
    public class RegHelp
    {
        
        
        private static string FormRegKey(string sSect)
        {
            return sSect;
        }


        public static void SaveSetting(string Section, string Key, string Setting)
        {
            string st = FormRegKey(Section);
            
            RegistryKey rk = Application.UserAppDataRegistry.CreateSubKey(st);
            
            if (rk == null) return;
            
            try
            {
                rk.SetValue(Key, Setting);
            }
            catch (Exception)
            {
                return;
            }

            finally { rk.Close(); }
        }

        public static string GetSetting(string Section, string Key, string Default)
        {
            if (Default == null) Default = "";

            // Registry.GetValue returns null when the key does not exist, and returns Default
            // when the key exists but has no such value.
            string st = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\VB and VBA Program Settings\EventMagicPro5\" + Section, Key, Default);

            return st == null ? Default : st;
        }
    }
}
