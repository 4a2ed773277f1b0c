// Stand-in for the maker's TelriVikCom library: the log, its exception and the message texts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TelriVikCom.Initialize;

namespace TelriVikCom.MiwsExcept
{
    //----------------------------------------------------------------------------
    //【例外（タイトル付き）】ログ出力・エラーダイアログ
    //----------------------------------------------------------------------------
    public class MiwsException : Exception
    {
        public const int OUT_MODE_ERROUT = 0;     // ログのみ
        public const int OUT_MODE_ERRDIALG = 1;   // ログとダイアログ

        private readonly string title;
        private int mode = OUT_MODE_ERROUT;
        private string text;

        public MiwsException(string title) : base(title)
        {
            this.title = title;
        }

        public override string Message
        {
            get { return this.text ?? this.title; }
        }

        public void NtLogOut(int level, string text)
        {
            AbAppInitialize module = InitData.Instance.LogOutInstance;
            Console.WriteLine("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2} {3} {4}", DateTime.Now, level,
                module == null ? "-" : module.@__nc5383d74e734367e19be43f8, this.title, text);
        }

        public void SetParameter(string text)
        {
            this.text = text;
        }

        public void SetParameter(int mode, string text)
        {
            this.mode = mode;
            this.text = text;
        }

        public void NtOutwithMode()
        {
            if (this.mode == OUT_MODE_ERRDIALG)
            {
                NtErrOutWithDialog();
                return;
            }
            NtLogOut(0, "Error: " + Message);
        }

        public void NtErrOutWithDialog()
        {
            NtLogOut(0, "Error: " + Message);
            MessageBox.Show(Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace TelriVikCom.ConsoleLog
{
    //----------------------------------------------------------------------------
    //【ログファイル】標準出力を <temp>/<name>.log へ追記する
    //----------------------------------------------------------------------------
    public class ConsoleSetting
    {
        public bool SetLogFile(string name)
        {
            try
            {
                StreamWriter writer = new StreamWriter(Path.Combine(Path.GetTempPath(), name + ".log"), true);
                writer.AutoFlush = true;
                Console.SetOut(TextWriter.Synchronized(writer));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace TelriVikCom.NtLogDll
{
    public static class NtLogDllCtrl
    {
        public static void NtWebClientLog_Finalize()
        {
            Console.Out.Flush();
        }
    }
}

namespace TelriVikCom.Localize
{
    //----------------------------------------------------------------------------
    //【メッセージ】キーからメッセージ書式を返す
    //----------------------------------------------------------------------------
    public static class PropLocalize
    {
        public static readonly PropMessage propMessage = new PropMessage();
    }

    public class PropMessage
    {
        private readonly Dictionary<string, string> messages = new Dictionary<string, string>
        {
            { "LauncherError", "The launcher could not go on: {0}." },
        };

        public string getString(string key)
        {
            return this.messages[key];
        }
    }
}
