/*
 * Builds a fixed-size dialog with an address box prefilled with a local default, a reconnect
 * checkbox, and Connect and Cancel buttons. Cancel closes the dialog without calling the callback.
 */
namespace SharedDictionaryController
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Asks for the shared dictionary server's address and whether to reconnect by itself, and
    /// hands both to the SelectServerCallback that owns it.
    /// </summary>
    public class StartupDialog : System.Windows.Forms.Form
    {
        private SelectServerCallback callback;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.CheckBox checkBoxAutoReconnect;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonCancel;

        public StartupDialog(SelectServerCallback callback)
        {
            this.callback = callback;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelAddress = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.checkBoxAutoReconnect = new System.Windows.Forms.CheckBox();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelAddress
            // 
            this.labelAddress.Location = new System.Drawing.Point(8, 12);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(300, 16);
            this.labelAddress.Text = "Shared dictionary server (tcp://host:port):";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new System.Drawing.Point(8, 32);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(300, 20);
            this.textBoxAddress.TabIndex = 0;
            this.textBoxAddress.Text = "tcp://localhost:5000";
            // 
            // checkBoxAutoReconnect
            // 
            this.checkBoxAutoReconnect.Location = new System.Drawing.Point(8, 60);
            this.checkBoxAutoReconnect.Name = "checkBoxAutoReconnect";
            this.checkBoxAutoReconnect.Size = new System.Drawing.Size(300, 20);
            this.checkBoxAutoReconnect.TabIndex = 1;
            this.checkBoxAutoReconnect.Text = "Reconnect automatically";
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(152, 92);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.TabIndex = 2;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(233, 92);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // StartupDialog
            // 
            this.AcceptButton = this.buttonConnect;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(316, 124);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.checkBoxAutoReconnect);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StartupDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select shared dictionary server";
            this.ResumeLayout(false);
        }

        private void buttonConnect_Click(object sender, System.EventArgs e)
        {
            // Empty or whitespace-only input leaves the dialog open and makes no call. Otherwise
            // the trimmed address goes to the callback before the dialog closes with OK.
            if (textBoxAddress.Text.Trim() == "")
                return;
            callback.Connect(textBoxAddress.Text.Trim(), checkBoxAutoReconnect.Checked);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }
}
