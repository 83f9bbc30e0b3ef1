using System;
using System.Collections;

using OpenAccess.Sdk.Addin.UserControls.Voa;
using OpenAccess.Sdk.IDEMetaData;

using ZenreTra.Sdk.Addin.Model;

namespace OpenAccess.Sdk.Addin.BackendConfiguration
{
	/// <summary>
	/// The backend settings of a project as the Backend Configuration dialog edits them: a
	/// PropertyBag keeping its values by property name. A change in the dialog marks the table
	/// dirty and runs the property's check.
	/// </summary>
	public class PropertyTable : PropertyBag
	{
		private Hashtable propValues = new Hashtable();
		private bool isDirty;
		private VAProject project;
		private IMdProject mdProject;

		internal PropertyTable(VAProject _project)
		{
			project = _project;
		}

		public object this[string key]
		{
			get { return propValues[key]; }
			set { propValues[key] = value; }
		}

		/// <summary>True once a value was changed in the dialog (or set so by an editor).</summary>
		public bool IsDirty
		{
			get { return isDirty; }
			set { isDirty = value; }
		}

		internal VAProject VAProject
		{
			get { return project; }
		}

		/// <summary>The project's mapping, whose type mappings are part of the backend settings.</summary>
		internal IMdProject MdProject
		{
			get
			{
				if (mdProject == null)
					mdProject = MdProjectHelper.GetMdProject(project);
				return mdProject;
			}
		}

		protected override void OnGetValue(PropertySpecEventArgs e)
		{
			e.Value = propValues[e.Property.Name];
			base.OnGetValue(e);
		}

		protected override void OnSetValue(PropertySpecEventArgs e)
		{
			object old = propValues[e.Property.Name];
			propValues[e.Property.Name] = e.Value;
			if (!Object.Equals(old, e.Value))
				isDirty = true;
			e.Property.Validate(this, e.Value);
			base.OnSetValue(e);
		}
	}
}
