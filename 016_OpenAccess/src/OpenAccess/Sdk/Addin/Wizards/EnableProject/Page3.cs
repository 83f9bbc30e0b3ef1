/*
 * Collects the backend connection settings for a project wizard and keeps them in the wizard's
 * shared Parameters object. Initialize stores the wizard. PageLoaded fills the controls from
 * Parameters through InitializeParam. PageEntered and ActivateBox then show exactly one settings
 * group (local, server, or relational with credentials) for the chosen BackendString, and set the
 * matching help keywords and tooltips. PageLeaved and the Test Connection button copy the controls
 * back into Parameters. VerifyNext marks empty required fields through the ErrorProvider and
 * blocks moving on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using InsideVSNet.WizardLibrary;
using EnvDTE;


using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Wizards.EnableProject;


namespace OpenAccess.Sdk.Addin.Wizards.EnableProject
{
	/// <summary>
	/// The ComVisible(false) attribute keeps this control out of COM. Every member reads and writes
	/// state through theWizard.parameters, so Initialize must run before the Load event or
	/// PageEntered.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class Page3 : System.Windows.Forms.UserControl, IWizardPage
	{
		/// <summary>
		/// Set only by Initialize. Every member that touches Parameters goes through this field.
		/// </summary>
		private Wizard theWizard;
		/// <summary>
		/// Stays false while InitializeParam fills the controls. ActivateBox does nothing until
		/// this flag is true.
		/// </summary>
		private bool initialized;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.ToolTip	toolTip1;
		private System.Windows.Forms.GroupBox	groupBoxLOCAL;
		private System.Windows.Forms.GroupBox	groupBoxServer;
		private System.Windows.Forms.GroupBox	groupBoxSOF_MSSQL;
		private System.Windows.Forms.GroupBox	groupBoxVOA;
		private System.Windows.Forms.TextBox	textBoxPhysicalBaseNameMSSQL;
		private System.Windows.Forms.TextBox	textBoxDataBaseName;
		private System.Windows.Forms.Label		labelDataBaseName;
		private System.Windows.Forms.TextBox	textBoxServerLogical;
		private System.Windows.Forms.Label		labelServerLogical;
		private System.Windows.Forms.Label		label1;
		private System.Windows.Forms.TextBox	textBoxDictionaryName_Server;
		private System.Windows.Forms.TextBox	textBoxHostNameServer;
		private System.Windows.Forms.TextBox	textBoxPassword;
		private System.Windows.Forms.Label		labelPassword;
		private System.Windows.Forms.CheckBox	checkBoxSavingPassword;
		private System.Windows.Forms.Button		buttonDSNs;
		private System.Windows.Forms.ComboBox	comboBoxDSNs;
		private System.Windows.Forms.Label		labelDatabasePath;
		private System.Windows.Forms.Label		labelPhysicalHostName;
		private System.Windows.Forms.Label		labelDataSources;
		private System.Windows.Forms.TextBox	textBoxDictionaryName;
		private System.Windows.Forms.Label		labelDictionaryName;
		private System.Windows.Forms.TextBox	textBoxPhysicalBasePath;
		private System.Windows.Forms.TextBox	textBoxPhysicalBaseNameLOCAL;
		private System.Windows.Forms.Label		labelPhysDBName;
		private System.Windows.Forms.Label		labelPhysDBNameMSSQL;
		private System.Windows.Forms.Button		buttonBrowse;
		private System.Windows.Forms.FolderBrowserDialog	folderBrowserDatabasePath;
		/// <summary>
		/// Holds one error message per control. The _Validated handlers set a text to show an error
		/// icon, or an empty string to clear it.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;	
		private System.Windows.Forms.TextBox	textBoxPassword_mssql;
		private System.Windows.Forms.TextBox	textBoxUser_mssql;
		private System.Windows.Forms.CheckBox	checkBoxIntegratedSecurity_mssql;
		private System.Windows.Forms.CheckBox	checkBoxSavingPassword_mssql;
		private System.Windows.Forms.Button		buttonTestConnection;
		private System.Windows.Forms.Label		labelSQLUser;
		private System.Windows.Forms.Label		labelSQLPassword;
		private System.ComponentModel.IContainer components;

		public Page3()
		{
		// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is true, the call came from Dispose(), and the container that owns
			// the tooltip is released here.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.textBoxServerLogical = new System.Windows.Forms.TextBox();
			this.textBoxDataBaseName = new System.Windows.Forms.TextBox();
			this.textBoxPhysicalBasePath = new System.Windows.Forms.TextBox();
			this.textBoxHostNameServer = new System.Windows.Forms.TextBox();
			this.textBoxPhysicalBaseNameMSSQL = new System.Windows.Forms.TextBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.checkBoxSavingPassword = new System.Windows.Forms.CheckBox();
			this.buttonDSNs = new System.Windows.Forms.Button();
			this.comboBoxDSNs = new System.Windows.Forms.ComboBox();
			this.textBoxPhysicalBaseNameLOCAL = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.checkBoxIntegratedSecurity_mssql = new System.Windows.Forms.CheckBox();
			this.checkBoxSavingPassword_mssql = new System.Windows.Forms.CheckBox();
			this.textBoxUser_mssql = new System.Windows.Forms.TextBox();
			this.textBoxPassword_mssql = new System.Windows.Forms.TextBox();
			this.textBoxDictionaryName = new System.Windows.Forms.TextBox();
			this.textBoxDictionaryName_Server = new System.Windows.Forms.TextBox();
			this.buttonTestConnection = new System.Windows.Forms.Button();
			this.labelDataBaseName = new System.Windows.Forms.Label();
			this.labelServerLogical = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.labelDatabasePath = new System.Windows.Forms.Label();
			this.groupBoxLOCAL = new System.Windows.Forms.GroupBox();
			this.labelDictionaryName = new System.Windows.Forms.Label();
			this.labelPhysDBName = new System.Windows.Forms.Label();
			this.groupBoxServer = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.labelPhysicalHostName = new System.Windows.Forms.Label();
			this.labelDataSources = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.labelPhysDBNameMSSQL = new System.Windows.Forms.Label();
			this.folderBrowserDatabasePath = new System.Windows.Forms.FolderBrowserDialog();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.groupBoxSOF_MSSQL = new System.Windows.Forms.GroupBox();
			this.groupBoxVOA = new System.Windows.Forms.GroupBox();
			this.labelSQLUser = new System.Windows.Forms.Label();
			this.labelSQLPassword = new System.Windows.Forms.Label();
			this.groupBoxLOCAL.SuspendLayout();
			this.groupBoxServer.SuspendLayout();
			this.groupBoxVOA.SuspendLayout();
			this.SuspendLayout();
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/EnableProject/EnableProject_p3_Backend.htm";
			// 
			// textBoxServerLogical
			// 
			this.textBoxServerLogical.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxServerLogical, "RaldeVexServerLogical");
			this.helpProvider1.SetHelpNavigator(this.textBoxServerLogical, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxServerLogical, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxServerLogical.Location = new System.Drawing.Point(152, 16);
			this.textBoxServerLogical.Name = "textBoxServerLogical";
			this.helpProvider1.SetShowHelp(this.textBoxServerLogical, true);
			this.textBoxServerLogical.Size = new System.Drawing.Size(328, 20);
			this.textBoxServerLogical.TabIndex = 11;
			this.textBoxServerLogical.Text = "(ProjectDefault)Server";
			this.toolTip1.SetToolTip(this.textBoxServerLogical, "A logical Server Name");
			this.textBoxServerLogical.Validated += new System.EventHandler(this.textBoxServerLogical_Validated);
			// 
			// textBoxDataBaseName
			// 
			this.textBoxDataBaseName.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxDataBaseName, "DatabaseName");
			this.helpProvider1.SetHelpNavigator(this.textBoxDataBaseName, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxDataBaseName, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxDataBaseName.Location = new System.Drawing.Point(152, 48);
			this.textBoxDataBaseName.Name = "textBoxDataBaseName";
			this.helpProvider1.SetShowHelp(this.textBoxDataBaseName, true);
			this.textBoxDataBaseName.Size = new System.Drawing.Size(328, 20);
			this.textBoxDataBaseName.TabIndex = 12;
			this.textBoxDataBaseName.Text = "(ProjectDefault)Base";
			this.toolTip1.SetToolTip(this.textBoxDataBaseName, "The logical Name of the Database");
			this.textBoxDataBaseName.Validated += new System.EventHandler(this.textBoxDataBaseName_Validated);
			// 
			// textBoxPhysicalBasePath
			// 
			this.textBoxPhysicalBasePath.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxPhysicalBasePath, "LOCALDatabasePath");
			this.helpProvider1.SetHelpNavigator(this.textBoxPhysicalBasePath, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxPhysicalBasePath.Location = new System.Drawing.Point(152, 56);
			this.textBoxPhysicalBasePath.Name = "textBoxPhysicalBasePath";
			this.textBoxPhysicalBasePath.ReadOnly = true;
			this.helpProvider1.SetShowHelp(this.textBoxPhysicalBasePath, true);
			this.textBoxPhysicalBasePath.Size = new System.Drawing.Size(288, 20);
			this.textBoxPhysicalBasePath.TabIndex = 19;
			this.textBoxPhysicalBasePath.TabStop = false;
			this.toolTip1.SetToolTip(this.textBoxPhysicalBasePath, "The path of the Database and Dictionary Directory");
			this.textBoxPhysicalBasePath.TextChanged += new System.EventHandler(this.textBoxPhysicalBaseNameLOCAL_TextChanged);
			// 
			// textBoxHostNameServer
			// 
			this.textBoxHostNameServer.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxHostNameServer, "PhysicalHostName");
			this.helpProvider1.SetHelpNavigator(this.textBoxHostNameServer, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxHostNameServer, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxHostNameServer.Location = new System.Drawing.Point(152, 72);
			this.textBoxHostNameServer.Name = "textBoxHostNameServer";
			this.helpProvider1.SetShowHelp(this.textBoxHostNameServer, true);
			this.textBoxHostNameServer.Size = new System.Drawing.Size(328, 20);
			this.textBoxHostNameServer.TabIndex = 20;
			this.toolTip1.SetToolTip(this.textBoxHostNameServer, "The physical server name");
			this.textBoxHostNameServer.Validated += new System.EventHandler(this.textBoxHostNameServer_Validated);
			this.textBoxHostNameServer.TextChanged += new System.EventHandler(this.textBoxHostNameServer_TextChanged);
			// 
			// textBoxPhysicalBaseNameMSSQL
			// 
			this.textBoxPhysicalBaseNameMSSQL.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxPhysicalBaseNameMSSQL, "PhysicalDatabaseName");
			this.helpProvider1.SetHelpNavigator(this.textBoxPhysicalBaseNameMSSQL, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxPhysicalBaseNameMSSQL, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxPhysicalBaseNameMSSQL.Location = new System.Drawing.Point(152, 152);
			this.textBoxPhysicalBaseNameMSSQL.Name = "textBoxPhysicalBaseNameMSSQL";
			this.helpProvider1.SetShowHelp(this.textBoxPhysicalBaseNameMSSQL, true);
			this.textBoxPhysicalBaseNameMSSQL.Size = new System.Drawing.Size(336, 20);
			this.textBoxPhysicalBaseNameMSSQL.TabIndex = 13;
			this.toolTip1.SetToolTip(this.textBoxPhysicalBaseNameMSSQL, "The physical database name");
			this.textBoxPhysicalBaseNameMSSQL.Validated += new System.EventHandler(this.textBoxPhysicalBaseNameMSSQL_Validated);
			this.textBoxPhysicalBaseNameMSSQL.TextChanged += new System.EventHandler(this.textBoxPhysicalBaseNameMSSQL_TextChanged);
			// 
			// textBoxPassword
			// 
			this.helpProvider1.SetHelpNavigator(this.textBoxPassword, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxPassword, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxPassword.Location = new System.Drawing.Point(152, 102);
			this.textBoxPassword.Name = "textBoxPassword";
			this.helpProvider1.SetShowHelp(this.textBoxPassword, true);
			this.textBoxPassword.Size = new System.Drawing.Size(144, 20);
			this.textBoxPassword.TabIndex = 18;
			this.toolTip1.SetToolTip(this.textBoxPassword, "The password of the SQL connection");
			this.textBoxPassword.Validated += new System.EventHandler(this.textBoxPassword_Validated);
			// 
			// checkBoxSavingPassword
			// 
			this.helpProvider1.SetHelpNavigator(this.checkBoxSavingPassword, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxSavingPassword.Location = new System.Drawing.Point(152, 80);
			this.checkBoxSavingPassword.Name = "checkBoxSavingPassword";
			this.helpProvider1.SetShowHelp(this.checkBoxSavingPassword, true);
			this.checkBoxSavingPassword.Size = new System.Drawing.Size(192, 16);
			this.checkBoxSavingPassword.TabIndex = 16;
			this.checkBoxSavingPassword.Text = "Allow saving username/password";
			this.toolTip1.SetToolTip(this.checkBoxSavingPassword, "Check to use the username and password in the generated code");
			this.checkBoxSavingPassword.CheckedChanged += new System.EventHandler(this.checkBoxSavingPassword_CheckedChanged);
			// 
			// buttonDSNs
			// 
			this.helpProvider1.SetHelpNavigator(this.buttonDSNs, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonDSNs.Location = new System.Drawing.Point(384, 48);
			this.buttonDSNs.Name = "buttonDSNs";
			this.helpProvider1.SetShowHelp(this.buttonDSNs, true);
			this.buttonDSNs.Size = new System.Drawing.Size(104, 24);
			this.buttonDSNs.TabIndex = 15;
			this.buttonDSNs.Text = "New Data Source";
			this.toolTip1.SetToolTip(this.buttonDSNs, "Create or manage ODBC Data Sources");
			this.buttonDSNs.Click += new System.EventHandler(this.buttonDSNs_Click);
			// 
			// comboBoxDSNs
			// 
			this.comboBoxDSNs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProvider1.SetHelpNavigator(this.comboBoxDSNs, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.comboBoxDSNs, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.comboBoxDSNs.Location = new System.Drawing.Point(152, 50);
			this.comboBoxDSNs.Name = "comboBoxDSNs";
			this.helpProvider1.SetShowHelp(this.comboBoxDSNs, true);
			this.comboBoxDSNs.Size = new System.Drawing.Size(224, 21);
			this.comboBoxDSNs.TabIndex = 14;
			this.toolTip1.SetToolTip(this.comboBoxDSNs, "Select an existing ODBC Data Source");
			this.comboBoxDSNs.Validated += new System.EventHandler(this.comboBoxDSNs_Validated);
			this.comboBoxDSNs.SelectedIndexChanged += new System.EventHandler(this.comboBoxDSNs_SelectedIndexChanged);
			// 
			// textBoxPhysicalBaseNameLOCAL
			// 
			this.textBoxPhysicalBaseNameLOCAL.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxPhysicalBaseNameLOCAL, "PhysicalDatabaseName");
			this.helpProvider1.SetHelpNavigator(this.textBoxPhysicalBaseNameLOCAL, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxPhysicalBaseNameLOCAL, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxPhysicalBaseNameLOCAL.Location = new System.Drawing.Point(152, 88);
			this.textBoxPhysicalBaseNameLOCAL.Name = "textBoxPhysicalBaseNameLOCAL";
			this.helpProvider1.SetShowHelp(this.textBoxPhysicalBaseNameLOCAL, true);
			this.textBoxPhysicalBaseNameLOCAL.Size = new System.Drawing.Size(328, 20);
			this.textBoxPhysicalBaseNameLOCAL.TabIndex = 18;
			this.toolTip1.SetToolTip(this.textBoxPhysicalBaseNameLOCAL, "The physical database name");
			this.textBoxPhysicalBaseNameLOCAL.Validated += new System.EventHandler(this.textBoxPhysicalBaseNameLOCAL_Validated);
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.helpProvider1.SetHelpNavigator(this.buttonBrowse, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonBrowse.Location = new System.Drawing.Point(448, 56);
			this.buttonBrowse.Name = "buttonBrowse";
			this.helpProvider1.SetShowHelp(this.buttonBrowse, true);
			this.buttonBrowse.Size = new System.Drawing.Size(32, 23);
			this.buttonBrowse.TabIndex = 16;
			this.buttonBrowse.Text = "...";
			this.toolTip1.SetToolTip(this.buttonBrowse, "Select the directory that you want to use");
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// checkBoxIntegratedSecurity_mssql
			// 
			this.checkBoxIntegratedSecurity_mssql.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpNavigator(this.checkBoxIntegratedSecurity_mssql, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxIntegratedSecurity_mssql.Location = new System.Drawing.Point(152, 24);
			this.checkBoxIntegratedSecurity_mssql.Name = "checkBoxIntegratedSecurity_mssql";
			this.helpProvider1.SetShowHelp(this.checkBoxIntegratedSecurity_mssql, true);
			this.checkBoxIntegratedSecurity_mssql.Size = new System.Drawing.Size(328, 16);
			this.checkBoxIntegratedSecurity_mssql.TabIndex = 16;
			this.checkBoxIntegratedSecurity_mssql.Text = "Use integrated security";
			this.toolTip1.SetToolTip(this.checkBoxIntegratedSecurity_mssql, "Check to use integrated security.");
			this.checkBoxIntegratedSecurity_mssql.CheckedChanged += new System.EventHandler(this.checkBoxIntegratedSecurity_mssql_CheckedChanged);
			// 
			// checkBoxSavingPassword_mssql
			// 
			this.checkBoxSavingPassword_mssql.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxSavingPassword_mssql.Checked = true;
			this.checkBoxSavingPassword_mssql.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSavingPassword_mssql.Enabled = false;
			this.helpProvider1.SetHelpNavigator(this.checkBoxSavingPassword_mssql, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxSavingPassword_mssql.Location = new System.Drawing.Point(152, 48);
			this.checkBoxSavingPassword_mssql.Name = "checkBoxSavingPassword_mssql";
			this.helpProvider1.SetShowHelp(this.checkBoxSavingPassword_mssql, true);
			this.checkBoxSavingPassword_mssql.Size = new System.Drawing.Size(328, 16);
			this.checkBoxSavingPassword_mssql.TabIndex = 16;
			this.checkBoxSavingPassword_mssql.Text = "Allow saving username/password";
			this.toolTip1.SetToolTip(this.checkBoxSavingPassword_mssql, "Check to use the username and password in the generated code");
			this.checkBoxSavingPassword_mssql.CheckedChanged += new System.EventHandler(this.checkBoxSavingPassword_mssql_CheckedChanged);
			// 
			// textBoxUser_mssql
			// 
			this.textBoxUser_mssql.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.textBoxUser_mssql.Enabled = false;
			this.helpProvider1.SetHelpKeyword(this.textBoxUser_mssql, "SQLUser");
			this.helpProvider1.SetHelpNavigator(this.textBoxUser_mssql, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxUser_mssql, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxUser_mssql.Location = new System.Drawing.Point(152, 80);
			this.textBoxUser_mssql.Name = "textBoxUser_mssql";
			this.helpProvider1.SetShowHelp(this.textBoxUser_mssql, true);
			this.textBoxUser_mssql.Size = new System.Drawing.Size(328, 20);
			this.textBoxUser_mssql.TabIndex = 17;
			this.toolTip1.SetToolTip(this.textBoxUser_mssql, "The User of the SQL connection");
			this.textBoxUser_mssql.Validated += new System.EventHandler(this.textBoxUserPassword_mssql_Validated);
			// 
			// textBoxPassword_mssql
			// 
			this.textBoxPassword_mssql.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.textBoxPassword_mssql.Enabled = false;
			this.helpProvider1.SetHelpKeyword(this.textBoxPassword_mssql, "SQLPassword");
			this.helpProvider1.SetHelpNavigator(this.textBoxPassword_mssql, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxPassword_mssql, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxPassword_mssql.Location = new System.Drawing.Point(152, 112);
			this.textBoxPassword_mssql.Name = "textBoxPassword_mssql";
			this.helpProvider1.SetShowHelp(this.textBoxPassword_mssql, true);
			this.textBoxPassword_mssql.Size = new System.Drawing.Size(328, 20);
			this.textBoxPassword_mssql.TabIndex = 18;
			this.toolTip1.SetToolTip(this.textBoxPassword_mssql, "The password of the SQL connection");
			this.textBoxPassword_mssql.Validated += new System.EventHandler(this.textBoxUserPassword_mssql_Validated);
			// 
			// textBoxDictionaryName
			// 
			this.textBoxDictionaryName.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxDictionaryName, "DictionaryName");
			this.helpProvider1.SetHelpNavigator(this.textBoxDictionaryName, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxDictionaryName, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxDictionaryName.Location = new System.Drawing.Point(152, 24);
			this.textBoxDictionaryName.Name = "textBoxDictionaryName";
			this.helpProvider1.SetShowHelp(this.textBoxDictionaryName, true);
			this.textBoxDictionaryName.Size = new System.Drawing.Size(328, 20);
			this.textBoxDictionaryName.TabIndex = 15;
			this.textBoxDictionaryName.Text = "(Database)Dict";
			this.toolTip1.SetToolTip(this.textBoxDictionaryName, "The logical Name of the Dictionary");
			this.textBoxDictionaryName.Validated += new System.EventHandler(this.textBoxDictionaryName_Validated);
			// 
			// textBoxDictionaryName_Server
			// 
			this.textBoxDictionaryName_Server.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.textBoxDictionaryName_Server, "DictionaryName");
			this.helpProvider1.SetHelpNavigator(this.textBoxDictionaryName_Server, System.Windows.Forms.HelpNavigator.Topic);
			this.errorProvider1.SetIconAlignment(this.textBoxDictionaryName_Server, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.textBoxDictionaryName_Server.Location = new System.Drawing.Point(152, 32);
			this.textBoxDictionaryName_Server.Name = "textBoxDictionaryName_Server";
			this.helpProvider1.SetShowHelp(this.textBoxDictionaryName_Server, true);
			this.textBoxDictionaryName_Server.Size = new System.Drawing.Size(328, 20);
			this.textBoxDictionaryName_Server.TabIndex = 13;
			this.textBoxDictionaryName_Server.Text = "(Database)Dict";
			this.toolTip1.SetToolTip(this.textBoxDictionaryName_Server, "The logical Name of the Dictionary");
			this.textBoxDictionaryName_Server.Validated += new System.EventHandler(this.textBoxDictionaryName_Server_Validated);
			// 
			// buttonTestConnection
			// 
			this.buttonTestConnection.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.helpProvider1.SetHelpKeyword(this.buttonTestConnection, "TestConnection");
			this.helpProvider1.SetHelpNavigator(this.buttonTestConnection, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonTestConnection.Location = new System.Drawing.Point(376, 224);
			this.buttonTestConnection.Name = "buttonTestConnection";
			this.helpProvider1.SetShowHelp(this.buttonTestConnection, true);
			this.buttonTestConnection.Size = new System.Drawing.Size(104, 23);
			this.buttonTestConnection.TabIndex = 25;
			this.buttonTestConnection.Text = "Test Connection";
			this.toolTip1.SetToolTip(this.buttonTestConnection, "Test the Connection");
			this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
			// 
			// labelDataBaseName
			// 
			this.labelDataBaseName.Location = new System.Drawing.Point(16, 48);
			this.labelDataBaseName.Name = "labelDataBaseName";
			this.labelDataBaseName.Size = new System.Drawing.Size(120, 16);
			this.labelDataBaseName.TabIndex = 22;
			this.labelDataBaseName.Text = "Database Name";
			// 
			// labelServerLogical
			// 
			this.labelServerLogical.Location = new System.Drawing.Point(16, 16);
			this.labelServerLogical.Name = "labelServerLogical";
			this.labelServerLogical.Size = new System.Drawing.Size(120, 16);
			this.labelServerLogical.TabIndex = 24;
			this.labelServerLogical.Text = "Server Name";
			// 
			// labelDatabasePath
			// 
			this.labelDatabasePath.Location = new System.Drawing.Point(16, 56);
			this.labelDatabasePath.Name = "labelDatabasePath";
			this.labelDatabasePath.Size = new System.Drawing.Size(112, 17);
			this.labelDatabasePath.TabIndex = 12;
			this.labelDatabasePath.Text = "Database Path";
			// 
			// groupBoxLOCAL
			// 
			this.groupBoxLOCAL.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBoxLOCAL.Controls.Add(this.textBoxDictionaryName);
			this.groupBoxLOCAL.Controls.Add(this.labelDictionaryName);
			this.groupBoxLOCAL.Controls.Add(this.buttonBrowse);
			this.groupBoxLOCAL.Controls.Add(this.textBoxPhysicalBaseNameLOCAL);
			this.groupBoxLOCAL.Controls.Add(this.labelPhysDBName);
			this.groupBoxLOCAL.Controls.Add(this.textBoxPhysicalBasePath);
			this.groupBoxLOCAL.Controls.Add(this.labelDatabasePath);
			this.groupBoxLOCAL.Location = new System.Drawing.Point(0, 70);
			this.groupBoxLOCAL.Name = "groupBoxLOCAL";
			this.groupBoxLOCAL.Size = new System.Drawing.Size(496, 140);
			this.groupBoxLOCAL.TabIndex = 18;
			this.groupBoxLOCAL.TabStop = false;
			this.groupBoxLOCAL.Text = "LOCAL";
			// 
			// labelDictionaryName
			// 
			this.labelDictionaryName.Location = new System.Drawing.Point(16, 24);
			this.labelDictionaryName.Name = "labelDictionaryName";
			this.labelDictionaryName.Size = new System.Drawing.Size(120, 16);
			this.labelDictionaryName.TabIndex = 17;
			this.labelDictionaryName.Text = "Dictionary Name";
			// 
			// labelPhysDBName
			// 
			this.labelPhysDBName.Location = new System.Drawing.Point(16, 88);
			this.labelPhysDBName.Name = "labelPhysDBName";
			this.labelPhysDBName.Size = new System.Drawing.Size(120, 17);
			this.labelPhysDBName.TabIndex = 14;
			this.labelPhysDBName.Text = "Physical DB Name";
			// 
			// groupBoxServer
			// 
			this.groupBoxServer.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBoxServer.Controls.Add(this.textBoxDictionaryName_Server);
			this.groupBoxServer.Controls.Add(this.label1);
			this.groupBoxServer.Controls.Add(this.textBoxHostNameServer);
			this.groupBoxServer.Controls.Add(this.labelPhysicalHostName);
			this.groupBoxServer.Location = new System.Drawing.Point(0, 70);
			this.groupBoxServer.Name = "groupBoxServer";
			this.groupBoxServer.Size = new System.Drawing.Size(496, 140);
			this.groupBoxServer.TabIndex = 19;
			this.groupBoxServer.TabStop = false;
			this.groupBoxServer.Text = "RaldeVex Server";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 16);
			this.label1.TabIndex = 19;
			this.label1.Text = "Dictionary Name";
			// 
			// labelPhysicalHostName
			// 
			this.labelPhysicalHostName.Location = new System.Drawing.Point(16, 72);
			this.labelPhysicalHostName.Name = "labelPhysicalHostName";
			this.labelPhysicalHostName.Size = new System.Drawing.Size(128, 17);
			this.labelPhysicalHostName.TabIndex = 12;
			this.labelPhysicalHostName.Text = "Physical Host Name";
			// 
			// labelDataSources
			// 
			this.labelDataSources.Location = new System.Drawing.Point(8, 52);
			this.labelDataSources.Name = "labelDataSources";
			this.labelDataSources.Size = new System.Drawing.Size(128, 16);
			this.labelDataSources.TabIndex = 19;
			this.labelDataSources.Text = "Data Sources (ODBC)";
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(8, 104);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(128, 16);
			this.labelPassword.TabIndex = 17;
			this.labelPassword.Text = "Password";
			// 
			// labelPhysDBNameMSSQL
			// 
			this.labelPhysDBNameMSSQL.Location = new System.Drawing.Point(8, 152);
			this.labelPhysDBNameMSSQL.Name = "labelPhysDBNameMSSQL";
			this.labelPhysDBNameMSSQL.Size = new System.Drawing.Size(136, 17);
			this.labelPhysDBNameMSSQL.TabIndex = 12;
			this.labelPhysDBNameMSSQL.Text = "Physical Database Name";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// groupBoxSOF_MSSQL
			// 
			this.groupBoxSOF_MSSQL.Location = new System.Drawing.Point(0, 0);
			this.groupBoxSOF_MSSQL.Name = "groupBoxSOF_MSSQL";
			this.groupBoxSOF_MSSQL.Size = new System.Drawing.Size(496, 216);
			this.groupBoxSOF_MSSQL.TabIndex = 21;
			this.groupBoxSOF_MSSQL.TabStop = false;
			this.groupBoxSOF_MSSQL.Text = "MS SQL Server - SOF";
			// 
			// groupBoxVOA
			// 
			this.groupBoxVOA.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBoxVOA.Controls.Add(this.labelSQLUser);
			this.groupBoxVOA.Controls.Add(this.textBoxUser_mssql);
			this.groupBoxVOA.Controls.Add(this.textBoxPassword_mssql);
			this.groupBoxVOA.Controls.Add(this.labelSQLPassword);
			this.groupBoxVOA.Controls.Add(this.checkBoxSavingPassword_mssql);
			this.groupBoxVOA.Controls.Add(this.checkBoxIntegratedSecurity_mssql);
			this.groupBoxVOA.Location = new System.Drawing.Point(0, 70);
			this.groupBoxVOA.Name = "groupBoxVOA";
			this.groupBoxVOA.Size = new System.Drawing.Size(496, 140);
			this.groupBoxVOA.TabIndex = 21;
			this.groupBoxVOA.TabStop = false;
			this.groupBoxVOA.Text = "MS SQL Server";
			// 
			// labelSQLUser
			// 
			this.labelSQLUser.Location = new System.Drawing.Point(16, 80);
			this.labelSQLUser.Name = "labelSQLUser";
			this.labelSQLUser.Size = new System.Drawing.Size(112, 16);
			this.labelSQLUser.TabIndex = 21;
			this.labelSQLUser.Text = "SQL User";
			// 
			// labelSQLPassword
			// 
			this.labelSQLPassword.Location = new System.Drawing.Point(16, 112);
			this.labelSQLPassword.Name = "labelSQLPassword";
			this.labelSQLPassword.Size = new System.Drawing.Size(112, 16);
			this.labelSQLPassword.TabIndex = 17;
			this.labelSQLPassword.Text = "SQL Password";
			// 
			// Page3
			// 
			this.Controls.Add(this.buttonTestConnection);
			this.Controls.Add(this.textBoxServerLogical);
			this.Controls.Add(this.labelServerLogical);
			this.Controls.Add(this.textBoxDataBaseName);
			this.Controls.Add(this.labelDataBaseName);
			this.Controls.Add(this.groupBoxVOA);
			this.Controls.Add(this.groupBoxLOCAL);
			this.Controls.Add(this.groupBoxServer);
			this.helpProvider1.SetHelpKeyword(this, "XXX");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "Page3";
			this.helpProvider1.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(496, 256);
			this.Load += new System.EventHandler(this.PageLoaded);
			this.groupBoxLOCAL.ResumeLayout(false);
			this.groupBoxLOCAL.PerformLayout();
			this.groupBoxServer.ResumeLayout(false);
			this.groupBoxServer.PerformLayout();
			this.groupBoxVOA.ResumeLayout(false);
			this.groupBoxVOA.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region IWizardPage member
		/// <summary>
		/// The direct cast throws InvalidCastException if the wizard passed in is not a Wizard.
		/// </summary>
		public void Initialize(WizardLibrary baseWizard)
		{
			theWizard = (Wizard)baseWizard;
		}

		public void InitializeParam()
		{
			// The wizard is disabled and holds mouse capture while the controls are filled, so the
			// user cannot act on half-loaded values. Both are restored at the end of the method.
			initialized = false;
			theWizard.Enabled = false;
			theWizard.Capture = true;
			Parameters parms = theWizard.parameters;
			textBoxHostNameServer.Text = parms.ServerName;
			// These Basename values are overwritten a few lines later by PhysicalBasename, so the
			// physical name boxes end up showing PhysicalBasename.
			textBoxPhysicalBaseNameLOCAL.Text = parms.Basename;
			textBoxPhysicalBaseNameMSSQL.Text = parms.Basename;
			
			folderBrowserDatabasePath.Description = "Select the directory that you want to use for your database.";
			folderBrowserDatabasePath.ShowNewFolderButton = true;
			// Seeding SelectedPath makes the browse dialog open at the stored path, and the
			// read-only path box shows the same value.
			folderBrowserDatabasePath.SelectedPath = parms.DatabasePath;
			textBoxPhysicalBasePath.Text = folderBrowserDatabasePath.SelectedPath;
			
			textBoxPhysicalBaseNameLOCAL.Text = parms.PhysicalBasename;
			textBoxPhysicalBaseNameMSSQL.Text = parms.PhysicalBasename;
			textBoxUser_mssql.Text = parms.User;
			textBoxPassword_mssql.Text = parms.Password;
			textBoxDictionaryName.Text = parms.Dictname;
			textBoxDictionaryName_Server.Text = parms.Dictname;

			// The flag is set before ActivateBox runs, because ActivateBox skips all work while it
			// is false.
			initialized = true;
			ActivateBox();

			// box enabled as we now know the backend index
			checkBoxIntegratedSecurity_mssql.Checked = parms.IntegratedSecurity;
			// The odbc_dbase and mysql backends do not offer integrated security. Their credential
			// controls are enabled directly here, instead of through the CheckedChanged handler.
			if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.odbc_dbase]|| 
				parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.mysql])
			{
				checkBoxIntegratedSecurity_mssql.Enabled = false;
				textBoxUser_mssql.Enabled = true;
				textBoxPassword_mssql.Enabled = true;
				checkBoxSavingPassword_mssql.Enabled = true;
			}
			else
			{
				checkBoxIntegratedSecurity_mssql.Enabled = true;
			}
			
			// Both validators are called with null arguments to refresh the error icons for the
			// loaded values. The handlers ignore sender and e.
			textBoxPassword_Validated(null, null);
			textBoxUserPassword_mssql_Validated(null, null);
			theWizard.Capture = false;
			theWizard.Enabled = true;

		}

		/// <summary>
		/// Handles the control's Load event, so parameter loading happens when the page is first
		/// created and shown.
		/// </summary>
		private void PageLoaded(object sender, System.EventArgs e)
		{
			InitializeParam();
		}

		/// <summary>
		/// Runs each time the page becomes current. It rereads Parameters because earlier pages may
		/// have changed the backend or the names.
		/// </summary>
		public void PageEntered()
		{

			ActivateBox();
			Parameters parms = theWizard.parameters;
			textBoxDataBaseName.Text = parms.Basename;
			// Help keywords and tooltips are picked per mode: web services first, then either
			// RaldeVex backend, then all relational backends.
			if (parms.UsesWebservices)
			{
				helpProvider1.SetHelpKeyword(this.textBoxServerLogical, "WebReference");
				toolTip1.SetToolTip(this.textBoxServerLogical, "The Web Reference Name while adding a Web Reference to the project");
			}
			else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.openaccess_raldevex])
			{
				helpProvider1.SetHelpKeyword(this.textBoxServerLogical, "RaldeVexServerLogical");
				toolTip1.SetToolTip(this.textBoxServerLogical, "A logical Server Name");
				helpProvider1.SetHelpKeyword(this.textBoxDataBaseName, "DatabaseName");
				toolTip1.SetToolTip(this.textBoxDataBaseName, "A logical Name of the Database");
			}
			else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.raldevex_v5_1])
			{
				helpProvider1.SetHelpKeyword(this.textBoxServerLogical, "RaldeVexServerLogical");
				toolTip1.SetToolTip(this.textBoxServerLogical, "A logical Server Name");
				helpProvider1.SetHelpKeyword(this.textBoxDataBaseName, "DatabaseName");
				toolTip1.SetToolTip(this.textBoxDataBaseName, "A logical Name of the Database");
			}
			else
			{
				helpProvider1.SetHelpKeyword(this.textBoxServerLogical, "SQLServer");
				toolTip1.SetToolTip(this.textBoxServerLogical, "The Host Name where the Relational Database is");
				helpProvider1.SetHelpKeyword(this.textBoxDataBaseName, "SQLDatabaseName");
				toolTip1.SetToolTip(this.textBoxDataBaseName, "The Name of the Relational Database");	

				// For sqlserver and oracle, the integrated security default follows the stored
				// user. A user such as "sa" leaves it unchecked, and an empty user checks it. The
				// handler is then called directly, because assigning an unchanged Checked value
				// raises no event.
				if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.sqlserver] || 
					parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.oracle])
				{
					checkBoxIntegratedSecurity_mssql.Enabled = true; 
					if (textBoxUser_mssql.Text != "")
					{
						checkBoxIntegratedSecurity_mssql.Checked = false;
					}
					else
					{
						checkBoxIntegratedSecurity_mssql.Checked = true ;
					}
					checkBoxIntegratedSecurity_mssql_CheckedChanged(null, null);
					parms.Driver = null;
				}
				else
				{
					checkBoxIntegratedSecurity_mssql.Checked = false;
					checkBoxIntegratedSecurity_mssql.Enabled = false;
					// Only odbc_dbase gets the "ntds" driver. All other relational backends have
					// Driver cleared.
					if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.odbc_dbase])
					{
						parms.Driver = "ntds";
					}
					else
					{
						parms.Driver = null;
					}
				}
				
			}
			
			textBoxServerLogical.Text = parms.LogicalServerName;
			//this may not be the perfect place - there is a bug in the vs shell in handling the help namespace when changing pages
			theWizard.helpProvider1.HelpNamespace = helpProvider1.HelpNamespace;
		
			// this info we got from actual page 2 so there may have been a change
			textBoxPhysicalBaseNameLOCAL.Text = parms.PhysicalBasename;
			textBoxPhysicalBaseNameMSSQL.Text = parms.PhysicalBasename;

			//Check if the connection-button should be enabled for the selected back-end
			if (parms.UpdateDB) 
			{
				buttonTestConnection.Enabled = true;
			}
			else
			{
				buttonTestConnection.Enabled = false;
			}
			
		}


		/// <summary>
		/// Writes the controls back into Parameters. Basename and LogicalServerName are always
		/// written. The remaining fields are written only for the current backend, and fields of
		/// other backends keep their previous values.
		/// </summary>
		private void SyncToParameters()
		{
			Parameters parms = theWizard.parameters;
			parms.Basename = textBoxDataBaseName.Text;
			parms.LogicalServerName = textBoxServerLogical.Text;
			if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.openaccess_raldevex])
			{
				parms.Dictname = textBoxDictionaryName.Text;
				// The local RaldeVex backend always stores the fixed server name "LOCAL".
				parms.ServerName = "LOCAL";

				parms.DatabasePath = textBoxPhysicalBasePath.Text;
				parms.PhysicalBasename = textBoxPhysicalBaseNameLOCAL.Text;
			}
			else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.raldevex_v5_1])
			{
				parms.Dictname = textBoxDictionaryName_Server.Text;
				parms.ServerName = textBoxHostNameServer.Text;
			}
			else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.sqlserver] || 
				parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.oracle] ||
				parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.odbc_dbase] ||
				parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.mysql])
			{
				// For relational backends, the physical name is taken from the database name box.
				// ServerName stays empty except for oracle, which uses the logical server text.
				parms.PhysicalBasename = textBoxDataBaseName.Text;
				parms.ServerName = "";
				if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.oracle])
				{
					parms.ServerName = textBoxServerLogical.Text;
				}
				// Credentials are stored only if integrated security is off, saving is checked,
				// and both user and password are non-empty. For example, user "admin" with an
				// empty password falls to the last branch, and both are stored as "".
				if (checkBoxIntegratedSecurity_mssql.Checked)
				{
					parms.IntegratedSecurity = true;
					parms.User = "";
					parms.Password = "";
				}
				else if (checkBoxSavingPassword_mssql.Checked && 
					textBoxUser_mssql.Text.Length > 0 && 
					textBoxPassword_mssql.Text.Length > 0)
				{
					parms.IntegratedSecurity = false;
					parms.User		= textBoxUser_mssql.Text;
					parms.Password	= textBoxPassword_mssql.Text;
				}
				else
				{
					parms.IntegratedSecurity = false;
					parms.User = "";
					parms.Password = ""; 
				}
			}

		}



		/// <summary>
		/// Called when the user leaves the page. It copies the current control values into
		/// Parameters.
		/// </summary>
		public void PageLeaved()
		{
			SyncToParameters();

		}


		//Verification code for next page button
		public bool VerifyNext()
		{
			// When no config file is generated, none of these fields are used, so the page accepts
			// any input.
			bool res = theWizard.parameters.GenerateConfigfile;
			if (!res) return true;

			//Verify user inputs on page 3
			bool res2 = this.Validate();
			// ContainerControl.Validate validates the focused control. A false result means a
			// Validating handler cancelled.
			if (!res2) return res2;

			// Each empty required field calls its validator to show the icon and sets the result
			// to false. Checking continues so that all errors appear together.
			if (textBoxDataBaseName.Text.Length == 0)
			{
				

				textBoxDataBaseName_Validated(null, null);
				res2 = false;
			}

			if (textBoxServerLogical.Text.Length == 0)
			{

				textBoxServerLogical_Validated(null, null);
				res2 = false;
			}

			// Only the first enabled group is checked. ActivateBox enables at most one of LOCAL,
			// Server and VOA.
			if (groupBoxLOCAL.Enabled)
			{
				if (textBoxDictionaryName.Text.Length == 0)
				{
	
					textBoxDictionaryName_Validated(null, null);
					res2 = false;
				}
				if (textBoxPhysicalBaseNameLOCAL.Text.Length == 0)
				{
					
					textBoxPhysicalBaseNameLOCAL_Validated(null, null);
					res2 = false;
				}
			}

			else if (groupBoxServer.Enabled)
			{
				if (textBoxDictionaryName_Server.Text.Length == 0)
				{
	
					textBoxDictionaryName_Server_Validated(null, null);
					res2 = false;
				}
				if (textBoxHostNameServer.Text.Length == 0)
				{
					
					textBoxHostNameServer_Validated(null, null);
					res2 = false;
				}
			
			}

			else if (groupBoxVOA.Enabled)
			{
				// Credentials are required only when integrated security is off and saving is on.
				// This is the same rule SyncToParameters uses to store them.
				if (!checkBoxIntegratedSecurity_mssql.Checked && checkBoxSavingPassword_mssql.Checked && 
					(textBoxUser_mssql.Text.Length == 0 || textBoxPassword_mssql.Text.Length == 0))
				{
	
					textBoxUserPassword_mssql_Validated(null, null);
					res2 = false;
				}
			}

			else if (groupBoxSOF_MSSQL.Enabled)
			{
				// With no selection, SelectedItem is null and ToString throws. The catch block
				// treats that case as a missing data source.
				try
				{
					if (res2)
						if (comboBoxDSNs.SelectedItem.ToString().Length == 0)
							res2 = false;
				}
				catch (Exception)
				{
					res2 = false;
				}
				if (!res2)
					comboBoxDSNs_Validated(null, null);

				if (checkBoxSavingPassword.Checked && textBoxPassword.Text.Length == 0)
				{			
					textBoxPassword_Validated(null, null);
					res2 = false;
				}

				if (textBoxPhysicalBaseNameMSSQL.Text.Length == 0)
				{				
					textBoxPhysicalBaseNameMSSQL_Validated(null, null);
					res2 = false;
				}
			}
			return res2;
		}




		//validation code if value not stay null
		private void textBoxDataBaseName_Validated(object sender, System.EventArgs e)
		{
			// Empty text sets the message, and any other text clears it. This handler runs both
			// from the Validated event and directly from VerifyNext with null arguments.
			if(textBoxDataBaseName.Text.Length == 0)
				errorProvider1.SetError(textBoxDataBaseName, "A database name is required.");
			else
				errorProvider1.SetError(textBoxDataBaseName, "");		
		}

		private void textBoxDictionaryName_Validated(object sender, System.EventArgs e)
		{
			if(textBoxDictionaryName.Text.Length == 0)
				errorProvider1.SetError(textBoxDictionaryName, "A logical dictionary name is required.");
			else
				errorProvider1.SetError(textBoxDictionaryName, "");		
		}

		private void textBoxDictionaryName_Server_Validated(object sender, System.EventArgs e)
		{
			if(textBoxDictionaryName_Server.Text.Length == 0)
				errorProvider1.SetError(textBoxDictionaryName_Server, "A logical dictionary name is required.");
			else
				errorProvider1.SetError(textBoxDictionaryName_Server, "");		
		}

		private void textBoxServerLogical_Validated(object sender, System.EventArgs e)
		{
			if(textBoxServerLogical.Text.Length == 0)
				errorProvider1.SetError(textBoxServerLogical, "A server name is required.");
			else
				errorProvider1.SetError(textBoxServerLogical, "");		
		}

		private void textBoxPhysicalBaseNameLOCAL_Validated(object sender, System.EventArgs e)
		{
			if(textBoxPhysicalBaseNameLOCAL.Text.Length == 0)
				errorProvider1.SetError(textBoxPhysicalBaseNameLOCAL, "A physical database name is required.");
			else
				errorProvider1.SetError(textBoxPhysicalBaseNameLOCAL, "");		
		}

		private void textBoxHostNameServer_Validated(object sender, System.EventArgs e)
		{
			if(textBoxHostNameServer.Text.Length == 0)
				errorProvider1.SetError(textBoxHostNameServer, "A host name is required.");
			else
				errorProvider1.SetError(textBoxHostNameServer, "");		
		}

		private void comboBoxDSNs_Validated(object sender, System.EventArgs e)
		{
			if (comboBoxDSNs.Text.Length == 0)
				errorProvider1.SetError(comboBoxDSNs, "Please select an existing Data Source (ODBC).");
			else
				errorProvider1.SetError(comboBoxDSNs, "");
		}

		/// <summary>
		/// Shared by the user and password boxes, so leaving either box refreshes both icons. When
		/// integrated security is on or saving is off, neither field is required and both errors
		/// are cleared.
		/// </summary>
		private void textBoxUserPassword_mssql_Validated(object sender, System.EventArgs e)
		{			
			if (!checkBoxIntegratedSecurity_mssql.Checked && checkBoxSavingPassword_mssql.Checked)
			{
				if (textBoxUser_mssql.Text.Length == 0)
					errorProvider1.SetError(textBoxUser_mssql, "A user is required for this connection.");
				else
					errorProvider1.SetError(textBoxUser_mssql, "");

				if (textBoxPassword_mssql.Text.Length == 0)
					errorProvider1.SetError(textBoxPassword_mssql, "A password is required for this connection.");
				else
					errorProvider1.SetError(textBoxPassword_mssql, "");
			}
			else
			{
				errorProvider1.SetError(textBoxUser_mssql, "");
				errorProvider1.SetError(textBoxPassword_mssql, "");
			}
		}

		private void textBoxPassword_Validated(object sender, System.EventArgs e)
		{
			// The error appears only when all four conditions hold. A disabled password box never
			// shows an error.
			if (!checkBoxIntegratedSecurity_mssql.Checked && checkBoxSavingPassword.Checked && 
				textBoxPassword.Enabled == true && textBoxPassword.Text.Length == 0)
				errorProvider1.SetError(textBoxPassword, "A password is required for this connection.");
			else	
				errorProvider1.SetError(textBoxPassword, "");
		}

		private void textBoxPhysicalBaseNameMSSQL_Validated(object sender, System.EventArgs e)
		{
			if (textBoxPhysicalBaseNameMSSQL.Text.Length == 0)
				errorProvider1.SetError(textBoxPhysicalBaseNameMSSQL, "A physical database name is required.");
			else
				errorProvider1.SetError(textBoxPhysicalBaseNameMSSQL, "");
		}

		public void PerformWork1(WizardLibrary baseWizard)
		{

		}

		public void PerformWork2(WizardLibrary baseWizard)
		{

		}

		
		public void ShowHelp()
		{
		}

		public string HeadingLabel
		{
			get
			{
				// Heading text the wizard shows for this page.
				return "Backend Properties";
			}
		}

		public string DescriptionLabel
		{
			get
			{
				return "Specify the essential properties for a database connection.";
			}
		}

		/// <summary>
		/// Reuses the icon of the wizard's first page. A failed cast, a null page, or any other
		/// exception makes the property return null.
		/// </summary>
		public Image Icon
		{
			get
			{
				try
				{
					Page1 page = null;
					page = (Page1)theWizard.getPage(null, 0);
					return page.Icon;
				}
				catch (Exception)
				{
				}
				return null;
			}
		}

		#endregion
		#region Code


		/// <summary>
		/// Resets every group to hidden and disabled, then shows one group for the backend. The
		/// group is enabled only when a config file is generated. For example, oracle with
		/// GenerateConfigfile false shows the VOA group greyed out, with "Oracle User" and "Oracle
		/// Password" labels.
		/// </summary>
		private void ActivateBox()
		{
			if (initialized)
			{
				Parameters parms = theWizard.parameters;

				groupBoxSOF_MSSQL.Visible = false;
				groupBoxSOF_MSSQL.Enabled = false;

				// db name needed for connections and dictionary
				bool genConfig = parms.GenerateConfigfile;
				textBoxDataBaseName.Enabled = genConfig;
				labelDataBaseName.Visible = genConfig;
				textBoxDataBaseName.Visible = genConfig;

				string serverlabel; //server name or web reference name
				if (parms.UsesWebservices) 
					serverlabel = "Web Reference Name"; 
				else 
					serverlabel = "Server Name";

				labelServerLogical.Text = serverlabel;
				// The server box stays usable without config generation when web services are
				// used, because it then holds the web reference name.
				textBoxServerLogical.Enabled = genConfig || parms.UsesWebservices;
				textBoxServerLogical.Visible = genConfig || parms.UsesWebservices;
				
				buttonTestConnection.Enabled = !parms.UsesWebservices;
				groupBoxLOCAL.Enabled = false;
				groupBoxServer.Enabled = false;
				groupBoxVOA.Enabled = false;
				groupBoxLOCAL.Visible = false;
				groupBoxServer.Visible = false;
				groupBoxVOA.Visible = false;

				// A negative BackendIndex or web service use leaves all three groups hidden.
				if (parms.BackendIndex >= 0 && !parms.UsesWebservices)
				{

					if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.openaccess_raldevex])
					{
						groupBoxLOCAL.Enabled = genConfig;
						groupBoxServer.Enabled = false;
						groupBoxVOA.Enabled = false;
						groupBoxLOCAL.Visible = true;
						groupBoxServer.Visible = false;
						groupBoxVOA.Visible = false;
					}
					else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.raldevex_v5_1])
					{
						groupBoxLOCAL.Enabled = false;
						groupBoxServer.Enabled = genConfig;
						groupBoxVOA.Enabled = false;
						groupBoxLOCAL.Visible = false;
						groupBoxServer.Visible = true;
						groupBoxVOA.Visible = false;
					}
					else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.sqlserver] || 
						parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.odbc_dbase])
					{
						groupBoxLOCAL.Enabled = false;
						groupBoxServer.Enabled = false;
						groupBoxVOA.Enabled = genConfig;
						groupBoxLOCAL.Visible = false;
						groupBoxServer.Visible = false;
						groupBoxVOA.Text = "MS SQL Server";
						labelSQLUser.Text = "SQL User";
						labelSQLPassword.Text = "SQL Password";
						groupBoxVOA.Visible = true;
						if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.odbc_dbase])
						{
							// odbc_dbase forces IntegratedSecurity to false in Parameters, and so
							// does the mysql branch below.
							parms.IntegratedSecurity = false;
						}
					}
					else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.oracle])
					{
						groupBoxLOCAL.Enabled = false;
						groupBoxServer.Enabled = false;
						groupBoxVOA.Enabled = genConfig;
						groupBoxLOCAL.Visible = false;
						groupBoxServer.Visible = false;
						groupBoxVOA.Text = "Oracle Server";
						labelSQLUser.Text = "Oracle User";
						labelSQLPassword.Text = "Oracle Password";
						groupBoxVOA.Visible = true;
					}
					else if (parms.BackendString == AddinDefs.BackendStrings[(int)AddinDefs.Backend.mysql])
					{
						groupBoxLOCAL.Enabled = false;
						groupBoxServer.Enabled = false;
						groupBoxVOA.Enabled = genConfig;
						groupBoxLOCAL.Visible = false;
						groupBoxServer.Visible = false;
						groupBoxVOA.Text = "MySql Server";
						labelSQLUser.Text = "MySql User";
						labelSQLPassword.Text = "MySql Password";
						groupBoxVOA.Visible = true;
						// MySql doesn't support Integrated Security
						parms.IntegratedSecurity = false;
					}
				}
			}
		}
		#endregion

		private void textBoxPhysicalBaseNameLOCAL_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void textBoxHostNameServer_TextChanged(object sender, System.EventArgs e)
		{
		}


		private void textBoxPhysicalBaseNameMSSQL_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void buttonDSNs_Click(object sender, System.EventArgs e)
		{

		}

		private void comboBoxDSNs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			// The path changes only when the dialog returns OK. Cancel keeps the earlier path.
			DialogResult res = folderBrowserDatabasePath.ShowDialog(this);
			if (res == DialogResult.OK)
			{
				this.textBoxPhysicalBasePath.Text = this.folderBrowserDatabasePath.SelectedPath;
			}
		}

		private void textBoxPhysicalBaseNameLOCAL_TextChanged_1(object sender, System.EventArgs e)
		{
		
		}

		private void checkBoxSavingPassword_CheckedChanged(object sender, System.EventArgs e)
		{
			// Toggling the save option changes whether a password is required, so the error icon
			// is refreshed.
			textBoxPassword_Validated(null, null); 
		}

		private void checkBoxSavingPassword_mssql_CheckedChanged(object sender, System.EventArgs e)
		{
			// Toggling the save option changes whether credentials are required, so both icons are
			// refreshed.
			textBoxUserPassword_mssql_Validated(null, null); 
		}

		private void checkBoxIntegratedSecurity_mssql_CheckedChanged(object sender, System.EventArgs e)
		{
			// Integrated security disables the credential controls and unchecking it enables them
			// again. The validator call afterwards clears or shows their errors to match.
			if (checkBoxIntegratedSecurity_mssql.Checked)
			{
				checkBoxSavingPassword_mssql.Enabled = false;
				textBoxUser_mssql.Enabled = false;
				textBoxPassword_mssql.Enabled = false;
			}
			else
			{
				checkBoxSavingPassword_mssql.Enabled = true;
				textBoxUser_mssql.Enabled = true;
				textBoxPassword_mssql.Enabled = true;
			}
			textBoxUserPassword_mssql_Validated(null, null); 
		}

		private void buttonTestConnection_Click(object sender, System.EventArgs e)
		{
			// Runs the same checks as the Next button, so a connection is never tested with
			// missing required fields.
			if (this.VerifyNext() == false) 
				return;
			Parameters parms = theWizard.parameters;
			// Syncing first makes Parameters hold the values currently on screen, not the values
			// from the last page change.
			SyncToParameters();

			TestConnection dlg = new TestConnection();
			dlg.Location = theWizard.Location;
			// The dialog is shown modeless at the wizard's location. Its Parameters property is
			// assigned after Show.
			dlg.Show();
			dlg.Parameters = parms;
		}

	}
}
