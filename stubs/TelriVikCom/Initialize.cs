// Stand-in for the maker's TelriVikCom library: the launch data and its command-line parsing.
using System;
using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;

namespace TelriVikCom.Initialize
{
    //----------------------------------------------------------------------------
    //【起動データ（シングルトン）】
    //----------------------------------------------------------------------------
    public class InitData
    {
        public static InitData Instance { get; } = new InitData();

        public string ModeMiws;                 // /m: 起動モード
        public string ArgRegRLP;                // /r: RLPキー名
        public string ArgRegWeb;                // /w: MIWSキー名
        public string ArgBat;                   // /b: RIP起動行
        public string RegRLP;                   // RLPキー
        public string RegWeb;                   // MIWSキー
        public AbAppInitialize LogOutInstance;  // ログにモジュール名を出す初期化クラス
    }

    //----------------------------------------------------------------------------
    //【初期化基底クラス】
    //----------------------------------------------------------------------------
    public class AbAppInitialize
    {
        public string @__nc5383d74e734367e19be43f8;   // モジュール名

        public virtual void setModuleName()
        {
            this.@__nc5383d74e734367e19be43f8 = GetType().Assembly.GetName().Name;
        }

        //----------------------------------------------------------------------------
        //【処理】：起動引数 /x:value を InitData へ設定する
        //----------------------------------------------------------------------------
        public bool ArgNativeInitilize(string logName, string[] args)
        {
            InitData data = InitData.Instance;
            MiwsException log = new MiwsException(logName + ".ArgNativeInitilize");
            log.NtLogOut(1, "Arguments: " + string.Join(" ", args));

            data.ModeMiws = null;
            data.ArgRegRLP = AbComConst.REG_KEY_DEF_RLP;
            data.ArgRegWeb = AbComConst.REG_KEY_DEF_WEB;
            data.ArgBat = "";
            foreach (string arg in args)
            {
                if (arg.Length < 3 || arg[0] != '/' || arg[2] != ':')
                {
                    log.NtLogOut(1, "Invalid argument: " + arg);
                    return false;
                }
                string value = arg.Substring(3);
                switch (arg[1])
                {
                    case 'm': data.ModeMiws = value; break;
                    case 'r': data.ArgRegRLP = value; break;
                    case 'w': data.ArgRegWeb = value; break;
                    case 'b': data.ArgBat = value; break;
                }
            }
            data.RegRLP = AbComConst.REG_KEY_ROOT + data.ArgRegRLP;
            data.RegWeb = AbComConst.REG_KEY_ROOT + data.ArgRegWeb;
            if (data.ModeMiws == null)
            {
                log.NtLogOut(1, "No mode argument /m:");
                return false;
            }
            return true;
        }

        //----------------------------------------------------------------------------
        //【処理】：クライアント初期化（モジュール名が設定済みであること）
        //----------------------------------------------------------------------------
        public bool InitilizeClientApp()
        {
            MiwsException log = new MiwsException("AbAppInitialize.InitilizeClientApp");
            log.NtLogOut(1, "Mode " + InitData.Instance.ModeMiws + ", RLP " + InitData.Instance.RegRLP + ", MIWS " + InitData.Instance.RegWeb);
            return !string.IsNullOrEmpty(this.@__nc5383d74e734367e19be43f8);
        }
    }
}
