/*
 * Starts the wizard: visual styles, the interface language, a log file in the data folder, and
 * the start mode named by the first argument (STANDARD, LICENSE, MANUAL or OFFLINE).
 */
using System;
using System.IO;
using System.Windows.Forms;

internal static class Program
{
	[STAThread]
	private static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Localizer.Initialize();
		string logFile = Path.Combine(AppPaths.GetDataFolder(), "upgrade.log");
		using (DeviceUpgradeForm form = new DeviceUpgradeForm(logFile))
		{
			form.AddLogListener((sender, e) => File.AppendAllText(logFile, ((LogEventArgs)e).GetText() + Environment.NewLine));
			if (args.Length > 0)
			{
				form.SetStartMode((DeviceUpgradeForm.StartMode)Enum.Parse(typeof(DeviceUpgradeForm.StartMode), args[0], true));
			}
			if (form.TryInitialize())
			{
				Application.Run(form);
			}
		}
	}
}
