// Stand-in for the maker's TelriVikCom library: the licence information (environment, print and
// cut information) as "Name=value" lines, the update archive and the licence confirmation.
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.NtComDll;

namespace TelriVikCom.Properties.Resource
{
    public class PropResourceData
    {
        internal static readonly string[] Names = {
            "AuthDate", "CancelKey", "FormatVersion", "LocaleID", "PcID", "ProductNo", "RipVersion", "SerialKey" };

        public string propAuthDate = "";
        public string propCancelKey = "";
        public string propFormatVersion = "";
        public string propLocaleID = "";
        public string propPcID = "";
        public string propProductNo = "";
        public string propRipVersion = "";
        public string propSerialKey = "";

        public string propMyFormatVersion
        {
            get { return "1"; }
        }
    }

    public static class PropResource
    {
        public static PropResourceData propCopyCat = new PropResourceData();   // 環境情報
        public static PropResourceData propRipPrn = new PropResourceData();    // プリント情報
        public static PropResourceData propRipCut = new PropResourceData();    // カット情報
        public static readonly PropResourceData propResourceDef = new PropResourceData();
    }

    public class PropResourceIO
    {
        private const string ENV_INFO_NAME = "EnvInfo.dat";

        public bool SetupPropCopyCat() { return Read(EnvInfoPath(), PropResource.propCopyCat); }
        public bool SetupPropRipPrn(string key) { return Read(PrnPath(key), PropResource.propRipPrn); }
        public bool SetupPropRipCut(string key) { return Read(CutPath(key), PropResource.propRipCut); }
        public bool SavePropCopyCat() { return Write(EnvInfoPath(), PropResource.propCopyCat); }
        public bool SavePropRipPrn(string key) { return Write(PrnPath(key), PropResource.propRipPrn); }
        public bool SavePropRipCut(string key) { return Write(CutPath(key), PropResource.propRipCut); }

        // 環境情報があり、シリアルキーを持つこと
        public bool CheckMiwsEnvInfo()
        {
            PropResourceData envInfo = new PropResourceData();
            return Read(EnvInfoPath(), envInfo) && envInfo.propSerialKey != PropResource.propResourceDef.propSerialKey;
        }

        private static string EnvInfoPath()
        {
            return FolderEntry(InitData.Instance.RegWeb, AbComConst.REG_KEY_INSTALLDIR, ENV_INFO_NAME);
        }

        private static string PrnPath(string key)
        {
            return FolderEntry(key, AbComConst.REG_KEY_BINDIR, AbComConst.MMK_PRNDLL_NAME1 + AbComConst.MMK_PRNDLL_NAME2
                + AbComConst.MMK_PRNDLL_NAME3 + AbComConst.MMK_PRNDLL_NAME4);
        }

        private static string CutPath(string key)
        {
            return FolderEntry(key, AbComConst.REG_KEY_BINDIR, AbComConst.MMK_CUTDLL_NAME1 + AbComConst.MMK_CUTDLL_NAME2
                + AbComConst.MMK_CUTDLL_NAME3 + AbComConst.MMK_CUTDLL_NAME4);
        }

        private static string FolderEntry(string key, string name, string file)
        {
            StringBuilder folder = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
            if (key == null || NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, key, name, folder) != AbComConst.NT_SUCCESS)
            {
                return null;
            }
            return folder + "/" + file;
        }

        private static FieldInfo Field(string name)
        {
            return typeof(PropResourceData).GetField("prop" + name);
        }

        private static bool Read(string path, PropResourceData data)
        {
            if (path == null || !File.Exists(path))
            {
                return false;
            }
            foreach (string name in PropResourceData.Names)
            {
                Field(name).SetValue(data, "");
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] pair = line.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && Array.IndexOf(PropResourceData.Names, pair[0]) >= 0)
                {
                    Field(pair[0]).SetValue(data, pair[1]);
                }
            }
            return true;
        }

        private static bool Write(string path, PropResourceData data)
        {
            if (path == null)
            {
                return false;
            }
            StringBuilder text = new StringBuilder();
            foreach (string name in PropResourceData.Names)
            {
                text.Append(name).Append('=').Append(Field(name).GetValue(data)).Append('\n');
            }
            try
            {
                File.WriteAllText(path, text.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace TelriVikCom.Archive
{
    public static class RLArchive
    {
        // .rlarp は zip
        public static bool UnCompress_rlarp(string archive, string folder)
        {
            try
            {
                ZipFile.ExtractToDirectory(archive, folder);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace TelriVikCom.License.Confirm
{
    // Stand-in for the maker's licence confirmation: there is no licence server here, so it always refuses.
    public class ConfirmLicense
    {
        public bool IsLicense()
        {
            return false;
        }
    }
}
