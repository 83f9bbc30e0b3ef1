/*
 * Provides the editing panel for a many-to-many collection field. ActivateUserControl asks
 * RelationshipHelper to find both ends of the m:n pair and records which end the edited field is.
 * It then activates the relation panel and, when the non-inverse end exists, builds one link table
 * from that end and shares it between the foreign-key and join-table panels, before rebuilding the
 * inverse-field wrapper. ControlChangedEvent saves only while allowSave is set. changeToManyToMany
 * uses getPossibleManyToManyInverseFields to pick an inverse among collection fields of the
 * element type and its superclasses that point back at this field's class.
 */
using System;
using System.Collections;
using java.util;
using System.Drawing;
using System.Windows.Forms;
using com.valvirel.core.jdo.tools.workbench.model;
using OpenAccess.Sdk.IDEMetaData;
using OpenAccess.Sdk.Addin.Model;
using OpenAccess.Sdk.Addin.UserControls.Voa.MdWrapper;
using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Exceptions;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	/// <summary>
	/// Summary description for NToMUserControl.
	/// </summary>
	internal partial class NToMUserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label LabelCollectionFieldOfOtherSide;
		private System.Windows.Forms.ComboBox ComboBoxCollectionFieldOfOtherSide;
		private MdComboBox bindCollectionFieldOfOtherSide;
		private System.ComponentModel.Container components = null;
		private string fullItemType;
		private IMdField mdField;
		private IMdField fieldMM; //the mm relationship
		private IMdField fieldMMinv; //the mm.inverse relationship

		private RelationPropertiesUserControl relationPropertiesUserControl;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// None when either end is missing, NonInverse when the edited field is fieldMM, otherwise
		/// Inverse.
		/// </summary>
		private ManyToManySide manyToManySide;
		private HelpProvider helpProvider1;
		/// <summary>
		/// Read only by GetErrorText; defaults to false.
		/// </summary>
		private bool relationshipExists;
		private IMdLinkTable mdLinkTable;
		/// <summary>
		/// Gates ControlChangedEvent; starts true.
		/// </summary>
		private bool allowSave = true;
		private ForeignKeyReferenceUserControl foreignKeyReferenceUserControl;
		private JoinTableUserControl joinTableUserControl;
		private VSMetadata metadata;

		public NToMUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{	
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.LabelCollectionFieldOfOtherSide = new System.Windows.Forms.Label();
			this.ComboBoxCollectionFieldOfOtherSide = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.joinTableUserControl = new JoinTableUserControl();
			this.foreignKeyReferenceUserControl = new ForeignKeyReferenceUserControl();
			this.relationPropertiesUserControl = new RelationPropertiesUserControl();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// LabelCollectionFieldOfOtherSide
			// 
			this.LabelCollectionFieldOfOtherSide.Location = new System.Drawing.Point(8, 24);
			this.LabelCollectionFieldOfOtherSide.Name = "LabelCollectionFieldOfOtherSide";
			this.LabelCollectionFieldOfOtherSide.Size = new System.Drawing.Size(112, 16);
			this.LabelCollectionFieldOfOtherSide.TabIndex = 0;
			this.LabelCollectionFieldOfOtherSide.Text = "Inverse field:";
			// 
			// ComboBoxCollectionFieldOfOtherSide
			// 
			this.helpProvider1.SetHelpKeyword(this.ComboBoxCollectionFieldOfOtherSide, "InverseField");
			this.helpProvider1.SetHelpNavigator(this.ComboBoxCollectionFieldOfOtherSide, System.Windows.Forms.HelpNavigator.Topic);
			this.ComboBoxCollectionFieldOfOtherSide.Location = new System.Drawing.Point(128, 24);
			this.ComboBoxCollectionFieldOfOtherSide.Name = "ComboBoxCollectionFieldOfOtherSide";
			this.helpProvider1.SetShowHelp(this.ComboBoxCollectionFieldOfOtherSide, true);
			this.ComboBoxCollectionFieldOfOtherSide.Size = new System.Drawing.Size(160, 21);
			this.ComboBoxCollectionFieldOfOtherSide.TabIndex = 1;
			this.ComboBoxCollectionFieldOfOtherSide.Text = "comboBox1";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.joinTableUserControl);
			this.groupBox1.Controls.Add(this.foreignKeyReferenceUserControl);
			this.groupBox1.Controls.Add(this.relationPropertiesUserControl);
			this.groupBox1.Controls.Add(this.LabelCollectionFieldOfOtherSide);
			this.groupBox1.Controls.Add(this.ComboBoxCollectionFieldOfOtherSide);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 617);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "m:n Collection";
			// 
			// joinTableUserControl
			// 
			this.joinTableUserControl.Location = new System.Drawing.Point(6, 389);
			this.joinTableUserControl.Name = "joinTableUserControl";
			this.joinTableUserControl.Size = new System.Drawing.Size(316, 224);
			this.joinTableUserControl.TabIndex = 13;
			// 
			// foreignKeyReferenceUserControl
			// 
			this.foreignKeyReferenceUserControl.Location = new System.Drawing.Point(6, 109);
			this.foreignKeyReferenceUserControl.Name = "foreignKeyReferenceUserControl";
			this.foreignKeyReferenceUserControl.Size = new System.Drawing.Size(316, 285);
			this.foreignKeyReferenceUserControl.TabIndex = 12;
			// 
			// relationPropertiesUserControl
			// 
			this.relationPropertiesUserControl.Location = new System.Drawing.Point(10, 55);
			this.relationPropertiesUserControl.Name = "relationPropertiesUserControl";
			this.relationPropertiesUserControl.Size = new System.Drawing.Size(296, 48);
			this.relationPropertiesUserControl.TabIndex = 11;
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/mappingwizards/ManyToManyReference.htm";
			// 
			// NToMUserControl
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "NToMUserControl";
			this.Size = new System.Drawing.Size(328, 618);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void ActivateUserControl(VSMetadata metadata, IMdField _mdField, string _fullItemType)
		{
			this.metadata = metadata;

			this.mdField = _mdField;
			this.fullItemType = _fullItemType;

			// Both ends are passed by ref and either may stay null.
			RelationshipHelper.analyzeFieldMapping(mdField,ref fieldMM,ref fieldMMinv);

			String mdFieldName = mdField.getQName();

			if (fieldMM == null || fieldMMinv == null)
			{
				this.manyToManySide = ManyToManySide.None;	
			}
			else
			{
				String fieldMMName = fieldMM.getQName();
				String fieldMMinvName = fieldMMinv.getQName();

				// Qualified names compare by value: editing A.b with fieldMM A.b gives NonInverse,
				// while fieldMM B.a gives Inverse.
				if (fieldMMName == mdFieldName)
				{
					this.manyToManySide = ManyToManySide.NonInverse;
				}
				else
				{
					this.manyToManySide = ManyToManySide.Inverse;
				}
			}



			this.relationPropertiesUserControl.ActivateUserControl(this.metadata, this.mdField, Relationship.ManyToMany);

			// The link table comes from fieldMM even when the inverse end is being edited. When
			// fieldMM is null, these two panels are not reactivated.
			if ( fieldMM != null )
			{
				mdLinkTable = new MdLinkTable();

				fieldMM._initMdLinkTable(mdLinkTable);
				
				this.foreignKeyReferenceUserControl.ActivateUserControl(this.metadata, this.fieldMM, this.mdLinkTable);

				this.joinTableUserControl.ActivateUserControl(metadata, fieldMM, mdLinkTable);
			}


			// The combo box wrapper is rebuilt after the sub-panels are activated.
			DisposeControls();
			CreateControls();
		}

		private void DisposeControls()
		{
			if (bindCollectionFieldOfOtherSide != null)
			{
				bindCollectionFieldOfOtherSide.Dispose();
				bindCollectionFieldOfOtherSide.changedEventHandler -= new EventHandler(ControlChangedEvent);
				bindCollectionFieldOfOtherSide = null;
			}
		}

		public void ControlChangedEvent(System.Object sender, System.EventArgs e)
		{
			if (allowSave)
			{
				MdProjectHelper.SaveMdProject(metadata);
			}
		}

		//change the m:n side
		private bool changeToManyToMany()
		{
			// Without a resolvable element class nothing is changed and false is returned.
			IMdClass colElementTypeclass = mdField._getColElementTypeMdClass();
			if (colElementTypeclass == null)
				return false;

			IMdField inverseField = mdField._getInverseField();
			// An inverse of category 5 counts like a missing inverse string, so a new inverse is
			// searched for.
			bool bFakeOne2ManyField = (inverseField != null && inverseField.getCategory() == 5);

			if ((mdField.getInverseStr() == null) || bFakeOne2ManyField)
			{
				System.Collections.ArrayList arr = getPossibleManyToManyInverseFields();

				bool bNotSet = true;
				
				IEnumerator enum0 = arr.GetEnumerator();
				while (enum0.MoveNext())
				{
					IMdField candidateField = (IMdField)enum0.Current;
					inverseField = candidateField._getInverseField();
					bool fake = inverseField is OpenAccess.Sdk.IDEMetaData.FakeOne2ManyField;
					// The first acceptable candidate wins: one with no inverse, a
					// FakeOne2ManyField inverse, or an inverse whose counterpart is this field.
					// The element class's own fields come before superclass fields.
					if (inverseField == null || fake || inverseField._getFieldWeAreInverseFor() == mdField)
					{
						if(fake)
							candidateField.setInverseStr(null);
						mdField.setInverseStr(candidateField.getName());
						bNotSet = false;
						break;
					}
				}
				// With no acceptable candidate the inverse string stays unset.
				if (bNotSet)
				{
					return false;
				}
			}
			// Reached only when an inverse was already set or was just assigned.
			mdField.setPersistenceModifierInt(0);

			return true;
		}

		private System.Collections.ArrayList getPossibleManyToManyInverseFields()
		{
			System.Collections.ArrayList ret = new System.Collections.ArrayList();
			
			IMdClass mdclass = mdField._getMdClass();

			IMdClass colElementTypeclass = mdField._getColElementTypeMdClass();

			// Walks from the element class up the superclass chain until it reaches null.
			for (IMdClass searchClass = colElementTypeclass; searchClass != null; searchClass = searchClass._getPcSuperclassMdClass())
			{
				List lst = searchClass.getFieldList();

				int size = lst.size();

				for (int i = 0; i < size; i++)
				{
					IMdField searchField = (IMdField) lst.get(i);

					//only add if field is a collection of our class
					if (searchField.getCategory() == 7 && 
						searchField._getColElementTypeMdClass() == mdclass &&
						searchField != mdField)
					{
						ret.Add(searchField);
					}
				}
			}

			return ret;
		}


		public string GetErrorText()
		{
			// Null means no error; otherwise this fixed message is returned.
			if(!relationshipExists)
				return "Please implement opposite side first!";

			return null;
		}

		public HelpProvider GetHelpProvider()
		{
			return helpProvider1;
		}
	}
}
