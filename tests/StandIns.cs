using ElectroNotify.Stubs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElectroNotify.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once on a free port, and points the remote server and
    /// module.ConnectionString at it before module builds its remote connection strings.
    /// </summary>
    static class StandIns
    {
        public static readonly string Server;
        // The shipped LocalData.xml's first line, as Program.Main compares it.
        public static readonly string Marker = File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LocalData.xml")).First();
        // LocalTextSave and Program.Main keep the file beside the running executable.
        public static readonly string LocalData = Path.Combine(Application.StartupPath, "LocalData.xml");

        static StandIns()
        {
            string data = Path.Combine(Path.GetTempPath(), "ElectroNotify.Tests." + Guid.NewGuid().ToString("N"));
            Server = "127.0.0.1," + new SqlServerStandIn(data).Start(0);
            ClVariable.RemoteDBServer = Server;
            UseLocalDatabase();
        }

        // Mono runs module's type initializer when it compiles a method that reads module's
        // fields, so that happens here, after the remote server is set.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void UseLocalDatabase()
        {
            module.ConnectionString = "Server=" + Server + "; User Id=app_user; Pwd=test; Database=ElectroNotify; Integrated Security=false;";
        }

        public static void WriteLocalData(string firstLine)
        {
            LocalTextSave.LocalSaveMerchId(firstLine, Server, "ElectroNotify", "app_user", "app_password", "MH", Server, Server);
        }

        /// <summary>
        /// Runs the action while a timer closes each message box and form that it opens; returns
        /// what each message box said and the class name of each form.
        /// </summary>
        public static List<string> Answering(Action action)
        {
            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            List<string> seen = new List<string>();
            Action close = () =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Except(before).ToList())
                {
                    // Mono's message box keeps its text in this field.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    seen.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
                    form.Close();
                }
            };
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate { close(); };
                timer.Start();
                action();
            }
            close();
            return seen;
        }
    }
}
