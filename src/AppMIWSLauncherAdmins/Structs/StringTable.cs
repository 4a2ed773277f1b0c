/*
 * Holds the launcher's fixed texts: log titles, status and error messages, command-line argument
 * formats, program and file names, and type names. Each text comes from a parameterless static
 * method that returns a literal and keeps no state, so calls can come in any order. Callers join
 * or format the texts themselves. Several texts recur under different methods, such as "." three
 * times and "/" twice, so changing one method's text leaves its twins as they were.
 */
namespace App.Launcher {

    //----------------------------------------------------------------------------
    //【文字列テーブル】
    //----------------------------------------------------------------------------
    internal static class StringTable {
        /// <summary>
        /// The texts below that begin with "." carry this separator already. Joining
        /// "AppInitializer" with ".LoadRegistrySettings" therefore needs nothing added between
        /// them.
        /// </summary>
        internal static string GetMemberSeparator() { return "."; }
        /// <summary>
        /// This message and its like (AuthDate, ProductNo, PcID, LocaleID, SerialKey, CancelKey)
        /// name fields listed in PropResourceData.Names. Renaming a field there leaves these texts
        /// unchanged.
        /// </summary>
        internal static string GetTextAt0Length56() { return "The print information's RipVersion is not the default."; }
        internal static string GetTextAt6Length2() { return " "; }
        internal static string GetTextAt24Length2() { return ":"; }
        internal static string GetTextAt54Length2() { return "."; }
        internal static string GetTextAt88Length54() { return "Arguments accepted."; }
        internal static string GetTextAt142Length50() { return "The launcher has finished."; }
        internal static string GetTextAt192Length16() { return "End"; }
        internal static string GetTextAt208Length52() { return "The print information's AuthDate is not the default."; }
        /// <summary>
        /// The quoted formats (/l:, /p:, /b:) keep a value holding spaces, such as a folder path,
        /// as one argument for the started program. Each format ends with a space, so formatted
        /// pieces can be joined directly. The receiving program's argument parsing drops the
        /// quotes, which is why the tests see /p:&lt;folder&gt; without them.
        /// </summary>
        internal static string GetTextAt260Length18() { return "/l:\"{0}\" "; }
        internal static string GetTextAt278Length20() { return "config.xml"; }
        internal static string GetTextAt298Length2() { return "."; }
        /// <summary>
        /// The texts starting with "." are member names for log titles. Joined to a class-name
        /// text, they give the "Class.method" form that MiwsException takes as its title, just as
        /// AbAppInitialize builds logName + ".ArgNativeInitilize".
        /// </summary>
        internal static string GetTextAt348Length34() { return ".setRipPropInfo"; }
        /// <summary>
        /// The unquoted formats (/m:, /r:, /w:, /g:, /c:) suit values without spaces. For example,
        /// "/r:{0} " formatted with "RLP2" gives "/r:RLP2 " with its trailing space, which is what
        /// the tests expect from GetRlpRegistryValue.
        /// </summary>
        internal static string GetTextAt382Length14() { return "/m:{0} "; }
        internal static string GetTextAt396Length30() { return ".execDcLogCtlCheckSerial"; }
        internal static string GetTextAt426Length30() { return ".checkRipCutInfo"; }
        internal static string GetTextAt456Length24() { return ".RunProcess"; }
        internal static string GetTextAt480Length26() { return "WebLauncher"; }
        internal static string GetTextAt506Length18() { return "/p:\"{0}\" "; }
        /// <summary>
        /// The lower-case phrases like this one fit the {0} of the "LauncherError" message.
        /// Formatting gives "The launcher could not go on: the arguments are not valid.".
        /// </summary>
        internal static string GetTextAt524Length26() { return "the arguments are not valid"; }
        internal static string GetTextAt632Length62() { return "DwProgram.exe was not found in the unpacked update."; }
        /// <summary>
        /// This text has the form of a ResourceManager base name. It must equal the embedded
        /// resource's name for a lookup to find anything.
        /// </summary>
        internal static string GetTextAt694Length84() { return "AppMIWSLauncherAdmins.Properties.Resources"; }
        internal static string GetTextAt778Length32() { return "the program could not be initialised"; }
        internal static string GetTextAt810Length30() { return ".chkRipPropInfo"; }
        /// <summary>
        /// Unlike the other argument formats, /k: has no placeholder and no trailing space, so the
        /// value is appended straight after it. The tests expect word characters there, such as the
        /// 16 hex digits that GetRlArgKey appends.
        /// </summary>
        internal static string GetTextAt840Length6() { return "/k:"; }
        internal static string GetTextAt846Length114() { return "The cut information could not be read after the licence manager ran."; }
        internal static string GetTextAt868Length10() { return "Error"; }
        internal static string GetTextAt960Length18() { return "/b:\"{0}\" "; }
        internal static string GetTextAt978Length24() { return "AbAppExecute"; }
        internal static string GetTextAt1002Length88() { return "https://license.telrivik.example/agreement.html"; }
        internal static string GetTextAt1090Length14() { return "/r:{0} "; }
        internal static string GetTextAt1104Length18() { return "Start"; }
        internal static string GetTextAt1122Length36() { return ".checkMiwsSetting"; }
        /// <summary>
        /// This text must stay equal to the key in PropMessage's table. getString uses the
        /// dictionary indexer, so a key the table lacks throws KeyNotFoundException instead of
        /// giving a message.
        /// </summary>
        internal static string GetTextAt1158Length16() { return "LauncherError"; }
        internal static string GetTextAt1174Length54() { return "The print information's ProductNo is not the default."; }
        internal static string GetTextAt1260Length36() { return "the executor could not be created"; }
        internal static string GetTextAt1296Length30() { return ".checkRipPrnInfo"; }
        /// <summary>
        /// This text has no colon. Given the /b: value "/e:PrintRip.exe /o:1", the tests expect
        /// PrintRip.exe to start with /o:1, so the part after /e: names the program and the rest is
        /// passed on.
        /// </summary>
        internal static string GetTextAt1326Length4() { return "/e"; }
        internal static string GetTextAt1330Length14() { return "/w:{0} "; }
        internal static string GetTextAt1344Length2() { return "/"; }
        /// <summary>
        /// This message ends with a space, as do the two registry texts ending in ": ". A key name
        /// or value appended to it therefore reads as one sentence.
        /// </summary>
        internal static string GetTextAt1346Length72() { return "The install folder could not be read from the registry key "; }
        internal static string GetTextAt1472Length88() { return "The print information could not be saved."; }
        internal static string GetTextAt1560Length114() { return "The environment information could not be read."; }
        internal static string GetTextAt1674Length44() { return "The print information's PcID is not the default."; }
        internal static string GetTextAt1718Length74() { return "The MIWS setting could not be deleted from the registry."; }
        /// <summary>
        /// The message takes two values in order, first the archive and then the folder. For
        /// example, "update.rlarp" and "MIWSUnzip" give "update.rlarp could not be unpacked into
        /// MIWSUnzip.".
        /// </summary>
        internal static string GetTextAt1792Length54() { return "{0} could not be unpacked into {1}."; }
        internal static string GetTextAt1846Length24() { return "the install folder could not be read"; }
        internal static string GetTextAt1870Length114() { return "The cut information could not be read."; }
        internal static string GetTextAt1984Length34() { return ".CreateExecutor"; }
        internal static string GetTextAt2018Length26() { return "LicenseExecutor"; }
        internal static string GetTextAt2044Length32() { return ".UnpackArchive"; }
        internal static string GetTextAt2076Length30() { return ".SplitArguments"; }
        internal static string GetTextAt2106Length54() { return "The cut information's CancelKey is not the environment's."; }
        internal static string GetTextAt2160Length26() { return "WebExecutor"; }
        internal static string GetTextAt2186Length30() { return ".CheckEnvironment"; }
        internal static string GetTextAt2216Length26() { return "the licence information does not agree"; }
        internal static string GetTextAt2242Length28() { return "ExecutorFactory"; }
        internal static string GetTextAt2270Length52() { return "The print information's LocaleID is not the default."; }
        internal static string GetTextAt2322Length84() { return ""; }
        internal static string GetTextAt2406Length48() { return "The registry value could not be read: "; }
        internal static string GetTextAt2454Length36() { return "ProgramDownload.exe"; }
        internal static string GetTextAt2490Length42() { return ".EnsureLicenseState"; }
        internal static string GetTextAt2532Length34() { return "DwProgram.exe"; }
        internal static string GetTextAt2566Length18() { return "LicensedLauncher"; }
        internal static string GetTextAt2584Length24() { return "ProgramExecutor"; }
        internal static string GetTextAt2624Length88() { return "The cut information could not be saved."; }
        internal static string GetTextAt2712Length26() { return "the licence information could not be brought in line"; }
        internal static string GetTextAt2738Length48() { return ".LoadRegistrySettings"; }
        internal static string GetTextAt2786Length48() { return "The registry key does not exist: "; }
        internal static string GetTextAt2834Length54() { return "The print information's SerialKey is not the default."; }
        internal static string GetTextAt2888Length114() { return "The print information could not be read after the licence manager ran."; }
        internal static string GetTextAt3002Length36() { return "ProfileDownload.exe"; }
        internal static string GetTextAt3038Length22() { return "AppLauncher"; }
        internal static string GetTextAt3038Length24() { return "AppLauncher2"; }
        internal static string GetTextAt3062Length28() { return ""; }
        internal static string GetTextAt3090Length52() { return "The program update could not be started."; }
        internal static string GetTextAt3142Length34() { return ".IsExistClientInfo"; }
        internal static string GetTextAt3176Length40() { return ".ValidateLicenseState"; }
        internal static string GetTextAt3216Length14() { return "/g:{0} "; }
        internal static string GetTextAt3230Length54() { return "The licence information does not agree."; }
        internal static string GetTextAt3284Length26() { return "the client could not be initialised"; }
        internal static string GetTextAt3310Length36() { return ""; }
        internal static string GetTextAt3346Length54() { return "The print information's CancelKey is not the default."; }
        internal static string GetTextAt3400Length32() { return "The licence manager failed."; }
        internal static string GetTextAt3432Length36() { return "LicenseManager.exe"; }
        internal static string GetTextAt3468Length10() { return "/"; }
        internal static string GetTextAt3478Length18() { return ""; }
        internal static string GetTextAt3496Length42() { return "AppInitializer"; }
        internal static string GetTextAt3538Length6() { return ""; }
        internal static string GetTextAt3544Length114() { return "The print information could not be read."; }
        internal static string GetTextAt3658Length14() { return "the log file could not be opened"; }
        internal static string GetTextAt3672Length28() { return ".processStart"; }
        internal static string GetTextAt3700Length14() { return "/c:{0} "; }
        internal static string GetTextAt3714Length4() { return ".chkRipPropInfoMatchesEnvInfo"; }
        internal static string GetTextAt3718Length6() { return ".SetCurrentDirectoryToWebClient"; }
        internal static string GetTextAt3724Length36() { return ".InitializeProgram"; }
        internal static string GetTextAt3760Length72() { return "The RIP install folder is not known."; }
        internal static string GetTextAt3832Length34() { return ".HasUpdateArchive"; }
        /// <summary>
        /// The text has the form of a file search pattern and matches the update.rlarp that the
        /// tests place in the web install folder. RLArchive unpacks .rlarp files as zip archives.
        /// </summary>
        internal static string GetTextAt3866Length14() { return "*.rlarp"; }
        internal static string GetTextAt3880Length30() { return ".PrepareExecute"; }
    }
}
