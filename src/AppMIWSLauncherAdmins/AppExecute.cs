/*
 * Prepares and launches the program-download executable. initializeApp copies the RIP directory
 * from LaunchSettings into its update-directory slot, and processStart later reads that slot to
 * build one of its arguments, so initialization has to succeed first for that argument to carry a
 * path. processStart finds the downloader under a fixed folder in the system temp path. It then
 * builds one command line from LaunchSettings pieces plus the location of the entry assembly and
 * runs it through RunProcess. processFinish removes the temp file whose path is kept in
 * LaunchSettings, and errors are logged and turned into a false result instead of propagating.
 */
using System;
using System.Reflection;
using System.IO;

using TelriVik.Launcher;
using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;

namespace App.Launcher
{
    //----------------------------------------------------------------------------
    //【 AppExecuteクラス 】
    //----------------------------------------------------------------------------
    partial class ProgramExecutor : AbAppExecute
    {

        //----------------------------------------------------------------------------
        //【定数】
        //----------------------------------------------------------------------------
        private const int LOG_LEVEL_LOW = 1;
        private const int RESULT_OK = 1;
        private string LOG_TITLE;
        private static readonly string DWPROGRAM_FILENAME = StringTable.GetTextAt2532Length34();

        public ProgramExecutor()
        {
            LOG_TITLE = StringTable.GetTextAt2584Length24();
        }

        //----------------------------------------------------------------------------
        //【初期化イベント】
        //----------------------------------------------------------------------------
        public override bool initializeApp()
        {
            // Returns true only when the RIP directory was found and stored.
            return InitializeProgram();
        }

        //----------------------------------------------------------------------------
        //【処理】：プログラムダウンロードEXE起動
        //----------------------------------------------------------------------------
        public override bool processStart()
        {
            MiwsException log = new MiwsException(LOG_TITLE + StringTable.GetTextAt3672Length28());

            int ret = 0;
            try
            {
                //開始ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt1104Length18());

                // The entry assembly's file path is passed to the downloader as the last named
                // argument, before the trailing piece.
                Assembly myAssembly2 = Assembly.GetEntryAssembly();
                string str_localFullname = myAssembly2.Location;

                string strTargetTempFolder = Path.GetTempPath() + AbComConst.UNZIP_TEMP_FOLDER;
                // Searches the unzip folder and its subfolders; if the folder itself is missing,
                // this throws DirectoryNotFoundException, which the general handler shows in a
                // dialog. When several files match, only the first one returned is used.
                string[] searchFile = Directory.GetFiles(strTargetTempFolder, DWPROGRAM_FILENAME, SearchOption.AllDirectories);
                if (searchFile.Length <= 0)
                {
                    log.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt632Length62());
                    // Throwing the prepared log lands in this method's own MiwsException handler,
                    // so RunProcess is skipped and the method returns false.
                    throw log;
                }
                string downloader_fullname= searchFile[0];

                string arg_mode = LaunchSettings.GetInstance().FormatModeArgument(AbComConst.MODE_RIPEXE);
                string arg_registry = LaunchSettings.GetInstance().GetRlpRegistryValue() + LaunchSettings.GetInstance().GetWebRegistryValue();
                string arg_batch = LaunchSettings.GetInstance().GetBatchPath();
                // Reads the update directory set by InitializeProgram; if that never ran, the
                // value is null and the formatted argument holds no path.
                string arg_program = LaunchSettings.GetInstance().GetProgramPath(LaunchSettings.GetInstance().GetUpdateDirectory());
                string arg_config = LaunchSettings.GetInstance().GetConfigPath(StringTable.GetTextAt278Length20());
                string arg_location = string.Format(LaunchSettings.AssemblyPathFormat, str_localFullname);

                // The argument order is fixed: mode, batch, registry, program, config, assembly
                // location, then the trailing constant. Registry pieces that equal their defaults
                // add nothing.
                string arg_command = string.Concat(new string[] {
                                      arg_mode, arg_batch, arg_registry, arg_program, arg_config, arg_location,
                                      LaunchSettings.TrailingArgument });

                //【プログラムダウンロードEXE起動】
                ret = RunProcess(downloader_fullname, arg_command, null, false, false);

            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                log.SetParameter(ex.Message);
                log.NtErrOutWithDialog();
            }
            finally
            {
                //終了ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt192Length16());
            }

            if (ret != RESULT_OK)
            {
                return false;
            }
            return true;
        }

        //----------------------------------------------------------------------------
        //【終了イベント】
        //  一時ファイルを削除する。
        //----------------------------------------------------------------------------
        public override void processFinish()
        {
            // File.Exists returns false for a null path, so nothing happens when no temp file path
            // was recorded.
            if (File.Exists(LaunchSettings.GetInstance().GetTempFilePath()))
            {
                File.Delete(LaunchSettings.GetInstance().GetTempFilePath());
            }
        }
        //----------------------------------------------------------------------------
        //【初期化】：アップデート先（RIPインストール先）を設定する
        //----------------------------------------------------------------------------
        private bool InitializeProgram()
        {
            MiwsException log = new MiwsException(LOG_TITLE + StringTable.GetTextAt3724Length36());

            bool ret = false;
            try
            {
                //開始ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt1104Length18());

                string rip_directory = LaunchSettings.GetInstance().GetRipDirectory();
                // Only null counts as missing; an empty string is accepted and stored as the
                // update directory.
                if (rip_directory == null)
                {
                    log.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt3760Length72());
                    throw log;
                }
                LaunchSettings.GetInstance().SetUpdateDirectory(rip_directory);
                ret = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                log.SetParameter(ex.Message);
                log.NtErrOutWithDialog();
            }
            finally
            {
                //終了ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt192Length16());
            }
            return ret;
        }
    }
}
