using System;
using System.Windows.Forms;

namespace PelbeFen
{
    internal static class Program
    {
        /// <summary>
        /// Starts the program with the main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
