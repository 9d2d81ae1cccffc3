/*
 * Starts the WinForms application and picks the first form from the first line of LocalData.xml
 * beside the executable: a line equal to a fixed marker opens SignUpForm, any other line opens
 * Splash, and a missing file only shows a message. Errors while reading the file or running a form
 * are caught and shown in a message box instead of ending the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ElectroNotify
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both visual-style calls must run before the first form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                string startupPath = Application.StartupPath;
                string fileLocation = Path.Combine(startupPath, "LocalData.xml");
                if (File.Exists(fileLocation))
                {
                    // Only the first line is read, and an empty file gives null, which never
                    // matches the marker and so leads to Splash.
                    string line1 = System.IO.File.ReadLines(fileLocation).Skip(0).FirstOrDefault();
                    ClVariable.FormSetup1stLine = line1;
                    if (ClVariable.FormSetup1stLine == "lGXjQFqCzBXmefFF31FGeQ==")
                    {
                        Application.Run(new SignUpForm());
                    }
                    else
                    {
                        Application.Run(new Splash());
                    }
                }
                else
                {
                    MessageBox.Show("formsetup not found.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error reading file: " + ex.Message);
            }

        }
    }
}
