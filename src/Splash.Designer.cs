using System.Drawing;
using System.Windows.Forms;

namespace ElectroNotify
{
    partial class Splash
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
            this.lblAppName = new Label();
            this.lblVersion = new Label();
            this.lblMerchantID = new Label();
            this.SuspendLayout();
            this.lblAppName.AutoSize = true;
            this.lblAppName.Font = new Font("DejaVu Sans", 20F, FontStyle.Bold);
            this.lblAppName.Location = new Point(20, 30);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Text = "ElectroNotify";
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(24, 85);
            this.lblVersion.Name = "lblVersion";
            this.lblMerchantID.AutoSize = true;
            this.lblMerchantID.Location = new Point(24, 110);
            this.lblMerchantID.Name = "lblMerchantID";
            this.ClientSize = new Size(360, 160);
            this.Controls.Add(this.lblAppName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblMerchantID);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Splash";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ElectroNotify";
            this.Load += new System.EventHandler(this.Splash_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label lblAppName;
        private Label lblVersion;
        private Label lblMerchantID;
    }
}
