/*
 * Starts the profile-download step as a separate process. processStart first makes the base
 * directory from LaunchSettings the working directory. It then builds the executable path from
 * that same directory, adds two registry arguments formatted from InitData, and hands both to the
 * inherited RunProcess. Failures are logged inside the methods rather than thrown, so callers only
 * see the boolean result, which is true only when RunProcess returned RESULT_OK.
 */
using System;
using System.IO;

using TelriVik.Launcher;
using TelriVikCom.Initialize;
using TelriVikCom.MiwsExcept;

namespace App.Launcher
{
    //----------------------------------------------------------------------------
    //【 AppExecuteクラス 】
    //----------------------------------------------------------------------------
    class WebExecutor : AbAppExecute
    {
        //----------------------------------------------------------------------------
        //【定数】
        //----------------------------------------------------------------------------
        private const int LOG_LEVEL_LOW = 1;
        /// <summary>
        /// Value RunProcess must return for processStart to report success; any other code, and the
        /// 0 left behind when an exception skips the call, yields false.
        /// </summary>
        private const int RESULT_OK = 1;
        private string LOG_TITLE;
        private static readonly string EXE_FILENAME = StringTable.GetTextAt3002Length36();

        public WebExecutor()
        {
            LOG_TITLE = StringTable.GetTextAt2160Length26();
        }

        //----------------------------------------------------------------------------
        //【処理】：⑥プロファイル設定ダウンロード起動
        //----------------------------------------------------------------------------
        public override bool processStart()
        {
            MiwsException log = new MiwsException(LOG_TITLE + StringTable.GetTextAt3672Length28());

            // Stays 0 if anything throws before RunProcess returns, which later forces a false
            // result.
            int ret = 0;
            try
            {
                //開始ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt1104Length18());

                // Runs before the path is built and catches its own errors, so a failed directory
                // change is only logged and the launch still goes ahead.
                SetCurrentDirectoryToWebClient();

                //【起動ファイルパス取得】
                string exe_fullname = LaunchSettings.GetInstance().GetBaseDirectory() + StringTable.GetTextAt3468Length10() + EXE_FILENAME;

                //【起動引数生成】
                string arg = string.Format(LaunchSettings.RlpRegistryFormat, InitData.Instance.ArgRegRLP)
                             + string.Format(LaunchSettings.WebRegistryFormat, InitData.Instance.ArgRegWeb);

                //=====================================================
                //【アプリ起動】
                //=====================================================
                ret = RunProcess(exe_fullname, arg, null, false, false);

            }
            catch (MiwsException ex)
            {
                // Catches a MiwsException from the helper or from RunProcess; ret keeps its value
                // of 0, so the method returns false.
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
        //【処理】：WEBクライアントのフォルダをカレントにする
        //----------------------------------------------------------------------------
        private void SetCurrentDirectoryToWebClient()
        {
            MiwsException log = new MiwsException(LOG_TITLE + StringTable.GetTextAt3718Length6());
            try
            {
                //開始ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt1104Length18());

                // Sets the process-wide working directory; if the base directory was never set,
                // the null value makes this call throw, and the general handler logs it with a
                // dialog.
                Directory.SetCurrentDirectory(LaunchSettings.GetInstance().GetBaseDirectory());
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
        }
    }
}
