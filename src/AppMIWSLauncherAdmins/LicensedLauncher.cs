/*
 * Launches a named program after a license check, through two calls that must come in order:
 * initializeApp, then processStart. initializeApp splits the batch argument string into a program
 * name and the remaining arguments, and prepares three property resources. It also stores a
 * show-progress flag in the LaunchSettings singleton, taken from the license result. processStart
 * reads that flag, and when it is false runs a LicenseExecutor and repeats the resource setup. It
 * then either unpacks an update archive found in the base directory and hands off to
 * ProgramExecutor, or builds a command line and runs the named program directly.
 */
namespace App.Launcher {
    using TelriVik.Launcher;
    using TelriVikCom.Archive;
    using TelriVikCom.ComConst;
    using TelriVikCom.Initialize;
    using TelriVikCom.License.Confirm;
    using TelriVikCom.MiwsExcept;
    using TelriVikCom.NtComDll;
    using TelriVikCom.Properties.Resource;
    using TelriVikCom.RegFile;
    using System;
    using System.IO;
    using System.Text;
    
    
    internal partial class LicensedLauncher : AbAppExecute {
        
        /// <summary>
        /// Prefix for every MiwsException message this class creates, so each log line names the
        /// class and the method.
        /// </summary>
        private string className;
        
        /// <summary>
        /// Filled by CheckEnvironment from the split batch arguments and read by StartProgram, so
        /// initializeApp must run before processStart or this stays null.
        /// </summary>
        private string programName;
        
        /// <summary>
        /// Arguments left after the program-name entry is removed; null when no other part
        /// remained.
        /// </summary>
        private string programArguments;
        
        /// <summary>
        /// When false, CheckEnvironment skips ConfirmLicense.IsLicense and stores the show-progress
        /// flag as true, as if the license were confirmed.
        /// </summary>
        private bool licenseCheck;
        
        public LicensedLauncher() {
            this.className = StringTable.GetTextAt2566Length18();
            this.licenseCheck = true;
        }
        
        /// <summary>
        /// licenseCheck is set to true and then overwritten, so the parameter alone decides whether
        /// the license is checked.
        /// </summary>
        public LicensedLauncher(bool pr_licenseCheck) {
            this.className = StringTable.GetTextAt2566Length18();
            this.licenseCheck = true;
            this.licenseCheck = pr_licenseCheck;
        }
        
        public override bool initializeApp() {
            return this.CheckEnvironment();
        }

