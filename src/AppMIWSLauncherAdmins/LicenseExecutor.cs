/*
 * Starts the license-management executable as a separate process, using the base directory in
 * LaunchSettings and two registry arguments taken from InitData. Unlike the profile-download
 * launcher, it does not change the working directory first, and it passes true rather than false
 * as the fourth RunProcess argument. Failures are logged here, and processStart returns true only
 * when RunProcess reports RESULT_OK.
 */
using System;

using TelriVik.Launcher;
using TelriVikCom.Initialize;
using TelriVikCom.MiwsExcept;

namespace App.Launcher
{
    //----------------------------------------------------------------------------
    //【 AppExecuteクラス 】
    //  ライセンス管理
    //----------------------------------------------------------------------------
    class LicenseExecutor : AbAppExecute
    {
        //----------------------------------------------------------------------------
        //【定数】
        //----------------------------------------------------------------------------
        private const int LOG_LEVEL_LOW = 1;
        private const int RESULT_OK = 1;
        private string LOG_TITLE;
        /// <summary>
        /// File name appended to the base directory after another string-table text to form the
        /// executable path.
        /// </summary>
        private static readonly string EXE_FILENAME = StringTable.GetTextAt3432Length36();

        public LicenseExecutor()
        {
            LOG_TITLE = StringTable.GetTextAt2018Length26();
        }

        //----------------------------------------------------------------------------
        //【処理】：ライセンス管理起動
        //----------------------------------------------------------------------------
        public override bool processStart()
        {
            MiwsException log = new MiwsException(LOG_TITLE + StringTable.GetTextAt3672Length28());

            // Left at 0 when an exception skips RunProcess, which leads to a false result.
            int ret = 0;
            try
            {
                //開始ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt1104Length18());

                //【起動ファイルパス取得】
                string exe_fullname = LaunchSettings.GetInstance().GetBaseDirectory() + StringTable.GetTextAt3468Length10() + EXE_FILENAME;

                //【起動引数生成】
                string arg = string.Format(LaunchSettings.RlpRegistryFormat, InitData.Instance.ArgRegRLP)
                             + string.Format(LaunchSettings.WebRegistryFormat, InitData.Instance.ArgRegWeb);

                //=====================================================
                //【アプリ起動】
                //=====================================================
                ret = RunProcess(exe_fullname, arg, null, true, false);

            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                // Any other exception is shown in a dialog with its message, and ret stays 0.
                log.SetParameter(ex.Message);
                log.NtErrOutWithDialog();
            }
            finally
            {
                //終了ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt192Length16());
            }

            // Any code other than RESULT_OK counts as failure; for example, a return of 0 or 2
            // both give false.
            if (ret != RESULT_OK)
            {
                return false;
            }
            return true;
        }
    }
}
