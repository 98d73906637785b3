using IPS7Lnk.Advanced;
using System;
using System.Windows.Forms;

public static class Program
{
	/// <summary>
	/// The resolver is activated in the static constructor so it is in place before Main touches
	/// any referenced assembly types.
	/// </summary>
	static Program()
	{
		Lorvirix.AssemblyResolver.Activate();
	}

	[STAThread]
	public static void Main()
	{
		// license key for IPS7Lnk.dll
		Licenser.LicenseKey = "YOUR-LICENSE-KEY";

		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new MainForm());
	}
}
