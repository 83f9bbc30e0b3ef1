using System;
using System.Windows.Forms;
using EnvDTE;

using InsideVSNet.WizardLibrary;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.VSAddin;
using ZenreTra.Sdk.Addin.Wizards.EnableProject;

namespace OpenAccess.Sdk.Addin.Wizards.EnableProject
{
	/// <summary>
	/// The Enable Project wizard: welcome, connection and project settings, backend properties
	/// and summary. Finish enables the active project through the ProjectEnabler.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class Wizard : WizardLibrary
	{
		/// <summary>What the pages ask for; made from the active project when the wizard starts.</summary>
		internal Parameters parameters = new Parameters();
		/// <summary>The project to enable; null when no project is selected.</summary>
		internal VAProject theActiveProject;
		internal ProjectEnabler enabler = new ProjectEnabler();

		public Wizard()
		{
			this.Text = "OpenAccess Enable Project Wizard";
			AddPage(new Page1());
			AddPage(new Page2());
			AddPage(new Page3());
			AddPage(new Page4());
		}

		public override void Execute(object Application, int hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
		{
			theActiveProject = BaseAddin.TheAddin.getCurrentProject();
			if (theActiveProject != null)
				parameters = new Parameters(theActiveProject);
			base.Execute(Application, hwndOwner, ref ContextParams, ref CustomParams, ref retval);
		}

		/// <summary>Enables the project as the pages set it up (run on Finish).</summary>
		internal void RunWork()
		{
			Cursor saved = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				enabler.Enable(theActiveProject, parameters);
			}
			finally
			{
				Cursor.Current = saved;
			}
		}
	}
}
