// Stand-in for the maker's TelriVikCom library: the constants the launcher reads.
namespace TelriVikCom.ComConst
{
    public static class AbComConst
    {
        // 起動モード
        public const string MODE_LICENSE = "license";
        public const string MODE_PROGRAMDL = "programdl";
        public const string MODE_PROFILEDL = "profiledl";
        public const string MODE_RIPEXE = "ripexe";
        public const string MODE_PRINTERMANAGER = "printermanager";
        public const string MODE_PROFILEMANAGER = "profilemanager";
        public const string MODE_AGLICENSEPAGE = "aglicensepage";

        // レジストリ
        public const int REG_LOCAL_MACHINE = unchecked((int)0x80000002);
        public const int REG_MAX_KEY_SIZE = 1024;
        public const string REG_KEY_ROOT = @"SOFTWARE\TelriVik\";
        public const string REG_KEY_DEF_RLP = "RLP";
        public const string REG_KEY_DEF_WEB = "MIWS";
        public const string REG_KEY_INSTALLDIR = "InstallDir";
        public const string REG_KEY_BINDIR = "BinDir";
        public const string REG_KEY_RIP_VERSION = "RipVersion";
        public const string REG_KEY_MIWS_SETTING = "MiwsSetting";
        public const int RLP_ADMIN_CHECK_USERS = 1;

        public const int NT_SUCCESS = 0;
        public const string NT_LOG_ST_LANC = "MIWSLauncher";
        public const string UNZIP_TEMP_FOLDER = "MIWSUnzip";

        // RIP起動引数 /g:
        public const string RLP_ARG_G_ADMIN = "admin";
        public const string RLP_ARG_G_USERS = "users";

        // プリント情報・カット情報ファイル名
        public const string MMK_PRNDLL_NAME1 = "Mmk";
        public const string MMK_PRNDLL_NAME2 = "Prn";
        public const string MMK_PRNDLL_NAME3 = "Info";
        public const string MMK_PRNDLL_NAME4 = ".dll";
        public const string MMK_CUTDLL_NAME1 = "Mmk";
        public const string MMK_CUTDLL_NAME2 = "Cut";
        public const string MMK_CUTDLL_NAME3 = "Info";
        public const string MMK_CUTDLL_NAME4 = ".dll";
    }
}
