using System;
using EnvDTE;

using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Sdk.Addin.UserControls.Voa;

namespace OpenAccess.Sdk.Addin.Model
{
	/// <summary>
	/// The selection the metadata window works on, with its entry in the project's mapping
	/// (MdProject, MdClass, MdField).
	/// </summary>
	internal class VSMetadata : ZenreTra.Sdk.Addin.Model.VSMetadata
	{
		private IMdProject mdProject;
		private IMdClass mdClass;
		private IMdField mdField;
		private bool isEmbeddedField;

		public VSMetadata()
		{
		}

		/// <summary>Setting another element drops the mapping entries found for the former one.</summary>
		public override EnvDTE.CodeElement DteCodeElement
		{
			get { return base.DteCodeElement; }
			set
			{
				base.DteCodeElement = value;
				mdClass = null;
				mdField = null;
			}
		}

		/// <summary>The project's mapping, read when first asked for.</summary>
		public IMdProject MdProject
		{
			get
			{
				if (mdProject == null && Project != null)
					mdProject = MdProjectHelper.GetMdProject(Project);
				return mdProject;
			}
			set { mdProject = value; }
		}

		/// <summary>The mapping of the selected type (or of the selected field's type).</summary>
		public IMdClass MdClass
		{
			get
			{
				if (mdClass == null && TypeElement != null && MdProject != null)
					mdClass = MdClassHelper.GetMdClassByFullName(MdProject, TypeElement.FullName);
				return mdClass;
			}
			set { mdClass = value; }
		}

		public IMdField MdField
		{
			get
			{
				if (mdField == null)
					mdField = GetMdField();
				return mdField;
			}
			set { mdField = value; }
		}

		/// <summary>Set for a field shown as a member of an embedded (struct) field.</summary>
		public bool IsEmbeddedField
		{
			get { return isEmbeddedField; }
			set { isEmbeddedField = value; }
		}

		/// <summary>The mapping of the selected field, looked up in its type's mapping.</summary>
		public IMdField GetMdField()
		{
			if (DteCodeElement == null || DteCodeElement.Kind != vsCMElement.vsCMElementVariable)
				return null;
			IMdClass cls = MdClass;
			return cls == null ? null : cls._findField(DteCodeElement.Name);
		}

		/// <summary>Also drops the mapping entries found before.</summary>
		public override void SyncWithCodeModel()
		{
			base.SyncWithCodeModel();
			mdClass = null;
			mdField = null;
		}
	}
}
