namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    using System;
    using System.Windows.Forms;

    /// <summary>Shown while the database schema is read.</summary>
    internal class WaitForm : System.Windows.Forms.Form
    {
        private Label labelWait;

        public WaitForm()
        {
            this.labelWait = new Label();
            // Layout is held while the label is set up; ResumeLayout(false) skips the forced
            // layout pass, so the form lays out when it is shown.
            this.SuspendLayout();
            this.labelWait.Dock = DockStyle.Fill;
            this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWait.Text = "Reading the database schema, please wait ...";
            this.Controls.Add(this.labelWait);
            this.ClientSize = new System.Drawing.Size(320, 80);
            // With no control box the user cannot close the form, so whoever shows it must close
            // it.
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "WaitForm";
            this.Text = "OpenAccess Reverse Engineering";
            this.ResumeLayout(false);
        }
    }
}
