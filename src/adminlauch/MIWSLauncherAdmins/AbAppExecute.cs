/*
 * Base for launcher actions: subclasses supply processStart, initializeApp defaults to true, and
 * processFinish shuts down the communication and log libraries. RunProcess starts an external
 * program without the shell, with standard output redirected, and logs entry and exit through one
 * MiwsException.
 */
using App.Launcher;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.MiwsExcept;
using TelriVikCom.NtComDll;
using TelriVikCom.NtLogDll;
using System;
using System.Windows.Forms;

namespace TelriVik.Launcher
{
	public abstract class AbAppExecute
	{
		static string prcPath = StringTable.GetTextAt3310Length36();
		string appNameP;

		public abstract bool processStart();

		public AbAppExecute()
		{
			appNameP = StringTable.GetTextAt978Length24();
		}

		// ***************************** 終了関数 *************************
		public virtual void processFinish()
		{
			NtComDllCtrl.NtWebClientCom_Finalize();
			NtLogDllCtrl.NtWebClientLog_Finalize();
		}

		public virtual bool initializeApp()
		{
			return true;
		}


		// ********************** 指定されたパスのプロセスを起動する **********************
		protected virtual int RunProcess(string appName, string appArguments, string appWorkPath, bool appWait, bool appCreateNoWindow)
		{
			// Stays 0 when an exception is caught before a result is set.
			int execResult = 0;
			System.Diagnostics.Process prc = null;
			// Built before the try so the general catch and the finally block can both log through
			// it.
			MiwsException mwsEx = new MiwsException(appNameP + StringTable.GetTextAt456Length24());

			try
			{
				mwsEx.NtLogOut(1, StringTable.GetTextAt1104Length18());
				prc = new System.Diagnostics.Process();
				prc.StartInfo.UseShellExecute = false;//シェルを使用しない
				prc.StartInfo.RedirectStandardOutput = true;//標準出力をリダイレクト

				prc.StartInfo.FileName = appName;//コマンドを指定
				prc.StartInfo.Arguments = appArguments;//コマンドライン引数を指定
				prc.StartInfo.WorkingDirectory = appWorkPath; //ワーキングディレクトリ
				prc.StartInfo.CreateNoWindow = appCreateNoWindow;
				prc.Start();
				if (appWait)
				{
					prc.StandardOutput.ReadToEnd();//標準出力を読み切る（満杯のパイプで待ち合わせない）
					prc.WaitForExit();
					execResult = prc.ExitCode;
				}
				else
				{
					// Without waiting, 1 signals only that the process started.
					execResult = 1;
				}
			}
			catch (MiwsException mweEx)
			{
				mweEx.NtOutwithMode();
			}
			catch (System.Exception ex)
			{
				mwsEx.SetParameter(ex.Message);
				mwsEx.NtErrOutWithDialog();
			}
			finally
			{
				// Runs after success or failure, so each call ends with the exit log line.
				mwsEx.NtLogOut(1, StringTable.GetTextAt192Length16());
			}

			return execResult;

		}
	}
}
