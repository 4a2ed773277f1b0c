/*
 * Chooses which launcher object handles the current run by comparing the mode in InitData against
 * the mode constants in a fixed order. The first matching branch creates the object. A mode that
 * matches none of them, or an exception during the checks, leaves the result null, so the caller
 * has to check for null before using the returned object. Errors are logged here and never
 * propagated.
 */
using System;

using TelriVik.Launcher;
using TelriVikCom.Initialize;
using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;

namespace App.Launcher
{
    //----------------------------------------------------------------------------
    //【AppExecuteインスタンス生成（FACTORY）】
    //----------------------------------------------------------------------------
    class ExecutorFactory
    {
        //--------------------------------
        //【定数】
        //--------------------------------
        private const int LOG_LEVEL_LOW = 1;
        private string LOG_TITLE; 

        public ExecutorFactory()
        {
            LOG_TITLE = StringTable.GetTextAt2242Length28();          
        }

        //--------------------------------
        //【生成】
        //--------------------------------
        public AbAppExecute CreateExecutor()
        {
            AbAppExecute obj = null;

            //---------------------------
            // ログ設定
            //---------------------------
            MiwsException log = new MiwsException(LOG_TITLE + StringTable.GetTextAt1984Length34());
            try
            {
                //開始ログ出力
                log.NtLogOut(LOG_LEVEL_LOW, StringTable.GetTextAt1104Length18());

                //---------------------------
                // バッチモード毎にインスタンス生成
                //---------------------------
                // ライセンス管理
                if (InitData.Instance.ModeMiws == AbComConst.MODE_LICENSE)
                {
                    obj = new LicenseExecutor();
                }
                // プログラムダウンロード
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PROGRAMDL)
                {
                    // Program-download mode creates a WebLauncher; no branch here creates
                    // ProgramExecutor.
                    obj = new WebLauncher();
                }
                // プロファイルダウンロード
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PROFILEDL)
                {
                    obj = new WebExecutor();
                }
                // プリンタドライバ起動
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_RIPEXE)
                {
                    // The driver mode uses the parameterless LicensedLauncher constructor, while
                    // the two standalone-manager modes below pass false to it.
                    obj = new LicensedLauncher();
                }
                // プリンタマネージャ起動（単独起動）
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PRINTERMANAGER)
                {
                    obj = new LicensedLauncher(false);
                }
                // プロファイルマネージャ起動（単独起動）
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PROFILEMANAGER)
                {
                    // Builds the object exactly as the printer-manager branch does; the two modes
                    // yield identically constructed objects.
                    obj = new LicensedLauncher(false);
                }
                // ライセンス情報表示起動
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_AGLICENSEPAGE)
                {
                    obj = new StartupLauncher(); 
                }
            }
            catch (MiwsException ex)
            {
                // Reached if reading InitData or a constructor throws a MiwsException; obj then
                // stays null.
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

            return obj;
        }

    }
}
