using System.Drawing;
using System.Windows.Forms;

namespace ElectroNotify
{
    partial class SignUpForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblCustName = new Label();
            this.txtCustName = new TextBox();
            this.lblCustCity = new Label();
            this.txtCustCity = new TextBox();
            this.lblCountryCode = new Label();
            this.numCountryCode = new NumericUpDown();
            this.lblCountryShortCode = new Label();
            this.txtCountryShortCode = new TextBox();
            this.lblWhatsAppNo = new Label();
            this.txtWhatsAppNo = new TextBox();
            this.lblEmail = new Label();
            this.txtEmail = new TextBox();
            this.lblLaptopPlaceName = new Label();
            this.txtLaptopPlaceName = new TextBox();
            this.lblMinBattery = new Label();
            this.numMinBattery = new NumericUpDown();
            this.lblMaxBattery = new Label();
            this.numMaxBattery = new NumericUpDown();
            this.lblAlerts = new Label();
            this.chkElectricity = new CheckBox();
            this.chkBattery = new CheckBox();
            this.chkInternet = new CheckBox();
            this.lblReffCode = new Label();
            this.txtReffCode = new TextBox();
            this.btnSignUp = new Button();
            this.SuspendLayout();
            this.lblCustName.AutoSize = true;
            this.lblCustName.Location = new Point(12, 18);
            this.lblCustName.Text = "Customer name";
            this.txtCustName.Location = new Point(160, 15);
            this.txtCustName.Name = "txtCustName";
            this.txtCustName.Size = new Size(220, 20);
            this.lblCustCity.AutoSize = true;
            this.lblCustCity.Location = new Point(12, 48);
            this.lblCustCity.Text = "City";
            this.txtCustCity.Location = new Point(160, 45);
            this.txtCustCity.Name = "txtCustCity";
            this.txtCustCity.Size = new Size(220, 20);
            this.lblCountryCode.AutoSize = true;
            this.lblCountryCode.Location = new Point(12, 78);
            this.lblCountryCode.Text = "Country code";
            this.numCountryCode.Location = new Point(160, 75);
            this.numCountryCode.Maximum = 999;
            this.numCountryCode.Name = "numCountryCode";
            this.numCountryCode.Value = 91;
            this.lblCountryShortCode.AutoSize = true;
            this.lblCountryShortCode.Location = new Point(12, 108);
            this.lblCountryShortCode.Text = "Country short code";
            this.txtCountryShortCode.Location = new Point(160, 105);
            this.txtCountryShortCode.Name = "txtCountryShortCode";
            this.txtCountryShortCode.Size = new Size(220, 20);
            this.lblWhatsAppNo.AutoSize = true;
            this.lblWhatsAppNo.Location = new Point(12, 138);
            this.lblWhatsAppNo.Text = "WhatsApp number";
            this.txtWhatsAppNo.Location = new Point(160, 135);
            this.txtWhatsAppNo.Name = "txtWhatsAppNo";
            this.txtWhatsAppNo.Size = new Size(220, 20);
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new Point(12, 168);
            this.lblEmail.Text = "E-mail";
            this.txtEmail.Location = new Point(160, 165);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(220, 20);
            this.lblLaptopPlaceName.AutoSize = true;
            this.lblLaptopPlaceName.Location = new Point(12, 198);
            this.lblLaptopPlaceName.Text = "Place of the laptop";
            this.txtLaptopPlaceName.Location = new Point(160, 195);
            this.txtLaptopPlaceName.Name = "txtLaptopPlaceName";
            this.txtLaptopPlaceName.Size = new Size(220, 20);
            this.lblMinBattery.AutoSize = true;
            this.lblMinBattery.Location = new Point(12, 228);
            this.lblMinBattery.Text = "Minimum battery %";
            this.numMinBattery.Location = new Point(160, 225);
            this.numMinBattery.Maximum = 100;
            this.numMinBattery.Name = "numMinBattery";
            this.numMinBattery.Value = 20;
            this.lblMaxBattery.AutoSize = true;
            this.lblMaxBattery.Location = new Point(12, 258);
            this.lblMaxBattery.Text = "Maximum battery %";
            this.numMaxBattery.Location = new Point(160, 255);
            this.numMaxBattery.Maximum = 100;
            this.numMaxBattery.Name = "numMaxBattery";
            this.numMaxBattery.Value = 90;
            this.lblAlerts.AutoSize = true;
            this.lblAlerts.Location = new Point(12, 288);
            this.lblAlerts.Text = "Alerts on";
            this.chkElectricity.AutoSize = true;
            this.chkElectricity.Checked = true;
            this.chkElectricity.Location = new Point(160, 285);
            this.chkElectricity.Name = "chkElectricity";
            this.chkElectricity.Text = "Electricity";
            this.chkBattery.AutoSize = true;
            this.chkBattery.Checked = true;
            this.chkBattery.Location = new Point(245, 285);
            this.chkBattery.Name = "chkBattery";
            this.chkBattery.Text = "Battery";
            this.chkInternet.AutoSize = true;
            this.chkInternet.Checked = true;
            this.chkInternet.Location = new Point(325, 285);
            this.chkInternet.Name = "chkInternet";
            this.chkInternet.Text = "Internet";
            this.lblReffCode.AutoSize = true;
            this.lblReffCode.Location = new Point(12, 318);
            this.lblReffCode.Text = "Referral code";
            this.txtReffCode.Location = new Point(160, 315);
            this.txtReffCode.Name = "txtReffCode";
            this.txtReffCode.Size = new Size(220, 20);
            this.btnSignUp.Location = new Point(160, 345);
            this.btnSignUp.Name = "btnSignUp";
            this.btnSignUp.Size = new Size(100, 28);
            this.btnSignUp.Text = "Sign up";
            this.btnSignUp.Click += new System.EventHandler(this.btnSignUp_Click);
            this.AcceptButton = this.btnSignUp;
            this.ClientSize = new Size(420, 390);
            this.Controls.Add(this.lblCustName);
            this.Controls.Add(this.txtCustName);
            this.Controls.Add(this.lblCustCity);
            this.Controls.Add(this.txtCustCity);
            this.Controls.Add(this.lblCountryCode);
            this.Controls.Add(this.numCountryCode);
            this.Controls.Add(this.lblCountryShortCode);
            this.Controls.Add(this.txtCountryShortCode);
            this.Controls.Add(this.lblWhatsAppNo);
            this.Controls.Add(this.txtWhatsAppNo);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblLaptopPlaceName);
            this.Controls.Add(this.txtLaptopPlaceName);
            this.Controls.Add(this.lblMinBattery);
            this.Controls.Add(this.numMinBattery);
            this.Controls.Add(this.lblMaxBattery);
            this.Controls.Add(this.numMaxBattery);
            this.Controls.Add(this.lblAlerts);
            this.Controls.Add(this.chkElectricity);
            this.Controls.Add(this.chkBattery);
            this.Controls.Add(this.chkInternet);
            this.Controls.Add(this.lblReffCode);
            this.Controls.Add(this.txtReffCode);
            this.Controls.Add(this.btnSignUp);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SignUpForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ElectroNotify - Sign up";
            this.Load += new System.EventHandler(this.SignUpForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label lblCustName;
        private TextBox txtCustName;
        private Label lblCustCity;
        private TextBox txtCustCity;
        private Label lblCountryCode;
        private NumericUpDown numCountryCode;
        private Label lblCountryShortCode;
        private TextBox txtCountryShortCode;
        private Label lblWhatsAppNo;
        private TextBox txtWhatsAppNo;
        private Label lblEmail;
        private TextBox txtEmail;
        private Label lblLaptopPlaceName;
        private TextBox txtLaptopPlaceName;
        private Label lblMinBattery;
        private NumericUpDown numMinBattery;
        private Label lblMaxBattery;
        private NumericUpDown numMaxBattery;
        private Label lblAlerts;
        private CheckBox chkElectricity;
        private CheckBox chkBattery;
        private CheckBox chkInternet;
        private Label lblReffCode;
        private TextBox txtReffCode;
        private Button btnSignUp;
    }
}
