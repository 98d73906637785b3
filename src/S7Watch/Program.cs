using System;
using System.Windows.Forms;

namespace S7Watch {
    /// <summary>A helper class that contains the entry point function.</summary>
    public static class Program {
        /// <summary>The main entry point for the application.</summary>
        [STAThread]
        public static void Main() {
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it precedes
            // Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainView());
        }
    }
}
