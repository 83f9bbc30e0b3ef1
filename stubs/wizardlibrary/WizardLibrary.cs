// Stands in for InsideVSNet.WizardLibrary (the wizard frame of the book "Inside Microsoft Visual
// Studio .NET"), which no package registry serves: the frame form, written from its callers (the
// Enable Project wizard and its pages in 016 Wizards/EnableProject).
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using EnvDTE;

namespace InsideVSNet.WizardLibrary
{
	/// <summary>
	/// A wizard dialog: a heading with the current page's labels and icon, the page area, and
	/// Back, Next, Finish, Cancel and Help. The host starts it through Execute (as IDTWizard.Execute); Finish
	/// runs every page's PerformWork1, then every page's PerformWork2.
	/// </summary>
	public class WizardLibrary : Form
	{
		/// <summary>Pages put their help topic here when they are entered.</summary>
		public HelpProvider helpProvider1;

		private Panel panelHeading;
		private Label labelHeading;
		private Label labelDescription;
		private PictureBox pictureBoxIcon;
		private Panel panelPage;
		private Button buttonBack;
		private Button buttonNext;
		private Button buttonFinish;
		private Button buttonCancel;
		private Button buttonHelp;

		private ArrayList pages = new ArrayList();
		private int current = -1;
		private wizardResult result = wizardResult.wizardResultCancel;

		public WizardLibrary()
		{
			this.helpProvider1 = new HelpProvider();
			this.panelHeading = new Panel();
			this.labelHeading = new Label();
			this.labelDescription = new Label();
			this.pictureBoxIcon = new PictureBox();
			this.panelPage = new Panel();
			this.buttonBack = new Button();
			this.buttonNext = new Button();
			this.buttonFinish = new Button();
			this.buttonCancel = new Button();
			this.buttonHelp = new Button();
			this.SuspendLayout();

			this.panelHeading.BackColor = Color.White;
			this.panelHeading.Location = new Point(0, 0);
			this.panelHeading.Size = new Size(500, 58);
			this.labelHeading.Font = new Font(this.Font, FontStyle.Bold);
			this.labelHeading.Location = new Point(12, 8);
			this.labelHeading.Size = new Size(420, 18);
			this.labelHeading.Name = "labelHeading";
			this.labelDescription.Location = new Point(24, 28);
			this.labelDescription.Size = new Size(408, 26);
			this.labelDescription.Name = "labelDescription";
			this.pictureBoxIcon.Location = new Point(444, 6);
			this.pictureBoxIcon.Size = new Size(48, 48);
			this.panelHeading.Controls.Add(this.labelHeading);
			this.panelHeading.Controls.Add(this.labelDescription);
			this.panelHeading.Controls.Add(this.pictureBoxIcon);

			this.panelPage.Location = new Point(0, 60);
			this.panelPage.Size = new Size(500, 258);
			this.panelPage.Name = "panelPage";

			SetButton(this.buttonBack, "< &Back", 164, new EventHandler(this.OnBack));
			SetButton(this.buttonNext, "&Next >", 244, new EventHandler(this.OnNext));
			SetButton(this.buttonFinish, "&Finish", 332, new EventHandler(this.OnFinish));
			SetButton(this.buttonCancel, "Cancel", 412, new EventHandler(this.OnCancel));
			SetButton(this.buttonHelp, "&Help", 12, new EventHandler(this.OnHelp));

			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(500, 360);
			this.Controls.Add(this.panelHeading);
			this.Controls.Add(this.panelPage);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}

		private void SetButton(Button button, string text, int x, EventHandler click)
		{
			button.Text = text;
			button.Location = new Point(x, 328);
			button.Size = new Size(76, 23);
			button.Click += click;
			this.Controls.Add(button);
		}

		/// <summary>Adds a page (a Control implementing IWizardPage) after the others.</summary>
		public void AddPage(IWizardPage page)
		{
			Control control = (Control)page;
			control.Visible = false;
			control.Location = new Point(0, 0);
			this.panelPage.Controls.Add(control);
			pages.Add(page);
			page.Initialize(this);
		}

		/// <summary>The page of that name, or with name null the page at index.</summary>
		public IWizardPage getPage(string name, int index)
		{
			if (name != null)
			{
				foreach (IWizardPage page in pages)
				{
					if (((Control)page).Name == name)
						return page;
				}
				return null;
			}
			return (IWizardPage)pages[index];
		}

		/// <summary>The index of the page shown, -1 before the wizard is shown.</summary>
		public int CurrentPageIndex
		{
			get { return current; }
		}

		private void ShowPage(int index)
		{
			if (current >= 0)
				((Control)pages[current]).Visible = false;
			current = index;
			IWizardPage page = (IWizardPage)pages[current];
			Control control = (Control)page;
			control.Visible = true;
			this.labelHeading.Text = page.HeadingLabel;
			this.labelDescription.Text = page.DescriptionLabel;
			this.pictureBoxIcon.Image = page.Icon;
			this.Text = page.HeadingLabel;
			this.buttonBack.Enabled = current > 0;
			this.buttonNext.Enabled = current < pages.Count - 1;
			page.PageEntered();
		}

		private IWizardPage CurrentPage
		{
			get { return (IWizardPage)pages[current]; }
		}

		private void OnBack(object sender, EventArgs e)
		{
			if (current <= 0)
				return;
			CurrentPage.PageLeaved();
			ShowPage(current - 1);
		}

		private void OnNext(object sender, EventArgs e)
		{
			if (current >= pages.Count - 1 || !CurrentPage.VerifyNext())
				return;
			CurrentPage.PageLeaved();
			ShowPage(current + 1);
		}

		/// <summary>
		/// Finish checks and leaves the current page, then lets every page do its work; a page
		/// that throws ends the wizard with a failure.
		/// </summary>
		private void OnFinish(object sender, EventArgs e)
		{
			if (!CurrentPage.VerifyNext())
				return;
			CurrentPage.PageLeaved();
			result = wizardResult.wizardResultFailure;
			try
			{
				foreach (IWizardPage page in pages)
					page.PerformWork1(this);
				foreach (IWizardPage page in pages)
					page.PerformWork2(this);
				result = wizardResult.wizardResultSuccess;
			}
			finally
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void OnCancel(object sender, EventArgs e)
		{
			result = wizardResult.wizardResultCancel;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void OnHelp(object sender, EventArgs e)
		{
			if (current >= 0)
				CurrentPage.ShowHelp();
			if (helpProvider1.HelpNamespace != null)
				Help.ShowHelp(this, helpProvider1.HelpNamespace);
		}

		/// <summary>
		/// Shows the wizard from its first page, owned by the host window hwndOwner, and reports
		/// how it ended.
		/// </summary>
		public virtual void Execute(object Application, int hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
		{
			result = wizardResult.wizardResultCancel;
			if (pages.Count > 0)
				ShowPage(0);
			IWin32Window owner = null;
			if (hwndOwner != 0)
			{
				NativeWindow window = new NativeWindow();
				window.AssignHandle(new IntPtr(hwndOwner));
				owner = window;
			}
			this.ShowDialog(owner);
			retval = result;
		}
	}
}
