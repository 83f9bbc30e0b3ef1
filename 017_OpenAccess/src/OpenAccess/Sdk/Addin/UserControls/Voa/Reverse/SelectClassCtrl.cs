/*
 * A modal dialog that lists items in a grid, each with a checkbox column and a read-only name
 * column. The buttons return OK or Cancel through their DialogResult values. The constructor
 * builds the grid's columns, CreateControls binds the caller's list, and resizing the form widens
 * the name column.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
	internal class SelectClassCtrl : System.Windows.Forms.Form
	{
		private Label labelHeader;
		private Button buttonOK;
		private Button buttonCancel;
		private DataGrid classList;
		private HelpProvider helpProvider1;

		private System.ComponentModel.IContainer components = null;

		public SelectClassCtrl()
		{

			InitializeComponent();
			helpProvider1.HelpNamespace = Helper.HelpSelectClassesCtrl;
			DataGridTableStyle myGridStyle = new DataGridTableStyle();
			// A DataGrid matches a table style to a bound ArrayList by this name, so these columns
			// apply only when an ArrayList is bound.
			myGridStyle.MappingName = "ArrayList";

			cClassName = new DataGridTextBoxColumn();
			cClassName.MappingName = "Name";
			cClassName.HeaderText = "Name";
			cClassName.ReadOnly = true;
			cClassName.Width = 120;

			cSelected = new DataGridBoolColumn();
			cSelected.MappingName = "Selection";
			cSelected.HeaderText = "Selection";
			cSelected.Width = 16;
			// With AllowNull off, each checkbox toggles only between true and false, never an
			// indeterminate state.
			cSelected.AllowNull = false;
			cSelected.TrueValue = true;
			cSelected.FalseValue = false;

			myGridStyle.GridColumnStyles.Add(cSelected);
			myGridStyle.GridColumnStyles.Add(cClassName);
			classList.TableStyles.Add(myGridStyle);
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SelectClassCtrl));
			this.labelHeader = new Label();
			this.classList = new System.Windows.Forms.DataGrid();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.classList)).BeginInit();
			this.SuspendLayout();
			// 
			// labelHeader
			// 
			this.labelHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.labelHeader.BackColor = System.Drawing.SystemColors.Info;
			this.labelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelHeader.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelHeader.Location = new System.Drawing.Point(8, 8);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(232, 56);
			this.labelHeader.TabIndex = 8;
			this.labelHeader.Text = "This will generate the source code for the selected classes and interfaces.\r\nCaut" +
				"ion, existing classes will be overwritten!";
			// 
			// classList
			// 
			this.classList.AllowNavigation = false;
			this.classList.AllowSorting = false;
			this.classList.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.classList.CaptionVisible = false;
			this.classList.ColumnHeadersVisible = false;
			this.classList.DataMember = "";
			this.classList.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.helpProvider1.SetHelpNavigator(this.classList, System.Windows.Forms.HelpNavigator.AssociateIndex);
			this.classList.Location = new System.Drawing.Point(8, 72);
			this.classList.Name = "classList";
			this.classList.ParentRowsVisible = false;
			this.classList.PreferredColumnWidth = 200;
			this.classList.RowHeadersVisible = false;
			this.helpProvider1.SetShowHelp(this.classList, true);
			this.classList.Size = new System.Drawing.Size(232, 248);
			this.classList.TabIndex = 16;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider1.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.AssociateIndex);
			this.buttonOK.Location = new System.Drawing.Point(168, 328);
			this.buttonOK.Name = "buttonOK";
			this.helpProvider1.SetShowHelp(this.buttonOK, true);
			this.buttonOK.TabIndex = 17;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider1.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.AssociateIndex);
			this.buttonCancel.Location = new System.Drawing.Point(88, 328);
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider1.SetShowHelp(this.buttonCancel, true);
			this.buttonCancel.TabIndex = 18;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// SelectClassCtrl
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(248, 358);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.classList);
			this.Controls.Add(this.labelHeader);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SelectClassCtrl";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Class Generator";
			this.Resize += new System.EventHandler(this.SelectClassCtrl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.classList)).EndInit();
			this.ResumeLayout(false);

		}

		private void DisposeControls()
		{
		}

		internal void CreateControls(IList list)
		{
			DisposeControls();

			// A null list leaves any previously bound data in place.
			if(list!=null)
			{
				classList.DataSource = list;
			}
		}

		private DataGridTextBoxColumn cClassName=null;
		private DataGridBoolColumn cSelected=null;

		private void SelectClassCtrl_Resize(object sender, System.EventArgs e)
		{
			// The name column takes the form width minus 80, so a form 300 wide gives a name
			// column of 220.
			cClassName.Width = this.Size.Width - 80;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
