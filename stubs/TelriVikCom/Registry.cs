// Stand-in for the maker's TelriVikCom library: registry access (Mono keeps HKLM in files,
// MONO_REGISTRY_PATH moves them) and the launch key.
using System;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;
using TelriVikCom.ComConst;

namespace TelriVikCom.NtComDll
{
    public static class NtComDllCtrl
    {
        private const int ERROR_FILE_NOT_FOUND = 2;

        internal static RegistryKey OpenKey(int hive, string key, bool writable)
        {
            return RegistryKey.OpenBaseKey((RegistryHive)hive, RegistryView.Default).OpenSubKey(key.TrimEnd('\\'), writable);
        }

        public static int GetSzEntry(int hive, string key, string name, StringBuilder value)
        {
            using (RegistryKey regKey = OpenKey(hive, key, false))
            {
                object entry = regKey == null ? null : regKey.GetValue(name);
                if (entry == null)
                {
                    return ERROR_FILE_NOT_FOUND;
                }
                value.Length = 0;
                value.Append(entry);
                return AbComConst.NT_SUCCESS;
            }
        }

        public static bool IsExistKey(int hive, string key)
        {
            using (RegistryKey regKey = OpenKey(hive, key, false))
            {
                return regKey != null;
            }
        }

        // RIPへ渡す起動キー（呼出し時刻から作る）
        public static void GetRlArgKey(StringBuilder key)
        {
            key.Append(DateTime.UtcNow.Ticks.ToString("X16"));
        }

        // 共通DLLの解放（スタンドインには解放するものがない）
        public static void NtWebClientCom_Finalize()
        {
        }
    }
}

namespace TelriVikCom.RegFile
{
    using TelriVikCom.NtComDll;

    //----------------------------------------------------------------------------
    // checkMode: the maker's library also looks in a user's virtual store;
    // the stand-in has none, so it reads and writes HKLM alone.
    //----------------------------------------------------------------------------
    public class RegFileAccess
    {
        public bool IsExistEntry(int checkMode, int hive, string key, string name)
        {
            using (RegistryKey regKey = NtComDllCtrl.OpenKey(hive, key, false))
            {
                return regKey != null && regKey.GetValue(name) != null;
            }
        }

        public int DelEntry(int checkMode, int hive, string key, string name)
        {
            try
            {
                using (RegistryKey regKey = NtComDllCtrl.OpenKey(hive, key, true))
                {
                    regKey.DeleteValue(name);
                    return AbComConst.NT_SUCCESS;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public bool IsAdmin()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
