/*
 * Holds launch settings shared by the executors. A single, lazily created instance stores
 * directories and flags for the rest of the process, and public static format strings from the
 * string table shape each command-line piece. Executors read the base directory for paths and the
 * working directory, copy the RIP directory into the update directory during initialization, and
 * build arguments through the Format helpers, each of which inserts one value into its format
 * string. Nothing is validated, so a value that was never set reads back as null or false.
 */
using TelriVikCom.Initialize;
using TelriVikCom.ComConst;

namespace App.Launcher
{
    //----------------------------------------------------------------------------
    //【起動設定（シングルトン）】
    //----------------------------------------------------------------------------
    class LaunchSettings
    {
        //--------------------------------
        //【定数】
        //--------------------------------
        public static string RlpRegistryFormat = StringTable.GetTextAt1090Length14();
        public static string WebRegistryFormat = StringTable.GetTextAt1330Length14();
        public static string ModeStringFormat = StringTable.GetTextAt382Length14();
        public static string BatchFormat = StringTable.GetTextAt960Length18();
        public static string ProgramPathFormat = StringTable.GetTextAt506Length18();
        public static string AssemblyPathFormat = StringTable.GetTextAt260Length18();
        public static string ConfigFormat = StringTable.GetTextAt3700Length14();
        public static string TrailingArgument = StringTable.GetTextAt3538Length6();
        public static string SecondaryValue = StringTable.GetTextAt3478Length18();
        public static string GroupFormat = StringTable.GetTextAt3216Length14();
        public static string EmptyArgument = "";
        public static string ExtraOption = StringTable.GetTextAt3062Length28();
        public static string ExtraFlag = StringTable.GetTextAt2322Length84();
        public static string LicensePageAddress = StringTable.GetTextAt1002Length88();

        /// <summary>
        /// Created on the first GetInstance call and then reused, so every executor and every later
        /// call sees the same stored values.
        /// </summary>
        private static LaunchSettings instance = null;

        private string baseDirectory;
        private string ripDirectory;
        private string tempFilePath;
        private string updateDirectory;
        private bool showProgress;
        private bool verbose;

        private LaunchSettings()
        {
        }

        //--------------------------------
        //【インスタンス取得】
        //--------------------------------
        public static LaunchSettings GetInstance()
        {
            if (instance == null)
            {
                instance = new LaunchSettings();
            }
            return instance;
        }

        public string FormatModeArgument(string mode)
        {
            return string.Format(ModeStringFormat, mode);
        }

        public string GetRlpRegistryValue()
        {
            // When the registry argument equals the default key, the whole piece is left out, so
            // the command line carries no RLP registry argument at all. Any other value, including
            // null, is formatted in.
            if (AbComConst.REG_KEY_DEF_RLP == InitData.Instance.ArgRegRLP)
            {
                return "";
            }
            return string.Format(RlpRegistryFormat, InitData.Instance.ArgRegRLP);
        }

        public string GetWebRegistryValue()
        {
            // Same rule as the RLP piece, but compared against the Web default key.
            if (AbComConst.REG_KEY_DEF_WEB == InitData.Instance.ArgRegWeb)
            {
                return "";
            }
            return string.Format(WebRegistryFormat, InitData.Instance.ArgRegWeb);
        }

        public string GetBatchPath()
        {
            // Formats the batch argument from InitData on every call; nothing is cached.
            return string.Format(BatchFormat, InitData.Instance.ArgBat);
        }

        public string GetProgramPath(string path)
        {
            return string.Format(ProgramPathFormat, path);
        }

        public string GetConfigPath(string path)
        {
            return string.Format(ConfigFormat, path);
        }

        public string GetTrailingArgument()
        {
            return TrailingArgument;
        }

        public void SetShowProgress(bool value)
        {
            showProgress = value;
        }

        public bool GetShowProgress()
        {
            return showProgress;
        }

        public void SetVerbose(bool value)
        {
            verbose = value;
        }

        public bool GetVerbose()
        {
            return verbose;
        }

        public void SetTempFilePath(string value)
        {
            tempFilePath = value;
        }

        public string GetTempFilePath()
        {
            return tempFilePath;
        }

        /// <summary>
        /// Written by ProgramExecutor.InitializeProgram from the RIP directory and read back when
        /// the program-path argument is built.
        /// </summary>
        public void SetUpdateDirectory(string value)
        {
            updateDirectory = value;
        }

        public string GetUpdateDirectory()
        {
            return updateDirectory;
        }

        public void SetBaseDirectory(string value)
        {
            baseDirectory = value;
        }

        /// <summary>
        /// Used both as the working directory and as the prefix of executable paths, so it needs to
        /// be set before any executor runs.
        /// </summary>
        public string GetBaseDirectory()
        {
            return baseDirectory;
        }

        public void SetRipDirectory(string value)
        {
            ripDirectory = value;
        }

        public string GetRipDirectory()
        {
            return ripDirectory;
        }
    }
}
