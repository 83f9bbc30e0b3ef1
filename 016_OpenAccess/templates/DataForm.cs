// $safeitemname$: a grid of the $classname$ objects of the connection $connectionid$, fetched by
// an ObjectProvider and bound through an ObjectView; Save writes the changes, Cancel drops them,
// Refresh reads again. The form is its own object scope provider: the ObjectProvider calls its
// static ObjectScope() / GetNewObjectScope().
using System;
using System.Windows.Forms;
using OpenAccess;

namespace $rootnamespace$
{
	/// <summary>
	/// Shows and edits the $classname$ objects of the database the connection "$connectionid$" names.
	/// </summary>
	public class $safeitemname$ : Form, OpenAccess.Util.IObjectScopeProvider
	{
		private static IObjectScope theObjectScope;

		private ObjectProvider objectProvider1;
		private ObjectView objectView1;
		private DataGridView dataGridView1;
		private Button buttonSave;
		private Button buttonCancel;
		private Button buttonRefresh;

		public $safeitemname$()
		{
			objectProvider1 = new ObjectProvider();
			objectProvider1.ObjectContextProviderTypeName = typeof($safeitemname$).FullName;
			objectProvider1.BaseType = typeof($classname$);
			objectProvider1.OQLStatement = "SELECT * FROM " + typeof($classname$).Name + "Extent";
			objectView1 = new ObjectView();
			objectView1.RootType = objectProvider1.BaseType;
			objectView1.ObjectProvider = objectProvider1;

			dataGridView1 = new DataGridView();
			dataGridView1.Dock = DockStyle.Fill;
			dataGridView1.DataSource = objectView1;
			buttonSave = NewButton("Save", new EventHandler(Save));
			buttonCancel = NewButton("Cancel", new EventHandler(Cancel));
			buttonRefresh = NewButton("Refresh", new EventHandler(RefreshObjects));
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.Controls.AddRange(new Control[] { buttonSave, buttonCancel, buttonRefresh });

			Controls.Add(dataGridView1);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(480, 320);
			Text = "$safeitemname$";
		}

		private static Button NewButton(string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Click += click;
			return button;
		}

		private void Save(object sender, EventArgs e)
		{
			objectProvider1.SaveAll();
		}

		private void Cancel(object sender, EventArgs e)
		{
			objectProvider1.CancelAll();
		}

		private void RefreshObjects(object sender, EventArgs e)
		{
			objectProvider1.Refresh();
		}

		/// <summary>The object scope the form's ObjectProvider shares.</summary>
		public static IObjectScope ObjectScope()
		{
			if (theObjectScope == null)
				theObjectScope = GetNewObjectScope();
			return theObjectScope;
		}

		/// <summary>A new object scope of the connection.</summary>
		public static IObjectScope GetNewObjectScope()
		{
			return Database.Get("$connectionid$").GetObjectScope();
		}
	}
}
