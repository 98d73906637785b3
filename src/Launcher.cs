/*
 * Starts the tool: the static constructor activates the assembly resolver before Main runs; Main
 * then sets the library license key and runs the main form.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

using IPS7Lnk.Advanced;

public static class Launcher
{

	static Launcher()
	{
		Lorvirix.AssemblyResolver.Activate();
	}

	/// <summary>
	/// Der Haupteinstiegspunkt für die Anwendung.
	/// </summary>
	[STAThread]
	public static void Main()
	{
		Licenser.LicenseKey = "YOUR-LICENSE-KEY";
		
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new MainForm());
	}
}
