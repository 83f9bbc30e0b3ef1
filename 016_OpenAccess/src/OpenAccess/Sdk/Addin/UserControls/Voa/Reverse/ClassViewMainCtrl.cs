namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
    using System;
    using System.Windows.Forms;
    using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;

    /// <summary>
    /// The class view of the reverse engineering dialog: every table of the model in a grid,
    /// with what it becomes and the name of its class, both editable.
    /// </summary>
    internal class ClassViewMainCtrl : System.Windows.Forms.UserControl
    {
        private DataGridView dataGridView;
        private GridBindingList rows;
        private ReverseProperties properties;
        private TreeGenModel model;

        public ClassViewMainCtrl()
        {
            this.dataGridView = new DataGridView();
            this.SuspendLayout();
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.Name = "dataGridView";
            this.Controls.Add(this.dataGridView);
            this.Name = "ClassViewMainCtrl";
            this.Size = new System.Drawing.Size(400, 600);
            this.ResumeLayout(false);
        }

        public ReverseProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>A new model fills the grid with its tables.</summary>
        public TreeGenModel Model
        {
            get { return model; }
            set
            {
                model = value;
                rows = new GridBindingList();
                if (model != null)
                {
                    java.util.Enumeration tables = model.getTreeLevel1().children();
                    while (tables != null && tables.hasMoreElements())
                    {
                        TreeLevel2 table = tables.nextElement() as TreeLevel2;
                        if (table != null)
                            rows.Add(new DataBind(table));
                    }
                }
                this.dataGridView.DataSource = rows;
            }
        }
    }
}
