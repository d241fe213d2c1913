using System;
using System.IO;
using System.Windows.Forms;

namespace WhereAreMyAircraft
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. Definitions reads Default\WAMA_Database.sqlite
        /// and the ICAO file relative to the current directory, so that is set to the folder of
        /// the program first.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Program).Assembly.Location));

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(MainDialog.Instance);
        }
    }
}
