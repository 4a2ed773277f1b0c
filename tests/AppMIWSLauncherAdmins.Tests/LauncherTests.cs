using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using App.Launcher;
using TelriVik.Launcher;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AppMIWSLauncherAdmins.Tests
{
    // The launcher's jobs against the stand-in install of stubs/host, laid out once in a temp folder.
    public class LauncherTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "launcher-tests-" + Guid.NewGuid().ToString("N"));
        static readonly string Web = Dir + "/web", Rip = Dir + "/rip", Launched = Dir + "/tmp/launched.log";
        static readonly string Launcher = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppMIWSLauncherAdmins.exe");

        /// <summary>
        /// Runs once before any test. It walks up from the test binaries to the folder holding
        /// stubs/host/host.sh and waits for that script to fill Dir. The variables set afterwards
        /// are inherited by the programs started later: MONO_REGISTRY_PATH keeps the registry files
        /// under Dir/registry, and TMPDIR moves Path.GetTempPath so launched.log lands at Launched.
        /// </summary>
        static LauncherTests()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(root + "/stubs/host/host.sh")) root = Path.GetDirectoryName(root);
            Process.Start(new ProcessStartInfo("bash", root + "/stubs/host/host.sh " + Dir) { UseShellExecute = false }).WaitForExit();
            Directory.CreateDirectory(Dir + "/tmp");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Dir + "/registry");
            Environment.SetEnvironmentVariable("TMPDIR", Dir + "/tmp");   // the started programs' launched.log
        }

        /// <summary>
        /// xUnit builds a new instance for each test. Each test therefore starts with empty print
        /// and cut information files, which PropResourceIO reads as all fields empty, and with no
        /// launched.log.
        /// </summary>
        public LauncherTests()
        {
            File.WriteAllText(Rip + "/bin/MmkPrnInfo.dll", "");
            File.WriteAllText(Rip + "/bin/MmkCutInfo.dll", "");
            File.Delete(Launched);
        }

        // Program.Main's start-up checks, then the executor of the mode
        static AbAppExecute Start(params string[] args)
        {
            AppInitializer initializer = new AppInitializer();
            initializer.setModuleName();
            InitData.Instance.LogOutInstance = initializer;
            Assert.True(initializer.ArgNativeInitilize(AbComConst.NT_LOG_ST_LANC, args));
            Assert.True(initializer.InitilizeClientApp());
            Assert.True(initializer.EnsureLicenseState());
            Assert.True(initializer.ValidateLicenseState());
            Assert.True(initializer.LoadRegistrySettings());
            AbAppExecute executor = new ExecutorFactory().CreateExecutor();
            Assert.True(executor.initializeApp());
            return executor;
        }

        // the stand-in's record: program, working folder, arguments
        static string[] LaunchedLine(string program)
        {
            // Tries up to 200 times with 100 ms after each miss, about 20 seconds, because started
            // programs write their record on their own time. The program's first line is split
            // into its three fields.
            for (int i = 0; i < 200; i++, Thread.Sleep(100))
            {
                string line = File.Exists(Launched) ? File.ReadAllLines(Launched).FirstOrDefault(l => l.StartsWith(program)) : null;
                if (line != null) return line.Split('\t');
            }
            throw new Exception(program + " was not started");
        }

        [Fact]
        public void ArgumentsAreParsedAndAMissingModeIsRefused()
        {
            AppInitializer initializer = new AppInitializer();
            Assert.True(initializer.ArgNativeInitilize("t", new[] { "/m:ripexe", "/r:RLP2", "/b:/e:PrintRip.exe /o:1" }));
            Assert.Equal("ripexe", InitData.Instance.ModeMiws);
            Assert.Equal(@"SOFTWARE\TelriVik\RLP2", InitData.Instance.RegRLP);
            Assert.Equal(@"SOFTWARE\TelriVik\MIWS", InitData.Instance.RegWeb);
            Assert.Equal("/e:PrintRip.exe /o:1", InitData.Instance.ArgBat);
            // After parsing alone, only the given /r: yields a value, "/r:RLP2 ", while the absent
            // /w: yields an empty string. The /b: value keeps its colons because only the first
            // three characters are cut off.
            Assert.Equal("/r:RLP2 ", LaunchSettings.GetInstance().GetRlpRegistryValue());
            Assert.Equal("", LaunchSettings.GetInstance().GetWebRegistryValue());
            Assert.False(initializer.ArgNativeInitilize("t", new[] { "/r:RLP" }));
            // A bare word fails the shape check, which needs '/', a letter and ':' as the first
            // three characters.
            Assert.False(initializer.ArgNativeInitilize("t", new[] { "/m:ripexe", "ripexe" }));
        }

        [Fact]
        public void LicenseManagerIsWaitedForAndItsRefusalFails()
        {
            AbAppExecute executor = Start("/m:license");
            Assert.False(executor.processStart());
            Assert.Equal(new[] { "LicenseManager.exe", Environment.CurrentDirectory, "/r:RLP /w:MIWS" }, LaunchedLine("LicenseManager.exe"));
        }

        [Fact]
        public void LicenseManagerWritingMuchOutputIsWaitedFor()
        {
            string manager = Web + "/LicenseManager.exe";
            File.Move(manager, Dir + "/LicenseManager.standin");
            try
            {
                // The script writes 200000 bytes to standard output, more than a pipe buffer
                // usually holds. The 30-second wait turns a launcher blocked on that output into a
                // failure instead of a hang.
                File.WriteAllText(manager, "#!/bin/sh\nhead -c 200000 /dev/zero\n");
                Process.Start("chmod", "+x " + manager).WaitForExit();
                AbAppExecute executor = Start("/m:license");
                Assert.True(Task.Run(() => executor.processStart()).Wait(30000), "the launcher hangs");
            }
            finally
            {
                File.Delete(manager);
                File.Move(Dir + "/LicenseManager.standin", manager);
            }
        }

        [Theory]
        [InlineData("programdl", "ProgramDownload.exe", false)]
        [InlineData("profiledl", "ProfileDownload.exe", true)]
        public void DownloadsStartInTheirFolders(string mode, string program, bool inWebFolder)
        {
            string here = Environment.CurrentDirectory;
            Assert.True(Start("/m:" + mode).processStart());
            // The current folder is set back here, since later tests compare against it.
            Environment.CurrentDirectory = here;
            Assert.Equal(new[] { program, inWebFolder ? Web : here, "/r:RLP /w:MIWS" }, LaunchedLine(program));
        }

        [Theory]
        [InlineData("printermanager", "admin")]
        [InlineData("profilemanager", "users")]
        public void ManagersStartTheRipProgramWithTheirGroup(string mode, string group)
        {
            Assert.True(Start("/m:" + mode, "/b:/e:PrintRip.exe /o:1").processStart());
            string[] line = LaunchedLine("PrintRip.exe");
            Assert.Equal(Rip, line[1]);
            // The RIP program starts in the RIP folder with the rest of the /b: value, then /r:, a
            // /k: key and the mode's group. " +" allows any number of spaces before /r:.
            Assert.Matches("^/o:1 +/r:RLP /k:\\w+ /g:" + group + "$", line[2]);
        }

        [Fact]
        public void RipStartIsRefusedWithoutALicence()
        {
            Assert.False(Start("/m:ripexe", "/b:/e:PrintRip.exe /o:1").processStart());
            LaunchedLine("LicenseManager.exe");
            // Gives any PrintRip start a further second to appear before checking that it is
            // absent.
            Thread.Sleep(1000);
            Assert.DoesNotContain("PrintRip.exe", File.ReadAllText(Launched));
        }

        // the launcher itself: ProgramExecutor passes its own path, which only the program has
        static void RunLauncher()
        {
            Process launcher = Process.Start(new ProcessStartInfo(Launcher, "/m:printermanager \"/b:/e:PrintRip.exe /o:1\"") { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is read to its end before WaitForExit, so a launcher with much error
            // output cannot block on a full pipe.
            string err = launcher.StandardError.ReadToEnd();
            launcher.WaitForExit();
            Assert.True(launcher.ExitCode == 0, err);
        }

        [Fact]
        public void UpdateArchiveStartsTheDownloaderThenItsFolderIsRemoved()
        {
            using (ZipArchive zip = ZipFile.Open(Web + "/update.rlarp", ZipArchiveMode.Create))
                zip.CreateEntryFromFile(Dir + "/DwProgram.exe", "DwProgram.exe");
            // The first run starts the downloader from the unpacked archive, removes update.rlarp
            // and keeps the unpacked copy. The second run has no archive, so it starts PrintRip
            // and removes MIWSUnzip.
            RunLauncher();
            Assert.Equal("/m:ripexe /b:/e:PrintRip.exe /o:1 /p:" + Rip + " /c:config.xml /l:" + Launcher, LaunchedLine("DwProgram.exe")[2]);
            Assert.False(File.Exists(Web + "/update.rlarp"));
            Assert.True(File.Exists(Dir + "/tmp/MIWSUnzip/DwProgram.exe"));

            RunLauncher();
            LaunchedLine("PrintRip.exe");
            Assert.False(Directory.Exists(Dir + "/tmp/MIWSUnzip"));
        }

        [Fact]
        public void FreshPrintAndCutInformationTakeTheEnvironmentInformation()
        {
            Start("/m:printermanager");
            // The emptied files now hold the keys of the environment information that host.sh lays
            // out.
            Assert.Contains("SerialKey=SN-1234-5678", File.ReadAllText(Rip + "/bin/MmkPrnInfo.dll"));
            Assert.Contains("CancelKey=C0FFEE", File.ReadAllText(Rip + "/bin/MmkCutInfo.dll"));
        }

        [Fact]
        public void DisagreeingLicenceInformationIsRefused()
        {
            Start("/m:printermanager");
            File.WriteAllText(Rip + "/bin/MmkPrnInfo.dll", File.ReadAllText(Rip + "/bin/MmkPrnInfo.dll").Replace("SN-1234-5678", "SN-0000"));
            // A fresh AppInitializer reads the files again, and the changed serial key no longer
            // matches.
            Assert.False(new AppInitializer().ValidateLicenseState());
        }

        [Fact]
        public void InstallFoldersComeFromTheRegistry()
        {
            AppInitializer initializer = new AppInitializer();
            initializer.ArgNativeInitilize("t", new[] { "/m:programdl", "/w:NONE" });
            // A missing MIWS key makes loading fail, while a missing RLP key leaves only the RIP
            // folder null. Each parse resets both key names, so the second call uses MIWS again.
            Assert.False(initializer.LoadRegistrySettings());
            initializer.ArgNativeInitilize("t", new[] { "/m:programdl", "/r:NONE" });
            Assert.True(initializer.LoadRegistrySettings());
            Assert.Equal(Web, LaunchSettings.GetInstance().GetBaseDirectory());
            Assert.Null(LaunchSettings.GetInstance().GetRipDirectory());
        }

        [Theory]
        [InlineData("license", typeof(LicenseExecutor))]
        [InlineData("programdl", typeof(WebLauncher))]
        [InlineData("profiledl", typeof(WebExecutor))]
        [InlineData("ripexe", typeof(LicensedLauncher))]
        [InlineData("printermanager", typeof(LicensedLauncher))]
        [InlineData("profilemanager", typeof(LicensedLauncher))]
        [InlineData("aglicensepage", typeof(StartupLauncher))]
        [InlineData("unknown", null)]
        public void FactoryGivesTheExecutorOfTheMode(string mode, Type type)
        {
            new AppInitializer().ArgNativeInitilize("t", new[] { "/m:" + mode });
            Assert.Equal(type, new ExecutorFactory().CreateExecutor()?.GetType());
        }
    }
}
