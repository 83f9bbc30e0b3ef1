/*
 * Wizard page that edits the database-connection and project-type settings held in the owning
 * wizard's parameters object. InitializeParam copies those parameters into the controls when the
 * page loads. While it does so, the initialized flag stops change handlers fired during setup from
 * writing half-loaded values back. After setup, the radio button and most check box handlers lead
 * into ActivateBoxes, which first syncs the controls into the parameters and then shows, hides,
 * enables or checks dependent controls from the result. PageLeaved does a final sync, and
 * VerifyNext blocks moving on while a required connection id is empty.
 */
using System;
using System.ComponentModel;
using InsideVSNet.WizardLibrary;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using VSLangProj;
using EnvDTE;
using EnvDTE80;

namespace OpenAccess.Sdk.Addin.Wizards.EnableProject {
   /// <summary>
   /// Database connection settings for the project.
   /// </summary>
   [ComVisible(false)]
   internal class Page2 : System.Windows.Forms.UserControl,IWizardPage {
      private System.Windows.Forms.HelpProvider helpProvider1;
      /// <summary>
      /// Set by Initialize, which has to run before the page loads, because InitializeParam and the
      /// handlers dereference it.
      /// </summary>
      private Wizard theWizard;
      private System.Windows.Forms.ToolTip toolTip1;
      private System.Windows.Forms.TextBox textBoxConnectionId;
      private System.Windows.Forms.ErrorProvider errorProvider1;
      private System.Windows.Forms.Label labelConnection;
      private System.Windows.Forms.CheckBox checkBoxEnhancer;
      private System.Windows.Forms.CheckBox checkBoxDBAccess;
      private System.Windows.Forms.Label labelDBBackend;
      private System.Windows.Forms.ComboBox comboBoxDBBackend;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.RadioButton radioButtonGenerateProxy;
      private System.Windows.Forms.RadioButton radioButtonGenerateNone;
      private System.Windows.Forms.RadioButton radioButtonGenerateDisconnected;
      private System.Windows.Forms.RadioButton radioButtonGenerateConnected;
      private System.Windows.Forms.CheckBox checkBoxGenVWS;
      private System.Windows.Forms.Panel panelGenerate;
      private System.Windows.Forms.CheckBox checkBoxSmartClient;
      private System.Windows.Forms.CheckBox checkBoxWebService;
      private System.Windows.Forms.Label labelProjectType;
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Setup routine
      /// </summary>
      public Page2() {
         InitializeComponent();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing ) {
         if( disposing ){
            if(components != null) {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         this.helpProvider1 = new System.Windows.Forms.HelpProvider();
         this.checkBoxDBAccess = new System.Windows.Forms.CheckBox();
         this.textBoxConnectionId = new System.Windows.Forms.TextBox();
         this.labelConnection = new System.Windows.Forms.Label();
         this.checkBoxEnhancer = new System.Windows.Forms.CheckBox();
         this.comboBoxDBBackend = new System.Windows.Forms.ComboBox();
         this.checkBoxGenVWS = new System.Windows.Forms.CheckBox();
         this.radioButtonGenerateProxy = new System.Windows.Forms.RadioButton();
         this.radioButtonGenerateNone = new System.Windows.Forms.RadioButton();
         this.radioButtonGenerateDisconnected = new System.Windows.Forms.RadioButton();
         this.radioButtonGenerateConnected = new System.Windows.Forms.RadioButton();
         this.checkBoxSmartClient = new System.Windows.Forms.CheckBox();
         this.checkBoxWebService = new System.Windows.Forms.CheckBox();
         this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
         this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
         this.labelDBBackend = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.labelProjectType = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.panelGenerate = new System.Windows.Forms.Panel();
         this.panelGenerate.SuspendLayout();
         this.SuspendLayout();
         // 
         // helpProvider1
         // 
         this.helpProvider1.HelpNamespace = "ms-help://OpenAccess/VS-Wizards/html/EnableProject/EnableProject_p2_Connection.htm" +
            "";
         // 
         // checkBoxDBAccess
         // 
         this.checkBoxDBAccess.Checked = true;
         this.checkBoxDBAccess.CheckState = System.Windows.Forms.CheckState.Checked;
         this.helpProvider1.SetHelpKeyword(this.checkBoxDBAccess, "DBaccess");
         this.helpProvider1.SetHelpNavigator(this.checkBoxDBAccess, System.Windows.Forms.HelpNavigator.Topic);
         this.checkBoxDBAccess.Location = new System.Drawing.Point(152, 8);
         this.checkBoxDBAccess.Name = "checkBoxDBAccess";
         this.helpProvider1.SetShowHelp(this.checkBoxDBAccess, true);
         this.checkBoxDBAccess.Size = new System.Drawing.Size(112, 24);
         this.checkBoxDBAccess.TabIndex = 11;
         this.checkBoxDBAccess.Text = "Auto DB Update";
         this.toolTip1.SetToolTip(this.checkBoxDBAccess, "Automatically create or update database/schema as appropriate.");
         this.checkBoxDBAccess.CheckedChanged += new System.EventHandler(this.checkBoxDBAccess_CheckedChanged);
         // 
         // textBoxConnectionId
         // 
         this.textBoxConnectionId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.helpProvider1.SetHelpKeyword(this.textBoxConnectionId, "ConnectionId");
         this.helpProvider1.SetHelpNavigator(this.textBoxConnectionId, System.Windows.Forms.HelpNavigator.Topic);
         this.errorProvider1.SetIconAlignment(this.textBoxConnectionId, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
         this.textBoxConnectionId.Location = new System.Drawing.Point(152, 184);
         this.textBoxConnectionId.Name = "textBoxConnectionId";
         this.helpProvider1.SetShowHelp(this.textBoxConnectionId, true);
         this.textBoxConnectionId.Size = new System.Drawing.Size(328, 20);
         this.textBoxConnectionId.TabIndex = 21;
         this.textBoxConnectionId.Text = "DatabaseConnection1";
         this.toolTip1.SetToolTip(this.textBoxConnectionId, "A connection identifier");
         this.textBoxConnectionId.Validated += new System.EventHandler(this.textBoxConnectionId_Validated);
         // 
         // labelConnection
         // 
         this.labelConnection.Location = new System.Drawing.Point(16, 186);
         this.labelConnection.Name = "labelConnection";
         this.helpProvider1.SetShowHelp(this.labelConnection, true);
         this.labelConnection.Size = new System.Drawing.Size(120, 16);
         this.labelConnection.TabIndex = 14;
         this.labelConnection.Text = "Connection Id";
         // 
         // checkBoxEnhancer
         // 
         this.checkBoxEnhancer.Checked = true;
         this.checkBoxEnhancer.CheckState = System.Windows.Forms.CheckState.Checked;
         this.helpProvider1.SetHelpKeyword(this.checkBoxEnhancer, "EnableEnhancer");
         this.helpProvider1.SetHelpNavigator(this.checkBoxEnhancer, System.Windows.Forms.HelpNavigator.Topic);
         this.checkBoxEnhancer.Location = new System.Drawing.Point(272, 8);
         this.checkBoxEnhancer.Name = "checkBoxEnhancer";
         this.checkBoxEnhancer.RightToLeft = System.Windows.Forms.RightToLeft.No;
         this.helpProvider1.SetShowHelp(this.checkBoxEnhancer, true);
         this.checkBoxEnhancer.Size = new System.Drawing.Size(112, 24);
         this.checkBoxEnhancer.TabIndex = 12;
         this.checkBoxEnhancer.Text = "Call Enhancer";
         this.toolTip1.SetToolTip(this.checkBoxEnhancer, "Call OpenAccess Enhancer as post compiling step.");
         this.checkBoxEnhancer.CheckedChanged += new System.EventHandler(this.checkBoxEnhancer_CheckedChanged);
         // 
         // comboBoxDBBackend
         // 
         this.comboBoxDBBackend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.comboBoxDBBackend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.helpProvider1.SetHelpKeyword(this.comboBoxDBBackend, "DatabaseBackend");
         this.helpProvider1.SetHelpNavigator(this.comboBoxDBBackend, System.Windows.Forms.HelpNavigator.Topic);
         this.comboBoxDBBackend.Location = new System.Drawing.Point(152, 216);
         this.comboBoxDBBackend.Name = "comboBoxDBBackend";
         this.helpProvider1.SetShowHelp(this.comboBoxDBBackend, true);
         this.comboBoxDBBackend.Size = new System.Drawing.Size(344, 21);
         this.comboBoxDBBackend.TabIndex = 23;
         this.toolTip1.SetToolTip(this.comboBoxDBBackend, "Choose a database backend");
         this.comboBoxDBBackend.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBBackend_SelectedIndexChanged);
         // 
         // checkBoxGenVWS
         // 
         this.checkBoxGenVWS.Checked = true;
         this.checkBoxGenVWS.CheckState = System.Windows.Forms.CheckState.Checked;
         this.helpProvider1.SetHelpKeyword(this.checkBoxGenVWS, "GenWS");
         this.helpProvider1.SetHelpNavigator(this.checkBoxGenVWS, System.Windows.Forms.HelpNavigator.Topic);
         this.checkBoxGenVWS.Location = new System.Drawing.Point(8, 96);
         this.checkBoxGenVWS.Name = "checkBoxGenVWS";
         this.helpProvider1.SetShowHelp(this.checkBoxGenVWS, true);
         this.checkBoxGenVWS.Size = new System.Drawing.Size(208, 16);
         this.checkBoxGenVWS.TabIndex = 43;
         this.checkBoxGenVWS.Text = "Generate OpenAccess WebService";
         this.toolTip1.SetToolTip(this.checkBoxGenVWS, "Generate a OpenAccess WebService");
         // 
         // radioButtonGenerateProxy
         // 
         this.helpProvider1.SetHelpKeyword(this.radioButtonGenerateProxy, "OCP_Proxy");
         this.helpProvider1.SetHelpNavigator(this.radioButtonGenerateProxy, System.Windows.Forms.HelpNavigator.Topic);
         this.radioButtonGenerateProxy.Location = new System.Drawing.Point(8, 72);
         this.radioButtonGenerateProxy.Name = "radioButtonGenerateProxy";
         this.helpProvider1.SetShowHelp(this.radioButtonGenerateProxy, true);
         this.radioButtonGenerateProxy.Size = new System.Drawing.Size(192, 24);
         this.radioButtonGenerateProxy.TabIndex = 42;
         this.radioButtonGenerateProxy.Text = "OpenAccess WebService Access";
         this.toolTip1.SetToolTip(this.radioButtonGenerateProxy, "You want to use a OpenAccess WebService");
         this.radioButtonGenerateProxy.CheckedChanged += new System.EventHandler(this.radioButtonGenerateProxy_CheckedChanged);
         // 
         // radioButtonGenerateNone
         // 
         this.helpProvider1.SetHelpKeyword(this.radioButtonGenerateNone, "OCP_None");
         this.helpProvider1.SetHelpNavigator(this.radioButtonGenerateNone, System.Windows.Forms.HelpNavigator.Topic);
         this.radioButtonGenerateNone.Location = new System.Drawing.Point(8, 56);
         this.radioButtonGenerateNone.Name = "radioButtonGenerateNone";
         this.helpProvider1.SetShowHelp(this.radioButtonGenerateNone, true);
         this.radioButtonGenerateNone.Size = new System.Drawing.Size(88, 16);
         this.radioButtonGenerateNone.TabIndex = 41;
         this.radioButtonGenerateNone.Text = "None";
         this.toolTip1.SetToolTip(this.radioButtonGenerateNone, "You don\'t need support");
         this.radioButtonGenerateNone.CheckedChanged += new System.EventHandler(this.radioButtonGenerateNone_CheckedChanged);
         // 
         // radioButtonGenerateDisconnected
         // 
         this.helpProvider1.SetHelpKeyword(this.radioButtonGenerateDisconnected, "OCP_Container");
         this.helpProvider1.SetHelpNavigator(this.radioButtonGenerateDisconnected, System.Windows.Forms.HelpNavigator.Topic);
         this.radioButtonGenerateDisconnected.Location = new System.Drawing.Point(8, 32);
         this.radioButtonGenerateDisconnected.Name = "radioButtonGenerateDisconnected";
         this.helpProvider1.SetShowHelp(this.radioButtonGenerateDisconnected, true);
         this.radioButtonGenerateDisconnected.Size = new System.Drawing.Size(185, 16);
         this.radioButtonGenerateDisconnected.TabIndex = 40;
         this.radioButtonGenerateDisconnected.Text = "Disconnected  Database Access";
         this.toolTip1.SetToolTip(this.radioButtonGenerateDisconnected, "You work disconnected using ObjectContainer");
         this.radioButtonGenerateDisconnected.CheckedChanged += new System.EventHandler(this.radioButtonGenerateDisconnected_CheckedChanged);
         // 
         // radioButtonGenerateConnected
         // 
         this.radioButtonGenerateConnected.Checked = true;
         this.helpProvider1.SetHelpKeyword(this.radioButtonGenerateConnected, "OCP_Scope");
         this.helpProvider1.SetHelpNavigator(this.radioButtonGenerateConnected, System.Windows.Forms.HelpNavigator.Topic);
         this.radioButtonGenerateConnected.Location = new System.Drawing.Point(8, 8);
         this.radioButtonGenerateConnected.Name = "radioButtonGenerateConnected";
         this.helpProvider1.SetShowHelp(this.radioButtonGenerateConnected, true);
         this.radioButtonGenerateConnected.Size = new System.Drawing.Size(181, 16);
         this.radioButtonGenerateConnected.TabIndex = 39;
         this.radioButtonGenerateConnected.TabStop = true;
         this.radioButtonGenerateConnected.Text = "Connected Database Access";
         this.toolTip1.SetToolTip(this.radioButtonGenerateConnected, "You work directly with a database");
         this.radioButtonGenerateConnected.CheckedChanged += new System.EventHandler(this.radioButtonGenerateConnected_CheckedChanged);
         // 
         // checkBoxSmartClient
         // 
         this.helpProvider1.SetHelpKeyword(this.checkBoxSmartClient, "SmartClient");
         this.helpProvider1.SetHelpNavigator(this.checkBoxSmartClient, System.Windows.Forms.HelpNavigator.Topic);
         this.checkBoxSmartClient.Location = new System.Drawing.Point(152, 32);
         this.checkBoxSmartClient.Name = "checkBoxSmartClient";
         this.helpProvider1.SetShowHelp(this.checkBoxSmartClient, true);
         this.checkBoxSmartClient.TabIndex = 37;
         this.checkBoxSmartClient.Text = "Smart Client";
         this.toolTip1.SetToolTip(this.checkBoxSmartClient, "The project gets data from a webservice");
         this.checkBoxSmartClient.CheckedChanged += new System.EventHandler(this.checkBoxSmartClient_CheckedChanged);
         // 
         // checkBoxWebService
         // 
         this.checkBoxWebService.Enabled = false;
         this.checkBoxWebService.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.helpProvider1.SetHelpKeyword(this.checkBoxWebService, "ASPserver");
         this.helpProvider1.SetHelpNavigator(this.checkBoxWebService, System.Windows.Forms.HelpNavigator.Topic);
         this.checkBoxWebService.Location = new System.Drawing.Point(272, 32);
         this.checkBoxWebService.Name = "checkBoxWebService";
         this.helpProvider1.SetShowHelp(this.checkBoxWebService, true);
         this.checkBoxWebService.Size = new System.Drawing.Size(128, 24);
         this.checkBoxWebService.TabIndex = 38;
         this.checkBoxWebService.TabStop = false;
         this.checkBoxWebService.Text = "WebService Project";
         this.toolTip1.SetToolTip(this.checkBoxWebService, "The project is an ASP WebService project");
         this.checkBoxWebService.Visible = false;
         // 
         // errorProvider1
         // 
         this.errorProvider1.ContainerControl = this;
         // 
         // labelDBBackend
         // 
         this.labelDBBackend.Location = new System.Drawing.Point(16, 219);
         this.labelDBBackend.Name = "labelDBBackend";
         this.labelDBBackend.Size = new System.Drawing.Size(120, 14);
         this.labelDBBackend.TabIndex = 0;
         this.labelDBBackend.Text = "Database Backend";
         // 
         // label1
         // 
         this.label1.Location = new System.Drawing.Point(16, 12);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(128, 16);
         this.label1.TabIndex = 24;
         this.label1.Text = "Post Build Steps";
         // 
         // labelProjectType
         // 
         this.labelProjectType.Location = new System.Drawing.Point(16, 36);
         this.labelProjectType.Name = "labelProjectType";
         this.labelProjectType.Size = new System.Drawing.Size(100, 16);
         this.labelProjectType.TabIndex = 25;
         this.labelProjectType.Text = "Project Type";
         // 
         // label3
         // 
         this.label3.Location = new System.Drawing.Point(16, 72);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(128, 16);
         this.label3.TabIndex = 30;
         this.label3.Text = "Generate Helper Class";
         // 
         // panelGenerate
         // 
         this.panelGenerate.Controls.Add(this.checkBoxGenVWS);
         this.panelGenerate.Controls.Add(this.radioButtonGenerateProxy);
         this.panelGenerate.Controls.Add(this.radioButtonGenerateNone);
         this.panelGenerate.Controls.Add(this.radioButtonGenerateDisconnected);
         this.panelGenerate.Controls.Add(this.radioButtonGenerateConnected);
         this.panelGenerate.Location = new System.Drawing.Point(144, 64);
         this.panelGenerate.Name = "panelGenerate";
         this.panelGenerate.Size = new System.Drawing.Size(336, 120);
         this.panelGenerate.TabIndex = 36;
         // 
         // Page2
         // 
         this.Controls.Add(this.checkBoxWebService);
         this.Controls.Add(this.checkBoxSmartClient);
         this.Controls.Add(this.panelGenerate);
         this.Controls.Add(this.label3);
         this.Controls.Add(this.labelProjectType);
         this.Controls.Add(this.label1);
         this.Controls.Add(this.labelDBBackend);
         this.Controls.Add(this.comboBoxDBBackend);
         this.Controls.Add(this.checkBoxEnhancer);
         this.Controls.Add(this.textBoxConnectionId);
         this.Controls.Add(this.labelConnection);
         this.Controls.Add(this.checkBoxDBAccess);
         this.helpProvider1.SetHelpKeyword(this, "XXX");
         this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
         this.Name = "Page2";
         this.helpProvider1.SetShowHelp(this, true);
         this.Size = new System.Drawing.Size(496, 256);
         this.Load += new System.EventHandler(this.PageLoaded);
         this.panelGenerate.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion

      public void Initialize(InsideVSNet.WizardLibrary.WizardLibrary baseWizard) {
         theWizard = (Wizard)baseWizard;
      }
      /// <summary>
      /// Stays false while InitializeParam fills the controls; SyncToParameters and the DB update
      /// and backend handlers do nothing until it is true, so programmatic changes during loading
      /// cannot overwrite the parameters.
      /// </summary>
      bool initialized=false;
      public void InitializeParam() {
         initialized=false;
         // The wizard is disabled and captures the mouse while the controls are loaded; both are
         // restored at the end.
         theWizard.Enabled=false;
         theWizard.Capture=true;
         checkBoxEnhancer.Checked=theWizard.parameters.UseEnhancer;
         checkBoxDBAccess.Checked=theWizard.parameters.UpdateDB;
         textBoxConnectionId.Text=theWizard.parameters.ConnectionName;
         checkBoxWebService.Visible=false;
         checkBoxGenVWS.Visible=false;
         // The smart client and web service boxes are preset only when web services are supported;
         // UsesWebservices is tested first, so at most one of the two is checked here.
         if(theWizard.parameters.SupportsWebservices) {
            if(theWizard.parameters.UsesWebservices) {
               checkBoxSmartClient.Checked=theWizard.parameters.UsesWebservices;
            } else if(theWizard.parameters.IsWebservice) {
               checkBoxWebService.Checked=theWizard.parameters.IsWebservice;
               checkBoxGenVWS.Checked = theWizard.parameters.GenerateWebservice;
               checkBoxGenVWS.Visible=true;
            }
            // Setting a radio button raises its CheckedChanged and so ActivateBoxes, but with
            // initialized still false the sync inside it is skipped and the layout follows the
            // stored parameters.
            SelectGenerateButton();
            ActivateBoxes();
         }
         comboBoxDBBackend.Items.AddRange((object[])theWizard.parameters.BackendStrings);
         // A stored backend index is applied only when there is at least one backend and the
         // project is not a smart client; otherwise the list stays unselected.
         if(theWizard.parameters.BackendStrings.Length >0 && !theWizard.parameters.UsesWebservices) {
            comboBoxDBBackend.SelectedIndex=theWizard.parameters.BackendIndex;
         }
         initialized=true;
         // With the flag now set, both handlers are called directly so their side effects apply to
         // the loaded values: the DB update handler locks the enhancer box and reruns
         // ActivateBoxes, and the backend handler writes the current selection back to
         // BackendIndex.
         checkBoxDBAccess_CheckedChanged(null,null);
         comboBoxDBBackend_SelectedIndexChanged(null,null);

         // Zero or one backend offers no real choice, so the combo is disabled; it is also
         // disabled for smart client projects.
         if(theWizard.parameters.BackendStrings.Length<=1 || theWizard.parameters.UsesWebservices) {
            comboBoxDBBackend.Enabled=false;
         }
         theWizard.Capture=false;
         theWizard.Enabled=true;
      }

      private void PageLoaded(object sender, System.EventArgs e) {
         InitializeParam();
      }
      /// <summary>
      /// Update UI environment, called when page wants to be displayed.
      /// </summary>
      public void PageEntered() {
         // Points the wizard's help provider at this page's help namespace, so help invoked from
         // the wizard opens this page's topic.
         theWizard.helpProvider1.HelpNamespace=helpProvider1.HelpNamespace;
      }

      /// <summary>
      /// Move the UI entries into the parameters.
      /// </summary>
      private void SyncToParameters() {
         // Skipped before loading finishes so control defaults never replace stored parameters.
         // GenerateOCP is false only for None, and UseContainer is true for both Disconnected and
         // Proxy. PhysicalBasename is filled from Basename only while it is unset.
         if(initialized) {
            theWizard.parameters.UseEnhancer=checkBoxEnhancer.Checked;
            theWizard.parameters.UpdateDB=checkBoxDBAccess.Checked;
            theWizard.parameters.ConnectionName=textBoxConnectionId.Text;
            theWizard.parameters.IsWebservice=checkBoxWebService.Checked;
            theWizard.parameters.UsesWebservices=checkBoxSmartClient.Checked;
            theWizard.parameters.GenerateWebservice=checkBoxGenVWS.Checked;
            theWizard.parameters.GenerateOCP=!radioButtonGenerateNone.Checked;
            theWizard.parameters.UseContainer=radioButtonGenerateDisconnected.Checked || radioButtonGenerateProxy.Checked;
            if(theWizard.parameters.PhysicalBasename==null) {
               theWizard.parameters.PhysicalBasename=theWizard.parameters.Basename;
            }
         }
      }

      /// <summary>
      /// Called when the user left the page.
      /// </summary>
      public void PageLeaved() {
         SyncToParameters();
      }

      /// <summary>
      /// This function is called when the user hits next, so all entries can be checked before
      /// proceeding. Return false to prohibit this.
      /// </summary>
      public bool VerifyNext() {
         // The connection id is required only when a config file is generated; an empty id sets
         // the error icon through the validation handler and returns false, keeping the wizard on
         // this page.
         bool dbaccess = theWizard.parameters.GenerateConfigfile;
         bool rv=true;
         if(dbaccess && textBoxConnectionId.Text.CompareTo("")==0) {
            textBoxConnectionId_Validated(null,null);
            rv=false;
         }
         return rv;
      }
      private void SelectGenerateButton() {
         // Picks the helper-class option by priority: a class library that is not a web project
         // always gets None. After that, None is chosen if no helper class is wanted, Proxy for
         // smart clients, Disconnected when a container is used, and Connected otherwise. For
         // example, GenerateOCP true, UsesWebservices false and UseContainer true lands on
         // Disconnected.
         if(theWizard.theActiveProject.IsClassLibrary() && !theWizard.theActiveProject.IsWebProject()) {
            radioButtonGenerateNone.Checked=true;
            return;
         }
         if(!theWizard.parameters.GenerateOCP) {
            radioButtonGenerateNone.Checked=true;
            return;
         }
         if(theWizard.parameters.UsesWebservices) {
            radioButtonGenerateProxy.Checked=true;
            return;
         }
         if(theWizard.parameters.UseContainer) {
            radioButtonGenerateDisconnected.Checked=theWizard.parameters.UseContainer;
            return;
         }
         radioButtonGenerateConnected.Checked=true;
      }
      private void ActivateBoxes() {
         // Syncs first so the checks below read GenerateConfigfile and UsesWebservices as they
         // follow from the current controls.
         SyncToParameters();
         bool visible=theWizard.parameters.GenerateConfigfile;
         textBoxConnectionId.Enabled=visible;
         textBoxConnectionId.Visible=visible;
         labelConnection.Visible=visible;
         // The backend combo follows the connection id's visibility but is also hidden with at
         // most one backend or for a smart client; with one backend and a config file, the id box
         // shows and the combo does not.
         if(theWizard.parameters.BackendStrings.Length<=1 ||
            theWizard.parameters.UsesWebservices) {
            visible=false;
         }
         comboBoxDBBackend.Enabled=visible;
         comboBoxDBBackend.Visible=visible;
         labelDBBackend.Visible=visible;
         // An ASP web service project hides the smart client choice and offers generating a web
         // service instead, which stays unchecked and disabled unless Disconnected is selected.
         bool aspweb=checkBoxWebService.Checked;
         checkBoxGenVWS.Visible=aspweb;
         checkBoxGenVWS.Enabled=aspweb;
         checkBoxSmartClient.Visible=!aspweb;
         labelProjectType.Visible=!aspweb;

         if(aspweb &&
            !radioButtonGenerateDisconnected.Checked) { // WS is available only in disconnected mode.
            checkBoxGenVWS.Checked=false;
            checkBoxGenVWS.Enabled=false;
         }
         // A smart client reaches data only through the proxy, so the direct access options are
         // disabled and the Proxy option is shown only in this case.
         bool uswebs=checkBoxSmartClient.Checked;
         radioButtonGenerateConnected.Enabled=!uswebs;
         radioButtonGenerateDisconnected.Enabled=!uswebs;
         // Web projects get no backend selection, no automatic database update and no enhancer
         // step; the chained assignment sets all six properties to false. Unchecking the DB update
         // box here can raise its handler, which reenters this method.
         if(theWizard.parameters.IsWebProject) {
            comboBoxDBBackend.SelectedIndex=-1;
            checkBoxDBAccess.Checked=checkBoxDBAccess.Enabled=
            checkBoxEnhancer.Checked=checkBoxEnhancer.Enabled=
            comboBoxDBBackend.Visible=labelDBBackend.Visible=false;
         }
         radioButtonGenerateProxy.Visible=uswebs;
      }

      private void textBoxConnectionId_Validated(object sender, System.EventArgs e) {
         // An empty error string removes the icon, so a filled box clears any earlier error.
         if(textBoxConnectionId.Text.CompareTo("")==0) {
            errorProvider1.SetError(textBoxConnectionId,"A connection id is required.");
         } else {
            errorProvider1.SetError(textBoxConnectionId,"");
         }
      }

      public void PerformWork1(InsideVSNet.WizardLibrary.WizardLibrary baseWizard) {
      }

      public void PerformWork2(InsideVSNet.WizardLibrary.WizardLibrary baseWizard) {
      }

      public void ShowHelp() {
      }

      private void textBoxDataBaseName_TextChanged(object sender, System.EventArgs e) {
         theWizard.parameters.PhysicalBasename=null;
      }

		private void checkBoxDBAccess_CheckedChanged(object sender, System.EventArgs e) {
         // An automatic database update needs the enhancer, so checking it forces the enhancer on
         // and locks it; unchecking only unlocks it and leaves its state as it was.
         if(initialized) {
            theWizard.parameters.UpdateDB=checkBoxDBAccess.Checked;
            if(checkBoxDBAccess.Checked) {
               checkBoxEnhancer.Checked=true;
               checkBoxEnhancer.Enabled=false;
            } else {
               checkBoxEnhancer.Enabled=true;
            }
            ActivateBoxes();
         }
		}

		private void checkBoxEnhancer_CheckedChanged(object sender, System.EventArgs e) {
		}

      private void comboBoxDBBackend_SelectedIndexChanged(object sender, System.EventArgs e) {
         // Records only a real selection on a project that is not a smart client, so clearing the
         // selection (index -1, as ActivateBoxes does for web projects) leaves BackendIndex
         // unchanged.
         if(initialized && comboBoxDBBackend.SelectedIndex>=0 && !theWizard.parameters.UsesWebservices &&
                  comboBoxDBBackend.SelectedItem!=null) {
            theWizard.parameters.BackendIndex=comboBoxDBBackend.SelectedIndex;
         }
      }
      #region implementation of IWizardPage

      public string HeadingLabel {
         get {return "Database Connection";}
      }

      public string DescriptionLabel {
         get {return "Choose the database connection and the project settings.";}
      }

      public Image Icon {
         get {
            // Reuses the icon of the wizard's first page; if that page cannot be fetched or is not
            // a Page1, the exception is swallowed and no icon is shown.
            try {
               Page1 p1 = null;
               p1 = (Page1)theWizard.getPage(null, 0);
               return p1.Icon;
            } catch(Exception) {}
            return null;
         }
      }
      #endregion

      /// <summary>
      /// Each option reruns ActivateBoxes so parameters and dependent controls follow the new
      /// choice; switching buttons raises this for both the old and the new one.
      /// </summary>
      private void radioButtonGenerateConnected_CheckedChanged(object sender, System.EventArgs e) {
         ActivateBoxes();
      }

      private void radioButtonGenerateDisconnected_CheckedChanged(object sender, System.EventArgs e) {
         ActivateBoxes();
      }

      private void radioButtonGenerateNone_CheckedChanged(object sender, System.EventArgs e) {
         ActivateBoxes();
      }

      private void radioButtonGenerateProxy_CheckedChanged(object sender, System.EventArgs e) {
         ActivateBoxes();
      }

      private void checkBoxSmartClient_CheckedChanged(object sender, System.EventArgs e) {
	 // Turning smart client on clears automatic database update and moves a direct access choice
	 // to Proxy, leaving None alone; turning it off moves Proxy back to Connected. These changes
	 // raise their own handlers before the final ActivateBoxes.
	 if(checkBoxSmartClient.Checked) {
	    if(checkBoxDBAccess.Checked) checkBoxDBAccess.Checked=false;
	    if(radioButtonGenerateConnected.Checked || radioButtonGenerateDisconnected.Checked)
	       radioButtonGenerateProxy.Checked=true;
	 } else {
	    if(radioButtonGenerateProxy.Checked) {
	       radioButtonGenerateConnected.Checked=true;
	    }
	 }
	 ActivateBoxes();
      }


   }
}
