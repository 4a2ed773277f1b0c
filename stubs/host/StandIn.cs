// Stand-in for the maker's programs that the launcher starts (LicenseManager.exe, ProgramDownload.exe,
// ProfileDownload.exe, PrintRip.exe, DwProgram.exe): it records its start in <temp folder>/launched.log
// (its file name, working folder and arguments, tab-separated) and exits 0.
using System;
using System.IO;
using System.Reflection;

class StandIn
{
    static int Main(string[] args)
    {
        File.AppendAllText(Path.Combine(Path.GetTempPath(), "launched.log"),
            Path.GetFileName(Assembly.GetEntryAssembly().Location) + "\t" + Environment.CurrentDirectory + "\t" + string.Join(" ", args) + "\n");
        return 0;
    }
}
