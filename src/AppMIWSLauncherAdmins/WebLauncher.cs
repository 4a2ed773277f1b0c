/*
 * Starts a program with a fixed file name from the launcher's base directory, passing the RLP and
 * web registry values as arguments. processStart returns true only when that process exits with
 * code 1.
 */
namespace App.Launcher {
    using TelriVik.Launcher;
    using TelriVikCom.Initialize;
    using TelriVikCom.MiwsExcept;
    using System;
    
    
    internal class WebLauncher : AbAppExecute {

        private string className;
        
        /// <summary>
        /// Set once by the static constructor and shared by every instance.
        /// </summary>
        private static string programFileName;
        
        public override bool processStart() {
            return this.StartWebProgram();
        }
        
        public WebLauncher() {
            this.className = StringTable.GetTextAt480Length26();
        }
        
        static WebLauncher() {
            programFileName = StringTable.GetTextAt2454Length36();
        }
        
        /// <summary>
        /// Builds the path and arguments, then runs the process with no working directory. Any
        /// exception is reported and leaves exitCode at 0, so the method returns false.
        /// </summary>
        private bool StartWebProgram() {
            string programPath;
            string arguments;
            int exitCode = 0;
            MiwsException exception = new MiwsException(this.className + StringTable.GetTextAt3672Length28());
            try {
                exception.NtLogOut(1, StringTable.GetTextAt1104Length18());
                programPath = LaunchSettings.GetInstance().GetBaseDirectory() + StringTable.GetTextAt3468Length10() + WebLauncher.programFileName;
                arguments = string.Format(LaunchSettings.RlpRegistryFormat, InitData.Instance.ArgRegRLP) + string.Format(LaunchSettings.WebRegistryFormat, InitData.Instance.ArgRegWeb);
                exitCode = this.RunProcess(programPath, arguments, null, false, false);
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
            if ((exitCode != 1)) {
                return false;
            }
            return true;
        }
    }
}
