/*
 * Exercises the program's start-up, sign-up and splash forms and its local settings file. Each
 * test writes or clears the file at StandIns.LocalData, then runs the entry point, fills and
 * clicks the sign-up form, or calls the data classes directly, and compares the messages and form
 * names that StandIns.Answering collects. Tests share the static ClVariable settings and that
 * file, so each test sets what it needs and Dispose deletes the file afterwards.
 */
using ElectroNotify.BO;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace ElectroNotify.Tests
{
    public class FormTests : IDisposable
    {
        public FormTests()
        {
            Assert.NotNull(StandIns.Server);
        }

        /// <summary>
        /// Removing the settings file after each test keeps the next one from seeing its merchant
        /// id; File.Delete does nothing when the file is already gone.
        /// </summary>
        public void Dispose()
        {
            File.Delete(StandIns.LocalData);
        }

        static void Run()
        {
            // The null argument list only fits an entry point that takes no parameters.
            typeof(Splash).Assembly.EntryPoint.Invoke(null, null);
        }

        /// <summary>
        /// Fills the four text boxes of a fresh sign-up form, clicks the sign-up button and returns
        /// everything said while the click ran.
        /// </summary>
        static List<string> SignUp(string name, string number, string email)
        {
            SignUpForm form = new SignUpForm();
            form.Show();
            form.Controls["txtCustName"].Text = name;
            form.Controls["txtWhatsAppNo"].Text = number;
            form.Controls["txtEmail"].Text = email;
            form.Controls["txtLaptopPlaceName"].Text = "Office";
            List<string> said = StandIns.Answering(((Button)form.Controls["btnSignUp"]).PerformClick);
            // A successful sign-up may already have closed and disposed the form, and closing it
            // again would throw.
            if (!form.IsDisposed)
                form.Close();
            return said;
        }

        [Fact]
        public void ProgramOpensTheFormThatLocalDataAsksFor()
        {
            StandIns.WriteLocalData(StandIns.Marker);
            // The first line of the settings file chooses the start form: the marker opens
            // sign-up, a merchant id opens the splash, and a missing file only reports the error.
            Assert.Equal(new[] { "SignUpForm" }, StandIns.Answering(Run));
            StandIns.WriteLocalData("EN00007");
            Assert.Equal(new[] { "Splash" }, StandIns.Answering(Run));
            File.Delete(StandIns.LocalData);
            Assert.Equal(new[] { "formsetup not found." }, StandIns.Answering(Run));
        }

        [Fact]
        public void SignUpSavesTheAssignedMerchantIdAndRefusesANumberSignedUpBefore()
        {
            StandIns.WriteLocalData(StandIns.Marker);
            // Splitting at the first "EN" keeps only the text before the assigned merchant id, so
            // the check does not depend on which id the server hands out.
            Assert.Equal(new[] { "Customer Asha is signed up with merchant id ", "Splash" },
                SignUp("Asha", "9811100001", "asha@example.com").Select(s => s.Split(new[] { "EN" }, 2, StringSplitOptions.None)[0]));
            string first = File.ReadLines(StandIns.LocalData).First();
            Assert.Equal(first, ClVariable.MerchantID);
            // After the merchant id and the local server come the database name, user, password,
            // state and the two server addresses written at sign-up.
            Assert.Equal(new[] { "ElectroNotify", "app_user", "app_password", "MH", StandIns.Server, StandIns.Server }, File.ReadLines(StandIns.LocalData).Skip(2));

            Assert.Equal(new[] { "Error Code: 1 Error Msg: WhatsApp number 9811100001 is already signed up." },
                SignUp("Ravi", "9811100001", "ravi@example.com"));
            // A refused sign-up leaves the saved merchant id untouched and adds no second customer
            // row for the number.
            Assert.Equal(first, File.ReadLines(StandIns.LocalData).First());
            Assert.Equal(1, module.OnlineQuery("select * from CustomerMast where WhatsAppNo = '9811100001'").Rows.Count);

            SignUp("Ravi", "9811100002", "ravi@example.com");
            // A new number gets a different merchant id, and the remote customer row under that id
            // carries the new name.
            Assert.NotEqual(first, File.ReadLines(StandIns.LocalData).First());
            Assert.Equal("Ravi", module.GetOnlineData("CustomerMast", "CustName", "where MerchId = '" + File.ReadLines(StandIns.LocalData).First() + "'"));
        }

        [Fact]
        public void SignUpRefusesAnEmptyRequiredFieldOrABadEmail()
        {
            StandIns.WriteLocalData(StandIns.Marker);
            // A name of one space counts as empty here, and an address without a dot after the @
            // is refused.
            Assert.Equal(new[] { "Customer name, WhatsApp number and place of the laptop are required." },
                SignUp(" ", "9811100003", "asha@example.com"));
            Assert.Equal(new[] { "Enter a valid e-mail address." }, SignUp("Asha", "9811100003", "asha@example"));
            Assert.Equal(StandIns.Marker, File.ReadLines(StandIns.LocalData).First());
        }

        [Fact]
        public void SignUpThatFailsOnTheServerIsNotDone()
        {
            // A CustomerMast without the sign-up's columns makes the procedure fail.
            module.NonQuery("create table CustomerMast(MerchId text)");
            // A server that drops the connection: the sign-up fails with the cause, not on an unopened connection.
            TcpListener dropping = new TcpListener(IPAddress.Loopback, 0);
            dropping.Start();
            dropping.BeginAcceptTcpClient(accepted => dropping.EndAcceptTcpClient(accepted).Close(), null);
            // The "host,port" form points the remote connection at the port the system chose for
            // the listener.
            ClVariable.RemoteDBServer = "127.0.0.1," + ((IPEndPoint)dropping.LocalEndpoint).Port;
            Assert.Throws<SqlException>(() => new MasterDAL().DALInsertSignUp(new SignUpBO()));
            dropping.Stop();
            ClVariable.RemoteDBServer = StandIns.Server;
            ClVariable.RemoteDBName = "ElectroNotify";
            ClVariable.MerchantID = "EN00009";
            ResponseBO response = null;
            try
            {
                Assert.Contains("no such column: WhatsAppNo", StandIns.Answering(() => response = new MasterDAL().DALInsertSignUp(new SignUpBO { WhatsAppNo = "9811100004" })).Single());
            }
            finally
            {
                // Restoring the database name in finally keeps later tests on their usual remote
                // database even when the assertion fails.
                ClVariable.RemoteDBName = "ElbeBex";
            }
            // A failed sign-up reports zero success and keeps the merchant id that was set before
            // it.
            Assert.Equal(0, response.successInd);
            Assert.Equal("EN00009", ClVariable.MerchantID);
        }

        [Fact]
        public void SplashShowsTheSavedSettings()
        {
            LocalTextSave.LocalSaveMerchId("EN00042", "db-server", "db-name", "db-user", "db-pass", "MH", "home-server", StandIns.Server);
            Splash splash = new Splash();
            splash.Show();
            Assert.Equal("ElectroNotify Version 4.8 Merchant ID: EN00042", string.Join(" ", splash.Controls.Cast<Control>().Select(c => c.Text)));
            Assert.Equal(new[] { "EN00042", "db-server", "db-name", "db-user", "db-pass", "MH", "home-server", StandIns.Server },
                new[] { ClVariable.MerchantID, ClVariable.LocalDBServer, ClVariable.LocalDBName, ClVariable.LocalDBuser, ClVariable.LocalDBPass, ClVariable.MerchantState, ClVariable.HomeServerIP, ClVariable.RemoteDBServer });
            splash.Close();
        }

        [Fact]
        public void LocalSettingsAreWrittenOneALineAndReadBackByLine()
        {
            Assert.True(LocalTextSave.LocalSaveMerchId("EN00043", "s", "n", "u", "p", "KA", "h", "r"));
            Assert.Equal(new[] { "EN00043", "s", "n", "u", "p", "KA", "h", "r" }, File.ReadAllLines(StandIns.LocalData));
            Assert.Equal(new[] { "EN00043", "s", "n", "u", "p", "KA", "h", "r" },
                new[] { LocalTextSave.LocalGetMerchId(), LocalTextSave.LocalGetDBServer(), LocalTextSave.LocalGetDBName(), LocalTextSave.LocalGetDBUser(),
                    LocalTextSave.LocalGetDBPass(), LocalTextSave.LocalGetState(), LocalTextSave.HomeDBServer(), LocalTextSave.RemoteDBServer() });
            File.Delete(StandIns.LocalData);
            // Without the file the getter gives an empty string instead of throwing.
            Assert.Equal("", LocalTextSave.LocalGetDBName());
        }
    }
}
