/*
 * Runs the launcher's startup checks: it reads install folders from the local-machine registry
 * into LaunchSettings, then checks and reconciles licence data held in the shared PropResource
 * objects propCopyCat (environment info), propRipPrn (print info) and propRipCut (cut info). The
 * check helpers load those objects as a side effect, so the comparison helpers only see loaded
 * data after execDcLogCtlCheckSerial, checkRipCutInfo and checkRipPrnInfo have run. Each
 * bool-returning method follows one pattern: it builds a MiwsException up front, logs entry and
 * exit, and reports errors itself instead of rethrowing, so callers only get false.
 */
namespace App.Launcher
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    using TelriVikCom.Initialize;
    using TelriVikCom.MiwsExcept;
    using TelriVikCom.Properties.Resource;
    using TelriVikCom.ComConst;
    using TelriVikCom.NtComDll;
    using TelriVikCom.RegFile;
    using System.Windows.Forms;

    /// <summary>
    /// 初期化クラスです。
    /// </summary>
    partial class AppInitializer : AbAppInitialize
    {
        #region 属性
        /// <summary>
        /// Prefix for the name given to every MiwsException built in this class; each method
        /// appends its own StringTable text to it.
        /// </summary>
        string m_cExeFullName;                                  // 例外名の接頭辞
        /// <summary>
        /// Shared registry helper used for the existence and delete calls on REG_KEY_ROOT and
        /// RegRLP entries.
        /// </summary>
        RegFileAccess m_oRegFileAccess;                         // Regファイルアクセスクラス

        # endregion 属性

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppInitializer() : base()
        {
            // Set before any method runs, because every method concatenates it into its
            // MiwsException name.
            this.m_cExeFullName = StringTable.GetTextAt3496Length42();
            this.m_oRegFileAccess = new RegFileAccess();
        }
        #endregion コンストラクタ

        #region // 各用途別初期化制御
        /// <summary>
        ///  モジュール名をフォームのプロパティ”__nc5383d74e734367e19be43f8”に格納します。
        /// </summary>
        public override void setModuleName()
        {
            // Takes the first module of the running assembly and keeps the text before its first
            // dot, so a module named "A.B.exe" gives "A".
            this.@__nc5383d74e734367e19be43f8 = Assembly.GetExecutingAssembly().GetModules()[0].Name.Split('.')[0];
        }

        /// <summary>
        /// レジストリからインストール先情報の初期化を行います。
        /// </summary>
        /// <returns></returns>
        public bool LoadRegistrySettings()
        {
            // Stays false unless the try block runs to the end; any throw leaves it false.
            bool rslt = false;       // 戻り値

            // Built before the try so that the catch and finally blocks can log through the same
            // object.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt2738Length48());
            try
            {
                // Entry log line; the finally block writes the matching exit line, whether the
                // method succeeds or fails.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // WEB接続パラメータ
                string szWebRoot = InitData.Instance.RegWeb;
                // A null RegWeb from InitData falls back to the default key, REG_KEY_ROOT followed
                // by REG_KEY_DEF_WEB.
                if (szWebRoot == null)
                {
                    szWebRoot = AbComConst.REG_KEY_ROOT + AbComConst.REG_KEY_DEF_WEB;
                }
                // The buffer capacity is REG_MAX_KEY_SIZE, and GetSzEntry writes the value into
                // it.
                StringBuilder sValue = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                // Failing to read the web install folder is fatal: the error is set on exc and
                // thrown to the first catch, so the method returns false.
                if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, szWebRoot, AbComConst.REG_KEY_INSTALLDIR, sValue) != AbComConst.NT_SUCCESS)
                {
                    // エントリ取得失敗時
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt1346Length72() + szWebRoot + StringTable.GetTextAt298Length2());
                    throw exc;
                }
                // Only reached after a successful read, so the base directory is never set from an
                // empty buffer.
                LaunchSettings.GetInstance().SetBaseDirectory(sValue.ToString());

                // RP-Localインストール先
                string szRipRoot = InitData.Instance.RegRLP;
                // Same fallback as for the web key, but with REG_KEY_DEF_RLP.
                if (szRipRoot == null)
                {
                    szRipRoot = AbComConst.REG_KEY_ROOT + AbComConst.REG_KEY_DEF_RLP;
                }
                // A fresh buffer, so nothing from the web value remains in it.
                sValue = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                // Unlike the web key, a missing RP-Local install folder is not an error; it is
                // stored as null and the method can still return true.
                if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, szRipRoot, AbComConst.REG_KEY_INSTALLDIR, sValue) != AbComConst.NT_SUCCESS)
                {
                    // 取得失敗時
                    LaunchSettings.GetInstance().SetRipDirectory(null);
                }
                else
                {
                    // 取得成功時
                    LaunchSettings.GetInstance().SetRipDirectory(sValue.ToString());
                }
                // Reached only when the web install folder was read, whatever happened to the
                // RP-Local lookup.
                rslt = true;
            }
            catch (MiwsException be)
            {
                // MiwsExceptions thrown above already carry their mode and text from SetParameter,
                // so they are only output here.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Any other exception has its message put into exc, which is then shown with a
                // dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // True only if the web install folder was found and stored.
            return rslt;
        }

        /// <summary>
        /// ライセンス情報のチェックを行います。
        /// </summary>
        /// <returns></returns>
        public bool ValidateLicenseState()
        {
            // Stays false on any throw inside the try block.
            bool rslt = false;       // 戻り値

            bool bCheck = false;
            bool bEnvInfo = false;
            bool bRipCut = false;
            bool bRipPrn = false;

            // Named with this method's own StringTable text, so its log and error lines can be
            // told apart from the other methods' lines.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt3176Length40());
            try
            {
                // Each of the four checks runs as its own statement, so all of them run and load
                // their data even if an earlier one fails.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // RP-Local情報チェック
                bCheck = this.IsExistClientInfo();

                // 環境情報チェック
                bEnvInfo = this.execDcLogCtlCheckSerial();

                // カット情報チェック
                bRipCut = this.checkRipCutInfo();

                // プリント情報チェック
                bRipPrn = this.checkRipPrnInfo();

                // Throws only when all four checks passed and the print/cut data then differs from
                // the environment info; because && stops early, the comparison runs only in that
                // case. If any check failed, no error is raised and the method still returns true.
                if (bCheck && bEnvInfo && bRipCut && bRipPrn && !this.chkRipPropInfoMatchesEnvInfo())
                {
                    // チェックNG時
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt3230Length54());
                    // Caught by the first catch below, which outputs the message and leaves the
                    // result false.
                    throw exc;
                }
                // Reached when the condition above was false, including when one of the four
                // checks failed.
                rslt = true;
            }
            catch (MiwsException be)
            {
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            return rslt;
        }

        /// <summary>
        /// クライアント情報の存在チェックを行います。
        /// </summary>
        /// <returns></returns>
        private bool IsExistClientInfo()
        {
            // Holds the RegRLP key path from InitData, used here without the default that
            // LoadRegistrySettings applies.
            string key;             // キー名

            // False if the entry is missing or if any exception is caught.
            bool rslt = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt3142Length34());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // The key is taken from InitData as it is, with no fallback to a default path.
                key = InitData.Instance.RegRLP;
                // True when the REG_KEY_RIP_VERSION value exists under RegRLP, as checked with the
                // RLP_ADMIN_CHECK_USERS setting.
                if (m_oRegFileAccess.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, key, AbComConst.REG_KEY_RIP_VERSION))
                {
                    // A missing entry is not an error; the method just returns false.
                    rslt = true;
                }
            }
            catch (MiwsException be)
            {
                // Outputs any MiwsException raised inside the registry helper.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are reported with a dialog, and the result stays false.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // Used by ValidateLicenseState as the first of its four conditions.
            return rslt;
        }

        /// <summary>
        /// ライセンス情報の整合を取ります。
        /// </summary>
        /// <returns></returns>
        public bool EnsureLicenseState()
        {
            // Stays false if any step throws, including a failed registry delete.
            bool blnRslt = false;    // 戻り値

            // True when the settings entry under REG_KEY_ROOT exists.
            bool bMiwsSetting = false;
            // True when the environment info check passed and propCopyCat was loaded.
            bool bEnvInfo = false;
            // True when the cut DLL was found and propRipCut was loaded.
            bool bRipCut = false;
            // True when the print DLL was found and propRipPrn was loaded.
            bool bRipPrn = false;
            // Holds the error text for a failed registry delete.
            string wkStr = null;     // 文字列

            // Named with this method's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt2490Length42());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // 設定情報チェック
                if (this.checkMiwsSetting())
                {
                    // The four checks run one after another, so each of them loads its data before
                    // the repair conditions below are tested.
                    bMiwsSetting = true;
                }

                // 環境情報チェック
                if (this.execDcLogCtlCheckSerial())
                {
                    // Success means execDcLogCtlCheckSerial also loaded propCopyCat, which
                    // setRipPropInfo later copies from.
                    bEnvInfo = true;
                }

                // カット情報チェック
                if (this.checkRipCutInfo())
                {
                    // Success means propRipCut was loaded from RegRLP.
                    bRipCut = true;
                }

                // プリント情報チェック
                if (this.checkRipPrnInfo())
                {
                    // Success means propRipPrn was loaded from RegRLP.
                    bRipPrn = true;
                }

                // Case one: no settings entry, but environment, cut and print info are all present
                // and the print/cut data still holds default values, so the environment info is
                // copied into print/cut info and saved. The result of setRipPropInfo is not
                // checked here.
                if (!bMiwsSetting && bEnvInfo && bRipCut && bRipPrn && this.chkRipPropInfo())
                {
                    // 設定情報未登録時
                    this.setRipPropInfo();
                }

                // Case two: the settings entry exists but the environment check failed, while cut
                // and print info are present and still hold defaults. Because && stops early,
                // chkRipPropInfo runs only when the earlier flags match, and a mismatch it reports
                // stops the repair.
                if (bMiwsSetting && !bEnvInfo && bRipCut && bRipPrn && this.chkRipPropInfo())
                {
                    // 環境情報不整合時
                    PropResourceIO propResourceIo = new PropResourceIO();
                    // The environment info is saved first, and only then is the settings entry
                    // deleted; if the delete fails, the save has already happened.
                    propResourceIo.SavePropCopyCat();
                    // The REG_KEY_MIWS_SETTING entry under REG_KEY_ROOT is deleted; any return
                    // code other than NT_SUCCESS raises an error.
                    if (this.m_oRegFileAccess.DelEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, AbComConst.REG_KEY_ROOT,
                        AbComConst.REG_KEY_MIWS_SETTING) != AbComConst.NT_SUCCESS)
                    {
                        // エントリ削除失敗時
                        wkStr = StringTable.GetTextAt1718Length74();
                        // The error text is set with the ERROUT mode, so the first catch reports
                        // it as an error.
                        exc.SetParameter(MiwsException.OUT_MODE_ERROUT, wkStr);
                        // Skips the blnRslt assignment, so the method returns false.
                        throw exc;
                    }
                }
                // Also reached when neither repair case applies; true then means only that nothing
                // threw.
                blnRslt = true;
            }
            catch (MiwsException be)
            {
                // Reports errors raised above or inside PropResourceIO.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // True unless an exception was caught.
            return blnRslt;
        }

        /// <summary>
        /// 設定情報の存在チェックを行います。
        /// </summary>
        /// <returns></returns>
        private bool checkMiwsSetting()
        {
            // Always set to REG_KEY_ROOT before use.
            string key;             // キー名

            // False when the entry is missing or an exception is caught.
            bool bCheck = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt1122Length36());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // Unlike IsExistClientInfo, this looks under the fixed root key, not the RegRLP
                // path.
                key = AbComConst.REG_KEY_ROOT;
                // Looks for REG_KEY_MIWS_SETTING; EnsureLicenseState deletes this same entry in
                // its second repair case.
                if (m_oRegFileAccess.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, key, AbComConst.REG_KEY_MIWS_SETTING))
                {
                    // A missing entry is not reported as an error.
                    bCheck = true;
                }
            }
            catch (MiwsException be)
            {
                // Outputs any MiwsException from the registry helper.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog, and the result stays false.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // Feeds bMiwsSetting in EnsureLicenseState.
            return bCheck;
        }

        /// <summary>
        /// 環境情報のチェックを行います。
        /// </summary>
        /// <returns></returns>
        private bool execDcLogCtlCheckSerial()
        {
            // False if the environment check fails or anything throws.
            bool rslt = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt396Length30());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // A new PropResourceIO is made here; the data it loads goes into the shared
                // PropResource.propCopyCat that other methods read.
                PropResourceIO PropResourceIo = new PropResourceIO();
                // Environment info is loaded only after CheckMiwsEnvInfo passes, so on failure
                // propCopyCat is left as it was.
                if (PropResourceIo.CheckMiwsEnvInfo())
                {
                    // 環境情報読込み
                    PropResourceIo.SetupPropCopyCat();
                    // True means propCopyCat now holds the data that chkRipPropInfoMatchesEnvInfo
                    // and setRipPropInfo compare against or copy from.
                    rslt = true;
                }
                else
                {
                    // A failed check is not reported; only the return value shows it.
                    rslt = false;
                }
            }
            catch (MiwsException be)
            {
                // Catches errors from either PropResourceIO call.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // Both public license methods call this, so propCopyCat is reloaded each time.
            return rslt;

        }

        /// <summary>
        /// カット情報のチェックを行います。
        /// </summary>
        /// <returns></returns>
        private bool checkRipCutInfo()
        {
            // Full path of the cut DLL built from BINDIR.
            string szPath;            // ファイルパス
            // Error text for the missing-key and missing-value cases.
            string wkStr;             // 文字列
            // False when the DLL is missing or an error is reported.
            bool rslt = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt426Length30());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // Used only when the DLL exists, to load propRipCut.
                PropResourceIO propResourceIo = new PropResourceIO();           // プロパティ
                // A missing RegRLP key is treated as an error, unlike a missing DLL, which only
                // returns false.
                if (!NtComDllCtrl.IsExistKey(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP))
                {
                    // キー存在チェック失敗時
                    wkStr = StringTable.GetTextAt2786Length48() + InitData.Instance.RegRLP + StringTable.GetTextAt54Length2();
                    // The message embeds the key path between two StringTable pieces.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, wkStr);
                    // Caught below, so callers only see false.
                    throw exc;
                }

                // Buffer capacity is REG_MAX_KEY_SIZE, as in the other registry reads.
                StringBuilder sValue = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                // Reads the REG_KEY_BINDIR value under RegRLP; any result other than NT_SUCCESS is
                // an error.
                if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_BINDIR, sValue) != AbComConst.NT_SUCCESS)
                {
                    // エントリ取得失敗時
                    wkStr = StringTable.GetTextAt2406Length48() + InitData.Instance.RegRLP + StringTable.GetTextAt6Length2()
                        + AbComConst.REG_KEY_BINDIR + StringTable.GetTextAt54Length2();
                    // The message includes both the key path and the value name.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, wkStr);
                    // Caught below, so callers only see false.
                    throw exc;
                }

                // The path is BINDIR, a StringTable separator, then the four MMK_CUTDLL_NAME parts
                // joined in order.
                szPath = sValue.ToString() + StringTable.GetTextAt1344Length2() + AbComConst.MMK_CUTDLL_NAME1
                    + AbComConst.MMK_CUTDLL_NAME2 + AbComConst.MMK_CUTDLL_NAME3 + AbComConst.MMK_CUTDLL_NAME4;
                // Cut info is loaded only when the DLL file is present.
                if (File.Exists(szPath))
                {
                    // カット情報読込み
                    propResourceIo.SetupPropRipCut(InitData.Instance.RegRLP);
                    // True means propRipCut was loaded from RegRLP.
                    rslt = true;
                }
                else
                {
                    // A missing DLL is not reported as an error.
                    rslt = false;
                }
            }
            catch (MiwsException be)
            {
                // Reports the key and value errors raised above.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // Used by both public license methods as the cut condition.
            return rslt;
        }

        /// <summary>
        /// プリント情報のチェックを行います。
        /// </summary>
        /// <returns></returns>
        private bool checkRipPrnInfo()
        {
            // Full path of the print DLL built from BINDIR.
            string szPath;            // ファイルパス
            // Error text for the missing-key and missing-value cases.
            string wkStr;             // 文字列
            // False when the DLL is missing or an error is reported.
            bool rslt = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt1296Length30());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // Used only when the DLL exists, to load propRipPrn.
                PropResourceIO propResourceIo = new PropResourceIO();           // プロパティ
                // Same key check as in checkRipCutInfo, with the same message texts.
                if (!NtComDllCtrl.IsExistKey(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP))
                {
                    // キー存在チェック失敗時
                    wkStr = StringTable.GetTextAt2786Length48() + InitData.Instance.RegRLP + StringTable.GetTextAt54Length2();
                    // The message embeds the key path.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, wkStr);
                    // Caught below, so callers only see false.
                    throw exc;
                }

                // Buffer for the BINDIR value.
                StringBuilder sValue = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                // Same BINDIR read as in the cut check; the two helpers do not share the result,
                // so it is read twice.
                if (NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_BINDIR, sValue) != AbComConst.NT_SUCCESS)
                {
                    // エントリ取得失敗時
                    wkStr = StringTable.GetTextAt2406Length48() + InitData.Instance.RegRLP + StringTable.GetTextAt6Length2()
                        + AbComConst.REG_KEY_BINDIR + StringTable.GetTextAt54Length2();
                    // The message includes the key path and the value name.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, wkStr);
                    // Caught below, so callers only see false.
                    throw exc;
                }

                // Same layout as the cut path, but with the four MMK_PRNDLL_NAME parts.
                szPath = sValue.ToString() + StringTable.GetTextAt1344Length2() + AbComConst.MMK_PRNDLL_NAME1
                    + AbComConst.MMK_PRNDLL_NAME2 + AbComConst.MMK_PRNDLL_NAME3 + AbComConst.MMK_PRNDLL_NAME4;
                // Print info is loaded only when the DLL file is present.
                if (File.Exists(szPath))
                {
                    // プリント情報読込み
                    propResourceIo.SetupPropRipPrn(InitData.Instance.RegRLP);
                    // True means propRipPrn was loaded, and chkRipPropInfo and
                    // chkRipPropInfoMatchesEnvInfo read that data.
                    rslt = true;
                }
                else
                {
                    // A missing DLL is not reported as an error.
                    rslt = false;
                }
            }
            catch (MiwsException be)
            {
                // Reports the key and value errors raised above.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // Used by both public license methods as the print condition.
            return rslt;
        }

        /// <summary>
        /// 環境情報をプリント・カット情報へ設定し、出力します。
        /// </summary>
        /// <returns></returns>
        private bool setRipPropInfo()
        {
            // Error text for a failed save.
            string wkStr;                                                   // 文字列
            // False if either save fails or anything throws.
            bool rslt = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt348Length34());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // Used to write both objects back under RegRLP.
                PropResourceIO propResourceIo = new PropResourceIO();           // プロパティ

                // プリント情報設定
                PropResource.propRipPrn.propAuthDate = PropResource.propCopyCat.propAuthDate;
                // Most print fields are copied from propCopyCat, so propCopyCat has to be loaded
                // first; EnsureLicenseState only calls this after its environment check has
                // passed.
                PropResource.propRipPrn.propCancelKey = PropResource.propCopyCat.propCancelKey;
                // The format version is set from the print object's own propMyFormatVersion, not
                // from propCopyCat.
                PropResource.propRipPrn.propFormatVersion = PropResource.propRipPrn.propMyFormatVersion;
                PropResource.propRipPrn.propLocaleID = PropResource.propCopyCat.propLocaleID;
                PropResource.propRipPrn.propPcID = PropResource.propCopyCat.propPcID;
                PropResource.propRipPrn.propProductNo = PropResource.propCopyCat.propProductNo;
                PropResource.propRipPrn.propRipVersion = PropResource.propCopyCat.propRipVersion;
                PropResource.propRipPrn.propSerialKey = PropResource.propCopyCat.propSerialKey;

                // カット情報設定
                PropResource.propRipCut.propCancelKey = PropResource.propCopyCat.propCancelKey;
                // Cut info only takes the cancel key from the environment; its format version also
                // comes from its own propMyFormatVersion.
                PropResource.propRipCut.propFormatVersion = PropResource.propRipCut.propMyFormatVersion;

                // プリント情報出力
                if (!propResourceIo.SavePropRipPrn(InitData.Instance.RegRLP))
                {
                    // プリント情報出力失敗時
                    wkStr = StringTable.GetTextAt1472Length88();
                    // Print info is saved first; if that save fails, the cut save below is
                    // skipped.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, wkStr);
                    // Caught below, so the result stays false.
                    throw exc;
                }

                // カット情報出力
                if (!propResourceIo.SavePropRipCut(InitData.Instance.RegRLP))
                {
                    // カット情報出力失敗時
                    wkStr = StringTable.GetTextAt2624Length88();
                    // If this save fails, the print info has already been saved.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, wkStr);
                    // Caught below, so the result stays false.
                    throw exc;
                }
                // True only after both saves succeeded.
                rslt = true;
            }
            catch (MiwsException be)
            {
                // Reports the save errors raised above.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // EnsureLicenseState does not check this value.
            return rslt;
        }

        /// <summary>
        /// プリント・カット情報が初期値のままかチェックを行います。
        /// </summary>
        /// <returns></returns>
        private bool chkRipPropInfo()
        {
            // True only if every field below passes.
            bool rslt = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt810Length30());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // 認証日
                if (PropResource.propRipPrn.propAuthDate != PropResource.propResourceDef.propAuthDate)
                {
                    // The first print field that differs from propResourceDef throws, so only that
                    // mismatch is reported and the later fields are not checked.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt208Length52());
                    throw exc;
                }

                // 解除キー
                if (PropResource.propRipPrn.propCancelKey != PropResource.propResourceDef.propCancelKey)
                {
                    // The print cancel key must still equal the default value.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt3346Length54());
                    throw exc;
                }

                // ロケールID
                if (PropResource.propRipPrn.propLocaleID != PropResource.propResourceDef.propLocaleID)
                {
                    // The print locale ID must still equal the default value.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt2270Length52());
                    throw exc;
                }

                // PCID
                if (PropResource.propRipPrn.propPcID != PropResource.propResourceDef.propPcID)
                {
                    // The print PC ID must still equal the default value.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt1674Length44());
                    throw exc;
                }

                // 製品番号
                if (PropResource.propRipPrn.propProductNo != PropResource.propResourceDef.propProductNo)
                {
                    // The print product number must still equal the default value.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt1174Length54());
                    throw exc;
                }

                // RIPバージョン
                if (PropResource.propRipPrn.propRipVersion != PropResource.propResourceDef.propRipVersion)
                {
                    // The print RIP version must still equal the default value.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt0Length56());
                    throw exc;
                }

                // シリアルキー
                if (PropResource.propRipPrn.propSerialKey != PropResource.propResourceDef.propSerialKey)
                {
                    // The print serial key must still equal the default value.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt2834Length54());
                    throw exc;
                }

                // カット解除キー
                if (PropResource.propRipCut.propCancelKey != PropResource.propResourceDef.propCancelKey
                    && PropResource.propRipCut.propCancelKey != PropResource.propCopyCat.propCancelKey)
                {
                    // The cut cancel key may equal either the default or the environment value; it
                    // fails only when it matches neither. For example, a key equal to
                    // propCopyCat's passes even though it is not the default.
                    exc.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt2106Length54());
                    throw exc;
                }
                // Format versions are not among the fields compared.
                rslt = true;
            }
            catch (MiwsException be)
            {
                // Each mismatch above is reported here, then false is returned.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // EnsureLicenseState uses this as the last condition of both repair cases.
            return rslt;
        }

        /// <summary>
        /// プリント・カット情報が環境情報と一致するかチェックを行います。
        /// </summary>
        /// <returns></returns>
        private bool chkRipPropInfoMatchesEnvInfo()
        {
            // Stays false if any comparison differs or something throws.
            bool rslt = false;

            // Named with this helper's own StringTable text.
            MiwsException exc = new MiwsException(this.m_cExeFullName + StringTable.GetTextAt3714Length4());
            try
            {
                // Entry log line; the finally block writes the matching exit line.
                exc.NtLogOut(1, StringTable.GetTextAt1104Length18());

                // Compares seven print fields and the cut cancel key with propCopyCat, but not the
                // format versions. A single difference, such as another PC ID, gives false; no
                // mismatch is reported here, because the caller raises the error.
                rslt = PropResource.propRipPrn.propAuthDate == PropResource.propCopyCat.propAuthDate
                    && PropResource.propRipPrn.propCancelKey == PropResource.propCopyCat.propCancelKey
                    && PropResource.propRipPrn.propLocaleID == PropResource.propCopyCat.propLocaleID
                    && PropResource.propRipPrn.propPcID == PropResource.propCopyCat.propPcID
                    && PropResource.propRipPrn.propProductNo == PropResource.propCopyCat.propProductNo
                    && PropResource.propRipPrn.propRipVersion == PropResource.propCopyCat.propRipVersion
                    && PropResource.propRipPrn.propSerialKey == PropResource.propCopyCat.propSerialKey
                    && PropResource.propRipCut.propCancelKey == PropResource.propCopyCat.propCancelKey;
            }
            catch (MiwsException be)
            {
                // A MiwsException raised while reading the shared objects is reported here.
                be.NtOutwithMode();
            }
            catch (System.Exception e)
            {
                // Other exceptions are shown with a dialog.
                exc.SetParameter(e.Message);
                exc.NtErrOutWithDialog();
            }
            finally
            {
                // Exit log line, written on every path.
                exc.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // ValidateLicenseState raises its error when this returns false, even if false came
            // from a caught exception.
            return rslt;
        }
        #endregion
    }
}
