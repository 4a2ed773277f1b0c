/*
 * Hands the license page address to Process.Start, then returns true.
 */
using System.Windows.Forms;
using System.Diagnostics;
using TelriVik.Launcher;
using TelriVikCom.ComConst;

namespace App.Launcher
{
	internal class StartupLauncher : AbAppExecute
	{
		public override bool processStart()
		{
			Process.Start(LaunchSettings.LicensePageAddress);
			return true;
		}
	}
}
