/*
 * Collects a customer's sign-up details and sends them to the database through
 * MasterDAL.DALInsertSignUp. On load, the remote server setting is copied from LocalTextSave into
 * ClVariable. A click on Sign up checks the required fields and the e-mail, copies the entered
 * values into ClVariable's static fields, and builds a SignUpBO from those fields. On success, the
 * merchant id is saved locally and a Splash takes this form's place.
 */
using ElectroNotify.BO;
using System;
using System.Windows.Forms;

namespace ElectroNotify
{
    public partial class SignUpForm : Form
    {
        public SignUpForm()
        {
            InitializeComponent();
        }

        private void SignUpForm_Load(object sender, EventArgs e)
        {
            // clsConn and module's remote connection strings read the server from here.
            ClVariable.RemoteDBServer = LocalTextSave.RemoteDBServer();
        }

        private void btnSignUp_Click(object sender, EventArgs e)
        {
            // The text is trimmed first, so a field holding only spaces counts as blank; city,
            // country short code and referral code may stay empty.
            if (module.isblank(txtCustName.Text.Trim()) || module.isblank(txtWhatsAppNo.Text.Trim()) || module.isblank(txtLaptopPlaceName.Text.Trim()))
            {
                MessageBox.Show("Customer name, WhatsApp number and place of the laptop are required.", "ElectroNotify", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!module.checkValidEmail(txtEmail.Text.Trim()))
            {
                MessageBox.Show("Enter a valid e-mail address.", "ElectroNotify", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // ClVariable is filled before the database call, so these values stay there even when
            // the sign-up does not succeed.
            ClVariable.CustName = txtCustName.Text.Trim();
            // The designer limits country code to 0–999 (starting at 91) and both battery values
            // to 0–100 (starting at 20 and 90), so these int casts cannot overflow.
            ClVariable.CountryCode = (int)numCountryCode.Value;
            ClVariable.CountryShortCode = txtCountryShortCode.Text.Trim();
            ClVariable.WhatsAppNo = txtWhatsAppNo.Text.Trim();
            ClVariable.Email = txtEmail.Text.Trim();
            ClVariable.LaptopPlaceName = txtLaptopPlaceName.Text.Trim();
            ClVariable.MinBattery = (int)numMinBattery.Value;
            ClVariable.MaxBattery = (int)numMaxBattery.Value;
            ClVariable.ChkElectricity = chkElectricity.Checked ? 1 : 0;
            ClVariable.ChkBattery = chkBattery.Checked ? 1 : 0;
            ClVariable.ChkInternet = chkInternet.Checked ? 1 : 0;
            // WindowsIdentity's SID is not there under Mono; the machine name names this computer on both.
            ClVariable.DeviceSID = Environment.MachineName;

            SignUpBO BO = new SignUpBO
            {
                MerchId = "",
                ReffCode = txtReffCode.Text.Trim(),
                SID = ClVariable.DeviceSID,
                CustName = ClVariable.CustName,
                CustCity = txtCustCity.Text.Trim(),
                CountryCode = ClVariable.CountryCode,
                CountryShortCode = ClVariable.CountryShortCode,
                WhatsAppNo = ClVariable.WhatsAppNo,
                Email = ClVariable.Email,
                LaptopPlaceName = ClVariable.LaptopPlaceName,
                MinBattery = ClVariable.MinBattery,
                MaxBattery = ClVariable.MaxBattery,
                chkEletricity = ClVariable.ChkElectricity,
                chkBattery = ClVariable.ChkBattery,
                chkInternet = ClVariable.ChkInternet
            };
            // Only a successInd of 1 counts as success; any other value leaves this form shown for
            // another try.
            if (new MasterDAL().DALInsertSignUp(BO).successInd == 1)
            {
                // The other seven settings are kept as they stand in the file.
                LocalTextSave.LocalSaveMerchId(ClVariable.MerchantID, LocalTextSave.LocalGetDBServer(), LocalTextSave.LocalGetDBName(), LocalTextSave.LocalGetDBUser(),
                    LocalTextSave.LocalGetDBPass(), LocalTextSave.LocalGetState(), LocalTextSave.HomeDBServer(), LocalTextSave.RemoteDBServer());
                Splash splash = new Splash();
                // Hiding rather than closing keeps this form alive while the splash is up; when
                // the splash closes, this handler closes this form too.
                splash.FormClosed += delegate { Close(); };
                splash.Show();
                Hide();
            }
        }
    }
}
