/*
 * Starts the client application: it opens a console log file, initializes through AppInitializer
 * with the command-line arguments, then runs initialization, two license steps and registry
 * loading in that order. Next it creates an executor through ExecutorFactory, initializes it and
 * starts it. Any failed step stops the sequence by throwing. The log-file and argument steps throw
 * a plain Exception, which is shown in a message box. The later steps throw one shared
 * MiwsException set to error-dialog mode. The finally block finishes the executor if one was
 * created, then pauses.
 */
using TelriVikCom.ComConst;
using TelriVikCom.ConsoleLog;
using TelriVikCom.Initialize;
using TelriVikCom.Localize;
using TelriVikCom.MiwsExcept;
using TelriVik.Launcher;
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

namespace App.Launcher {

    internal class Program {

        private static void Main(string[] args) {

            AppInitializer initializer = null;
            ExecutorFactory factory = null;
            AbAppExecute executor = null;
            ConsoleSetting consoleSetting = null;
            string message;
            // One MiwsException is built in advance, labelled with this class and method name, and
            // reused by every later failure path; SetParameter fills in its mode and message just
            // before it is thrown.
            MiwsException exception = new MiwsException(MethodBase.GetCurrentMethod().DeclaringType.Name
                                              + StringTable.GetMemberSeparator()
                                              + MethodBase.GetCurrentMethod().Name
                                              + StringTable.GetTextAt54Length2());
            try {
                // Start Console for Standard IO log.
                consoleSetting = new ConsoleSetting();
                // A false result throws a plain Exception, so the second catch shows it with
                // MessageBox rather than through MiwsException output.
                if (consoleSetting.SetLogFile(AbComConst.NT_LOG_ST_LANC) == false) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt3658Length14());
                    throw new Exception(message);
                }

                // Execute Client Application Start.
                initializer = new AppInitializer();

                initializer.setModuleName();
                // The initializer is stored in the InitData singleton's LogOutInstance before the
                // arguments are processed.
                InitData.Instance.LogOutInstance = initializer;

                if (initializer.ArgNativeInitilize(AbComConst.NT_LOG_ST_LANC, args) == false) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt524Length26());
                    throw new Exception(message);
                }

                // Writes a level-1 log entry once the log file and arguments are ready.
                exception.NtLogOut(1, StringTable.GetTextAt88Length54());

                // Client Application Initialize.
                if (initializer.InitilizeClientApp() == false) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt3284Length26());
                    exception.SetParameter(MiwsException.OUT_MODE_ERRDIALG, message);
                    throw exception;
                }

                // The license is first ensured and then validated; either step returning false
                // ends startup with an error dialog.
                if (initializer.EnsureLicenseState() == false) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt2712Length26());
                    exception.SetParameter(MiwsException.OUT_MODE_ERRDIALG, message);
                    throw exception;
                }

                if (initializer.ValidateLicenseState() == false) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt2216Length26());
                    exception.SetParameter(MiwsException.OUT_MODE_ERRDIALG, message);
                    throw exception;
                }

                if (initializer.LoadRegistrySettings() == false) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt1846Length24());
                    exception.SetParameter(MiwsException.OUT_MODE_ERRDIALG, message);
                    throw exception;
                }

                // AbAppExecute Instance Create.
                factory = new ExecutorFactory();
                executor = factory.CreateExecutor();
                // A null executor aborts here, so initializeApp and processStart are never called
                // on null.
                if (executor == null) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt1260Length36());
                    exception.SetParameter(MiwsException.OUT_MODE_ERRDIALG, message);
                    throw exception;
                }

                // Client Application Execute method.
                if (executor.initializeApp() == false) {

                    message = string.Format(PropLocalize.propMessage.getString(StringTable.GetTextAt1158Length16()), StringTable.GetTextAt778Length32());
                    exception.SetParameter(MiwsException.OUT_MODE_ERRDIALG, message);
                    throw exception;
                }

                // processStart runs only after initializeApp has returned true.
                executor.processStart();

                exception.NtLogOut(1, StringTable.GetTextAt142Length50());
            } catch (MiwsException miwsException) {
                // The exception writes its output according to the mode that SetParameter set.
                miwsException.NtOutwithMode();

            } catch (Exception otherException) {
                MessageBox.Show(otherException.Message, StringTable.GetTextAt868Length10(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            } finally {

                // processFinish runs on success and on failure, but only when the factory has
                // already produced an executor; failures before that point skip it.
                if (executor != null) {
                    executor.processFinish();
                }

                // Waits one second before Main returns, on every path.
                Thread.Sleep(1000);
            }
        }
    }
}
