using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using EnvDTE;

using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.UserOutput;
using ZenreTra.Sdk.Addin.VSAddin;

namespace OpenAccess.Sdk.Addin.Wizards.DataForm
{
	/// <summary>
	/// Adds a new class to the active project, generated from one of the add-in's templates. The
	/// host passes, as for an item wizard: [1] the project name, [2] its ProjectItems, [3] the
	/// folder and [4] the file name of the new item.
	/// </summary>
	internal abstract class ItemWizard
	{
		/// <summary>The template's name (without extension) in the add-in's templates folder.</summary>
		protected abstract string TemplateName { get; }

		/// <summary>Asks the user for what the template needs; false cancels the wizard.</summary>
		protected virtual bool AskUser(Hashtable replacements)
		{
			return true;
		}

		public void Execute(object Application, int hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
		{
			retval = wizardResult.wizardResultFailure;
			VAProject project = BaseAddin.TheAddin.getCurrentProject();
			ProjectItems items = (ProjectItems)ContextParams[2];
			string folder = (string)ContextParams[3];
			string itemName = (string)ContextParams[4];
			string extension = Path.GetExtension(itemName);

			string template = ProjectEnabler.GetTemplatesDir() + "\\" + TemplateName + extension;
			if (!File.Exists(template))
			{
				MyMessageBox.UserError("The template " + template + " was not found.");
				return;
			}

			Hashtable replacements = new Hashtable();
			replacements["$safeitemname$"] = Path.GetFileNameWithoutExtension(itemName);
			replacements["$rootnamespace$"] = project.GetDefaultNamespace();
			replacements["$connectionid$"] = project.GetProjectExtenderProperty("ConnectionId");
			if (!AskUser(replacements))
			{
				retval = wizardResult.wizardResultCancel;
				return;
			}

			string source = File.ReadAllText(template);
			foreach (DictionaryEntry entry in replacements)
				source = source.Replace((string)entry.Key, (string)entry.Value);
			string file = folder + itemName;
			File.WriteAllText(file, source);
			items.AddFromFile(file);
			retval = wizardResult.wizardResultSuccess;
		}
	}

	/// <summary>Adds a form showing the objects of a persistent class of the solution.</summary>
	internal class Wizard : ItemWizard
	{
		protected override string TemplateName
		{
			get { return "DataForm"; }
		}

		/// <summary>The user picks the persistent class the form shows.</summary>
		protected override bool AskUser(Hashtable replacements)
		{
			Hashtable found = new Hashtable();
			BaseAddin.TheAddin.Solution.GetAllPersUserDefTypesInAllNamespacesAndProjects(found,
				new AddinDefs.CheckMethodFunction(IsPersistent));
			if (found.Count == 0)
			{
				MyMessageBox.UserError("The solution has no persistent class to show in a DataForm.");
				return false;
			}
			ArrayList names = new ArrayList(found.Keys);
			names.Sort();

			using (Form form = new Form())
			{
				ComboBox classes = new ComboBox();
				Button ok = new Button();
				Button cancel = new Button();
				classes.Name = "comboBoxClass";
				classes.DropDownStyle = ComboBoxStyle.DropDownList;
				classes.Items.AddRange(names.ToArray());
				classes.SelectedIndex = 0;
				classes.Location = new System.Drawing.Point(12, 12);
				classes.Size = new System.Drawing.Size(300, 21);
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Location = new System.Drawing.Point(156, 44);
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.Location = new System.Drawing.Point(237, 44);
				form.Controls.AddRange(new Control[] { classes, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.ClientSize = new System.Drawing.Size(324, 79);
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.Text = "Add DataForm: persistent class";
				if (form.ShowDialog() != DialogResult.OK)
					return false;
				replacements["$classname$"] = (string)classes.SelectedItem;
			}
			return true;
		}

		private static bool IsPersistent(VSCodeElement element)
		{
			return VSMetadata.FindAttribute(element.DteCodeElement, "Persistent") != null;
		}
	}

	/// <summary>Adds a class providing an IObjectContext for the project's connection.</summary>
	internal class ContextProviderWizard : ItemWizard
	{
		protected override string TemplateName
		{
			get { return "ObjectContextProvider"; }
		}
	}
}
