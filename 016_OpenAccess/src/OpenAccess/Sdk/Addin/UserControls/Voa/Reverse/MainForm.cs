/*
 * Shows one reverse-engineering mapping in two tabs, each holding a control that shares the same
 * ReverseProperties object: a tree view and a class view. The constructor gives both controls the
 * properties, lets InitializeComponent build the tabs and panels, then docks each control into its
 * panel. Setting Model hands one TreeGenModel to both controls. The OK, Cancel and Reload buttons
 * close the modal dialog with OK, Cancel or Retry for the caller to act on, and Help opens help
 * chosen by the selected tab.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using java.util;

using OpenAccess.Sdk.CodeModelWrapper;
using OpenAccess.Config;

using com.valvirel.core.jdo.tools.workbench.classgeneration.codegen;
using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
using ZenreTra.Sdk.Addin.Exceptions;
using ZenreTra.Sdk.Addin.Model;
using OpenAccess.Sdk.Addin.Utils;
using ZenreTra.Sdk.Addin.Config;
using System.Windows.Forms.Design;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    internal class MainForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonReloadSchema;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPageTree;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabContro1;
        private System.Windows.Forms.TabPage tabPageClassView;
        private System.Windows.Forms.Panel panel2;
        private ReverseMainCtrl mainCtrl;
        private Button buttonHelp;

        private ClassViewMainCtrl classCtrl;
        /// <summary>
        /// These must equal the Name values given to the tab pages in InitializeComponent, since
        /// tabs are recognised by Name and not by reference.
        /// </summary>
        private string tabPageClassViewName = "tabPageClassView";
        private string tabPageTreeViewName = "tabPageTree";

        public MainForm(ReverseProperties properties)
        {
            this.mainCtrl = new ReverseMainCtrl();
            this.mainCtrl.Properties = properties;
            this.classCtrl = new ClassViewMainCtrl();
            this.classCtrl.Properties = properties;

            // panel1 and panel2 are null until InitializeComponent creates them, so the controls
            // can only be added after this call.
            InitializeComponent();
            // add the user control to the form
            this.SuspendLayout();
            this.mainCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainCtrl.Location = new System.Drawing.Point(0, 0);
            this.mainCtrl.Name = "mainCtrl";
            // With Dock set to Fill, the panel decides the real size, so this fixed size only
            // matters until layout resumes.
            this.mainCtrl.Size = new System.Drawing.Size(200, 672);
            this.mainCtrl.TabIndex = 0;
            panel1.Controls.Add(this.mainCtrl);
            this.classCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.classCtrl.Location = new System.Drawing.Point(0, 0);
            this.classCtrl.Name = "classCtrl";
            this.classCtrl.Size = new System.Drawing.Size(200, 672);
            this.classCtrl.TabIndex = 0;
            panel2.Controls.Add(this.classCtrl);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonReloadSchema = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabContro1 = new System.Windows.Forms.TabControl();
            this.tabPageClassView = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabPageTree = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabContro1.SuspendLayout();
            this.tabPageClassView.SuspendLayout();
            this.tabPageTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider1.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.Location = new System.Drawing.Point(400, 496);
            this.buttonOK.Name = "buttonOK";
            this.helpProvider1.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(75, 24);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider1.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.Location = new System.Drawing.Point(482, 496);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider1.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(79, 24);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonReloadSchema
            // 
            this.buttonReloadSchema.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonReloadSchema.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.helpProvider1.SetHelpKeyword(this.buttonReloadSchema, "ReloadDatabaseSchema");
            this.helpProvider1.SetHelpNavigator(this.buttonReloadSchema, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonReloadSchema.Location = new System.Drawing.Point(8, 497);
            this.buttonReloadSchema.Name = "buttonReloadSchema";
            this.helpProvider1.SetShowHelp(this.buttonReloadSchema, true);
            this.buttonReloadSchema.Size = new System.Drawing.Size(176, 24);
            this.buttonReloadSchema.TabIndex = 7;
            this.buttonReloadSchema.Text = "Reload Database Schema";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider1.SetHelpNavigator(this.buttonHelp, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonHelp.Location = new System.Drawing.Point(568, 496);
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider1.SetShowHelp(this.buttonHelp, true);
            this.buttonHelp.Size = new System.Drawing.Size(75, 24);
            this.buttonHelp.TabIndex = 9;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // tabContro1
            // 
            this.tabContro1.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabContro1.Controls.Add(this.tabPageClassView);
            this.tabContro1.Controls.Add(this.tabPageTree);
            this.tabContro1.Location = new System.Drawing.Point(8, 8);
            this.tabContro1.Name = "tabContro1";
            this.tabContro1.SelectedIndex = 0;
            this.tabContro1.Size = new System.Drawing.Size(640, 480);
            this.tabContro1.TabIndex = 8;
            this.tabContro1.SelectedIndexChanged += new System.EventHandler(this.TabChanged);
            // 
            // tabPageClassView
            // 
            this.tabPageClassView.Controls.Add(this.panel2);
            this.tabPageClassView.Location = new System.Drawing.Point(4, 22);
            this.tabPageClassView.Name = "tabPageClassView";
            this.tabPageClassView.Size = new System.Drawing.Size(632, 454);
            this.tabPageClassView.TabIndex = 1;
            this.tabPageClassView.Text = "Class View";
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(632, 454);
            this.panel2.TabIndex = 0;
            // 
            // tabPageTree
            // 
            this.tabPageTree.Controls.Add(this.panel1);
            this.tabPageTree.Location = new System.Drawing.Point(4, 22);
            this.tabPageTree.Name = "tabPageTree";
            this.tabPageTree.Size = new System.Drawing.Size(632, 454);
            this.tabPageTree.TabIndex = 1;
            this.tabPageTree.Text = "Tree View";
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(632, 454);
            this.panel1.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(655, 526);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.tabContro1);
            this.Controls.Add(this.buttonReloadSchema);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Renvizo OpenAccess - Reverse Engineering";
            this.tabContro1.ResumeLayout(false);
            this.tabPageClassView.ResumeLayout(false);
            this.tabPageTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void TabChanged(object sender, System.EventArgs e)
        {
            // Only a switch to the tree tab does anything here, asking mainCtrl to refresh its
            // controls with a null node; a switch to the class view is ignored.
            if (tabContro1.SelectedTab.Name == this.tabPageTreeViewName)
            {
                mainCtrl.RefreshControlsForNode(null);
            }
        }

        public TreeGenModel Model
        {
            get { return mainCtrl.Model; }
            // Both controls get the same instance, so changes made in either tab act on one model,
            // while the getter reads mainCtrl's copy only.
            set
            {
                mainCtrl.Model = value;
                classCtrl.Model = value;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, HelpNamespace);
        }

        public string HelpNamespace
        {
            get
            {
                // Every tab other than the tree tab, including the class view, falls through to
                // Helper.HelpGridView.
                if (tabContro1.SelectedTab.Name == this.tabPageTreeViewName)
                {
                    return mainCtrl.HelpNamespace;
                }
                else
                {
                    return Helper.HelpGridView;
                }
            }
        }


    }

}