        /// <summary>
        /// Splits the argument string into parts, pulls out the value of the part whose key matches
        /// a fixed token as exeName, and rejoins every other part as otherArguments. Returns true
        /// only when the split ran without an exception.
        /// </summary>
        private bool SplitArguments(string arguments, out string exeName, out string otherArguments) {
            bool result = false;
            int count = 0;
            string[] separators = {
                StringTable.GetTextAt6Length2()
            };
            string[] keySeparators = {
                StringTable.GetTextAt24Length2()
            };
            string foundName = null;
            string remainingArguments = null;
            // Each method here follows one pattern: a MiwsException tagged with the class and
            // method name logs entry and exit. Deliberate throws go to NtOutwithMode, and any
            // other exception is wrapped with its message and shown in a dialog.
            MiwsException exception = new MiwsException(this.className + StringTable.GetTextAt2076Length30());
            try {
                exception.NtLogOut(1, StringTable.GetTextAt1104Length18());
                // StringSplitOptions.None keeps empty entries, so consecutive separators give
                // empty parts that are passed through into remaining.
                string[] parts = arguments.Split(separators, StringSplitOptions.None);
                // Sized for the case where no part is the program-name entry; count tracks how
                // many slots are actually filled.
                string[] remaining = new string[parts.Length];
                int index;
                for (index = 0; (index < parts.Length); index = (index + 1)) {
                    // A limit of 2 splits only at the first key separator, so a value may itself
                    // contain that separator. If several parts carry the key, the last one wins.
                    string[] keyValue = parts[index].Split(keySeparators, 2, StringSplitOptions.None);
                    if ((keyValue[0] == StringTable.GetTextAt1326Length4())) {
                        foundName = keyValue[1];
                    }
                    else {
                        remaining[count] = parts[index];
                        count = (count + 1);
                    }
                }
                // Example: three parts where only the middle one has the matching key give
                // foundName equal to its value and count 2, and the first and third parts are
                // rejoined. With no parts left, remainingArguments stays null.
                if ((count > 0)) {
                    remainingArguments = string.Join(StringTable.GetTextAt6Length2(), remaining);
                }
                result = true;
            }
            catch (MiwsException ex) {
                ex.NtOutwithMode();
            }
            catch (Exception ex) {
                exception.SetParameter(ex.Message);
                exception.NtErrOutWithDialog();
            }
            finally {
                // Assigned in finally so both out values are set even after a caught exception;
                // each stays null when nothing was found.
                exeName = foundName;
                otherArguments = remainingArguments;
                exception.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            return result;
        }
        
        /// <summary>
        /// Extracts the archive into a fixed folder under the system temp path and records the
        /// archive path in LaunchSettings. Returns true only when extraction succeeded.
        /// </summary>
        private bool UnpackArchive(string archivePath) {
            bool result = false;
            MiwsException exception = new MiwsException(this.className + StringTable.GetTextAt2044Length32());
            try {
                exception.NtLogOut(1, StringTable.GetTextAt1104Length18());
                string unzipFolder = Path.GetTempPath() + AbComConst.UNZIP_TEMP_FOLDER;
                if (Directory.Exists(unzipFolder)) {
                    // Clearing the folder first keeps the extraction from mixing with files left
                    // by an earlier run.
                    Directory.Delete(unzipFolder, true);
                }
                if ((RLArchive.UnCompress_rlarp(archivePath, unzipFolder) == false)) {
                    string message = string.Format(StringTable.GetTextAt1792Length54(), archivePath, unzipFolder);
                    exception.SetParameter(MiwsException.OUT_MODE_ERROUT, message);
                    // The prepared exception goes to the MiwsException catch below, which reports
                    // it in the error-output mode set above; result stays false.
                    throw exception;
                }
                LaunchSettings.GetInstance().SetTempFilePath(archivePath);
                result = true;
            }
            catch (MiwsException ex) {
                ex.NtOutwithMode();
            }
            catch (Exception ex) {
                exception.SetParameter(ex.Message);
                exception.NtErrOutWithDialog();
            }
            finally {
                exception.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            return result;
        }
        
        private bool HasUpdateArchive() {
            bool result = false;
            MiwsException exception = new MiwsException(this.className + StringTable.GetTextAt3832Length34());
            try {
                exception.NtLogOut(1, StringTable.GetTextAt1104Length18());
                // Searches only the base directory with a fixed pattern. GetFiles does not
                // guarantee order, so with several matches which one is unpacked is not fixed, and
                // the rest are ignored.
                string[] archives = Directory.GetFiles(LaunchSettings.GetInstance().GetBaseDirectory(), StringTable.GetTextAt3866Length14());
                if ((archives.Length > 0)) {
                    // True only when a match exists and unpacking succeeded. With no match, result
                    // stays false and StartProgram launches the program directly.
                    result = this.UnpackArchive(archives[0]);
                }
            }
            catch (MiwsException ex) {
                ex.NtOutwithMode();
            }
            catch (Exception ex) {
                exception.SetParameter(ex.Message);
                exception.NtErrOutWithDialog();
            }
            finally {
                exception.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            return result;
        }
        
        /// <summary>
        /// Removes the temp extraction folder before a direct launch, so no extracted files from an
        /// earlier update run remain. Failures are reported but not returned, so the launch goes on
        /// regardless.
        /// </summary>
        private void PrepareExecute() {
            MiwsException exception = new MiwsException(this.className + StringTable.GetTextAt3880Length30());
            try {
                exception.NtLogOut(1, StringTable.GetTextAt1104Length18());
                string unzipFolder = Path.GetTempPath() + AbComConst.UNZIP_TEMP_FOLDER;
                if (Directory.Exists(unzipFolder)) {
                    Directory.Delete(unzipFolder, true);
                }
            }
            catch (MiwsException ex) {
                ex.NtOutwithMode();
            }
            catch (Exception ex) {
                exception.SetParameter(ex.Message);
                exception.NtErrOutWithDialog();
            }
            finally {
                exception.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
        }
        
        /// <summary>
        /// Fills a 256-character buffer from the native library and prefixes the text with a fixed
        /// token. StartProgram places the result in the command line it builds.
        /// </summary>
        private void GetArgumentKey(ref string argumentKey) {
            StringBuilder keyBuilder = new StringBuilder(256);
            NtComDllCtrl.GetRlArgKey(keyBuilder);
            argumentKey = string.Concat(StringTable.GetTextAt840Length6(), keyBuilder);
        }
        
        /// <summary>
        /// Runs during initializeApp and stores the program name and arguments. It sets up the
        /// three property resources, where the first failure stops the remaining steps and the
        /// license step, and it decides the show-progress flag.
        /// </summary>
        private bool CheckEnvironment() {
            bool pr_ret = false;
            PropResourceIO resourceIO = new PropResourceIO();
            string exeName;
            string exeArguments;
            MiwsException exception = new MiwsException(this.className + StringTable.GetTextAt2186Length30());
            try {
                exception.NtLogOut(1, StringTable.GetTextAt1104Length18());
                // programName may be null here if no part carried the program-name key.
                this.SplitArguments(InitData.Instance.ArgBat, out exeName, out exeArguments);
                this.programName = exeName;
                this.programArguments = exeArguments;
                if ((resourceIO.SetupPropCopyCat() == false)) {
                    exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt1560Length114());
                    throw exception;
                }
                if ((resourceIO.SetupPropRipPrn(InitData.Instance.RegRLP) == false)) {
                    exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt3544Length114());
                    throw exception;
                }
                if ((resourceIO.SetupPropRipCut(InitData.Instance.RegRLP) == false)) {
                    exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt1870Length114());
                    throw exception;
                }
                ConfirmLicense confirmLicense = new ConfirmLicense();
                // With checking on, the flag mirrors IsLicense, so a false result makes
                // StartProgram run LicenseExecutor first.
                if (this.licenseCheck) {
                    LaunchSettings.GetInstance().SetShowProgress(confirmLicense.IsLicense());
                }
                else {
                    LaunchSettings.GetInstance().SetShowProgress(true);
                }
                pr_ret = true;
            }
            catch (MiwsException ex) {
                ex.NtOutwithMode();
            }
            catch (Exception ex) {
                exception.SetParameter(ex.Message);
                exception.NtErrOutWithDialog();
            }
            finally {
                exception.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            return pr_ret;
        }
        
        public override bool processStart() {
            return this.StartProgram();
        }
        
        /// <summary>
        /// Returns true only when the directly launched program reported exit code 1. Any failed
        /// step throws into the catch blocks and leaves exitCode at 0.
        /// </summary>
        private bool StartProgram() {
            string programPath;
            string arguments;
            string workingDirectory;
            string argumentKey = null;
            int exitCode = 0;
            AbAppExecute licenseExecutor = null;
            ProgramExecutor programExecutor = null;
            PropResourceIO resourceIO;
            RegFileAccess regFileAccess = null;
            OperatingSystem osInfo = null;
            MiwsException exception = new MiwsException(this.className + StringTable.GetTextAt3672Length28());
            try {
                exception.NtLogOut(1, StringTable.GetTextAt1104Length18());
                osInfo = Environment.OSVersion;
                // The flag is false when CheckEnvironment's license check returned false.
                // LicenseExecutor must succeed, and then the resources are prepared again before
                // anything is launched.
                if ((LaunchSettings.GetInstance().GetShowProgress() == false)) {
                    licenseExecutor = new LicenseExecutor();
                    if ((licenseExecutor.processStart() == false)) {
                        exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt3400Length32());
                        throw exception;
                    }
                    resourceIO = new PropResourceIO();
                    if ((resourceIO.SetupPropCopyCat() == false)) {
                        exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt1560Length114());
                        throw exception;
                    }
                    if ((resourceIO.SetupPropRipPrn(InitData.Instance.RegRLP) == false)) {
                        exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt2888Length114());
                        throw exception;
                    }
                    if ((resourceIO.SetupPropRipCut(InitData.Instance.RegRLP) == false)) {
                        exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt846Length114());
                        throw exception;
                    }
                }
                // An update archive takes priority: when one unpacks, ProgramExecutor runs and the
                // named program is not started here.
                if (this.HasUpdateArchive()) {
                    programExecutor = new ProgramExecutor();
                    if ((programExecutor.initializeApp() == false)) {
                        exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt3090Length52());
                        throw exception;
                    }
                    if ((programExecutor.processStart() == false)) {
                        exception.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetTextAt3090Length52());
                        throw exception;
                    }
                }
                else {
                    // The program and its working directory both sit in a fixed subfolder of the
                    // rip directory.
                    this.PrepareExecute();
                    programPath = LaunchSettings.GetInstance().GetRipDirectory() + StringTable.GetTextAt3468Length10() + this.programName;
                    workingDirectory = LaunchSettings.GetInstance().GetRipDirectory() + StringTable.GetTextAt3468Length10();
                    this.GetArgumentKey(ref argumentKey);
                    // Layout: own arguments, separator, registry argument, argument key,
                    // separator; string.Concat treats a null programArguments as empty.
                    string[] parts = new string[5];
                    parts[0] = this.programArguments;
                    parts[1] = StringTable.GetTextAt6Length2();
                    parts[2] = string.Format(LaunchSettings.RlpRegistryFormat, InitData.Instance.ArgRegRLP);
                    parts[3] = argumentKey;
                    parts[4] = StringTable.GetTextAt6Length2();
                    arguments = string.Concat(parts);
                    regFileAccess = new RegFileAccess();
                    // The group argument appended last depends on the mode. Rip-exe mode uses the
                    // admin group on Windows version 5.1, and otherwise uses admin only when
                    // IsAdmin is true. Printer-manager mode always uses admin, and every other
                    // mode uses users.
                    if ((InitData.Instance.ModeMiws == AbComConst.MODE_RIPEXE)) {
                        if (((osInfo.Version.Major == 5) 
                                    && (osInfo.Version.Minor == 1))) {
                            arguments = arguments + string.Format(LaunchSettings.GroupFormat, AbComConst.RLP_ARG_G_ADMIN);
                        }
                        else {
                            if (regFileAccess.IsAdmin()) {
                                arguments = arguments + string.Format(LaunchSettings.GroupFormat, AbComConst.RLP_ARG_G_ADMIN);
                            }
                            else {
                                arguments = arguments + string.Format(LaunchSettings.GroupFormat, AbComConst.RLP_ARG_G_USERS);
                            }
                        }
                    }
                    else {
                        if ((InitData.Instance.ModeMiws == AbComConst.MODE_PRINTERMANAGER)) {
                            arguments = arguments + string.Format(LaunchSettings.GroupFormat, AbComConst.RLP_ARG_G_ADMIN);
                        }
                        else {
                            arguments = arguments + string.Format(LaunchSettings.GroupFormat, AbComConst.RLP_ARG_G_USERS);
                        }
                    }
                    exitCode = this.RunProcess(programPath, arguments, workingDirectory, false, true);
                }
            }
            catch (MiwsException ex) {
                ex.NtOutwithMode();
            }
            catch (Exception ex) {
                exception.SetParameter(ex.Message);
                exception.NtErrOutWithDialog();
            }
            finally {
                // processFinish runs whenever a ProgramExecutor was created, even if its
                // initializeApp or processStart failed.
                if ((programExecutor != null)) {
                    programExecutor.processFinish();
                }
                exception.NtLogOut(1, StringTable.GetTextAt192Length16());
            }
            // Exit code 1 is the only success value; 0, the initial value, remains whenever
            // RunProcess is not reached or an error was caught.
            if ((exitCode != 1)) {
                return false;
            }
            return true;
        }
    }
}
