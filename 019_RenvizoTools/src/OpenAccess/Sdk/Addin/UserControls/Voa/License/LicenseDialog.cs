namespace OpenAccess.Sdk.Addin.UserControls.Voa.License
{
  using System;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;

  /// <summary>
  /// The licence dialog: shows the registered licence and registers a key typed in or read from
  /// a file, through the same check as the console (LicenseHandler.Register).
  /// </summary>
  class LicenseDialog : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label labelRegistered;
    private System.Windows.Forms.Label labelLicense;
    private System.Windows.Forms.Label labelKey;
    private System.Windows.Forms.TextBox textBoxKey;
    private System.Windows.Forms.Button buttonOpen;
    private System.Windows.Forms.Button buttonRegister;
    private System.Windows.Forms.Button buttonClose;

    internal LicenseDialog(LicenseProperties props)
    {
      InitializeComponent();
      // The registered licence is shown first. A key from the input file only fills the box and is
      // not registered until Register is pressed.
      ShowRegistered();
      if (props.InputFile != null)
        textBoxKey.Text = LicenseHandler.ReadLicenseFile(props.InputFile);
    }

    private void InitializeComponent()
    {
      this.labelRegistered = new System.Windows.Forms.Label();
      this.labelLicense = new System.Windows.Forms.Label();
      this.labelKey = new System.Windows.Forms.Label();
      this.textBoxKey = new System.Windows.Forms.TextBox();
      this.buttonOpen = new System.Windows.Forms.Button();
      this.buttonRegister = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      // labelRegistered
      //
      this.labelRegistered.Location = new System.Drawing.Point(12, 12);
      this.labelRegistered.Size = new System.Drawing.Size(120, 20);
      this.labelRegistered.Text = "Registered license:";
      //
      // labelLicense
      //
      this.labelLicense.Location = new System.Drawing.Point(138, 12);
      this.labelLicense.Size = new System.Drawing.Size(330, 20);
      //
      // labelKey
      //
      this.labelKey.Location = new System.Drawing.Point(12, 44);
      this.labelKey.Size = new System.Drawing.Size(120, 20);
      this.labelKey.Text = "License key:";
      //
      // textBoxKey
      //
      this.textBoxKey.Location = new System.Drawing.Point(12, 66);
      this.textBoxKey.Multiline = true;
      this.textBoxKey.Size = new System.Drawing.Size(456, 52);
      //
      // buttonOpen
      //
      this.buttonOpen.Location = new System.Drawing.Point(12, 130);
      this.buttonOpen.Size = new System.Drawing.Size(90, 25);
      this.buttonOpen.Text = "&Open...";
      this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
      //
      // buttonRegister
      //
      this.buttonRegister.Location = new System.Drawing.Point(282, 130);
      this.buttonRegister.Size = new System.Drawing.Size(90, 25);
      this.buttonRegister.Text = "&Register";
      this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
      //
      // buttonClose
      //
      this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonClose.Location = new System.Drawing.Point(378, 130);
      this.buttonClose.Size = new System.Drawing.Size(90, 25);
      this.buttonClose.Text = "&Close";
      //
      // LicenseDialog
      //
      this.CancelButton = this.buttonClose;
      this.ClientSize = new System.Drawing.Size(480, 167);
      this.Controls.Add(this.labelRegistered);
      this.Controls.Add(this.labelLicense);
      this.Controls.Add(this.labelKey);
      this.Controls.Add(this.textBoxKey);
      this.Controls.Add(this.buttonOpen);
      this.Controls.Add(this.buttonRegister);
      this.Controls.Add(this.buttonClose);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "OpenAccess License";
      this.ResumeLayout(false);
    }

    private void ShowRegistered()
    {
      labelLicense.Text = LicenseHandler.Describe(LicenseHandler.GetRegisteredLicense());
    }

    private void buttonOpen_Click(object sender, EventArgs e)
    {
      // The using block disposes the file dialog whichever way it is closed.
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
          textBoxKey.Text = LicenseHandler.ReadLicenseFile(dialog.FileName);
      }
    }

    /// <summary>
    /// A key that does not verify is refused with the checker's message; nothing is stored.
    /// </summary>
    private void buttonRegister_Click(object sender, EventArgs e)
    {
      try
      {
        // Trimmed, so line breaks or spaces around a pasted key do not take part in the check.
        LicenseHandler.Register(textBoxKey.Text.Trim());
      }
      catch (Exception x)
      {
        MessageBox.Show(this, x.Message, "OpenAccess License", MessageBoxButtons.OK, MessageBoxIcon.Error);
        // Returning here skips ShowRegistered, so the licence shown stays the one registered
        // before.
        return;
      }
      ShowRegistered();
      MessageBox.Show(this, "The license has been registered.", "OpenAccess License");
    }
  }
}
