/*
 * Shows the application name, version and merchant id, and on load fills ClVariable's merchant id
 * and database settings from LocalTextSave.
 */
using System;
using System.Windows.Forms;

namespace ElectroNotify
{
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();
        }

        private void Splash_Load(object sender, EventArgs e)
        {
            // This runs on Load, so a Splash opened right after sign-up shows the merchant id that
            // SignUpForm has just saved.
            ClVariable.MerchantID = LocalTextSave.LocalGetMerchId();
            ClVariable.LocalDBServer = LocalTextSave.LocalGetDBServer();
            ClVariable.LocalDBName = LocalTextSave.LocalGetDBName();
            ClVariable.LocalDBuser = LocalTextSave.LocalGetDBUser();
            ClVariable.LocalDBPass = LocalTextSave.LocalGetDBPass();
            ClVariable.MerchantState = LocalTextSave.LocalGetState();
            ClVariable.HomeServerIP = LocalTextSave.HomeDBServer();
            ClVariable.RemoteDBServer = LocalTextSave.RemoteDBServer();
            lblVersion.Text = "Version " + ClVariable.CurrentVersion;
            lblMerchantID.Text = "Merchant ID: " + ClVariable.MerchantID;
        }
    }
}
