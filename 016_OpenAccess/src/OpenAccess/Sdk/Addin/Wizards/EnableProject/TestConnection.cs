/*
 * Dialog that tries to connect to the database described by a Parameters object and reports the
 * outcome in a read-only text box. The test runs synchronously on the UI thread whenever
 * parameters are supplied, through the parameterized constructor or the Parameters setter; the
 * default constructor leaves parameters null and runs no test. testConnection builds a connection
 * string from the parameters, opens an object scope and runs a probe query. It then maps any
 * exception to a ConnectionState value and appends a matching explanation to the text box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data;

using OpenAccess;
using OpenAccess.Exceptions;
using ZenreTra.Sdk.Addin.Wizards.EnableProject;
using ZenreTra.Sdk.Addin.Model;
using System.Diagnostics;
using System.Data.SqlClient;

namespace OpenAccess.Sdk.Addin.Wizards.EnableProject
{
	internal class TestConnection : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// If this is null when the test runs, the NullReferenceException raised inside the try
		/// block is caught by the general handler and reported as an Unknown failure with the
		/// exception details.
		/// </summary>
		private Parameters parameters;
		private System.Windows.Forms.TextBox textBoxState;
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.Container components;
		#endregion

		public TestConnection ()
		{
			InitializeComponent ();
		}


		public TestConnection (Parameters parms) 
		{
			// InitializeComponent must come first because testConnection writes to textBoxState.
			InitializeComponent ();
			parameters = parms;
			testConnection ();
		}


		public Parameters Parameters
		{
			get 
			{
				return parameters;
			}
			set 
			{
				parameters = value;
				// Every assignment reruns the full test, even when the same object is assigned
				// again.
				testConnection ();
			}
		}

		#region IDisposable

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.textBoxState = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxState
			// 
			this.textBoxState.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.textBoxState.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxState.Location = new System.Drawing.Point(5, 5);
			this.textBoxState.Multiline = true;
			this.textBoxState.Name = "textBoxState";
			this.textBoxState.ReadOnly = true;
			this.textBoxState.Size = new System.Drawing.Size(483, 300);
			this.textBoxState.TabIndex = 27;
			this.textBoxState.TabStop = false;
			this.textBoxState.Text = "testing ...";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			// The button is both AcceptButton and CancelButton, so Enter and Esc both close the
			// dialog; with the control box hidden it is the visible way out.
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonOK.Location = new System.Drawing.Point(408, 321);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 28;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// TestConnection
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(496, 358);
			this.ControlBox = false;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxState);
			this.Name = "TestConnection";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "TestConnection";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		#region Private/Internal stuff

		/// <summary>
		/// OK means no failure was recorded; each other value selects one explanation in the switch
		/// at the end of testConnection.
		/// </summary>
		private enum ConnectionState
		{
			OK = 0,
			NoHost,
			NoServer,
			NoBase,
			Login,
			Unknown
		};

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			Close ();
		}


		private void testConnection()
		{
			Database database = null ;
			IObjectScope scope = null ;
			string amhas = "";
			string lineSeparator = Environment.NewLine;

			ConnectionState state = ConnectionState.OK;

			string backendType = "";
			string serverName = "";
			string dbname = "";
			string authString = null;
			string msg = "";

			textBoxState.Text = "testing ...  ";
			// Refresh forces a repaint now, because the test blocks the message loop and the text
			// would otherwise not appear until the test finishes.
			textBoxState.Refresh ();

			try
			{
				// construct the connection URL
				Parameters parms = parameters;
				string physicalBasename;

				// Exact, case-sensitive match on "t7": this path uses the fixed backend "raldevex"
				// and, for the server "LOCAL", a file path instead of a logical name. Example:
				// DatabasePath "C:\data\" with PhysicalBasename "x" gives "C:\data\\x", which the
				// Replace call collapses to "C:\data\x".
				if (parms.BackendKind.CompareTo("t7")==0) 
				{
					backendType = "raldevex";
					serverName = parms.ServerName;
					if (parms.ServerName.CompareTo("LOCAL")==0) 
					{
						physicalBasename = parms.DatabasePath+"\\"+parms.PhysicalBasename;
						dbname = physicalBasename.Replace("\\\\", "\\");
					} 
					else	
					{
						dbname = parms.Basename;
					}
				}
				else
				{
					// Every other backend uses the logical server name and carries a user and
					// password pair.
					backendType = parms.BackendKind;
					serverName = parms.LogicalServerName;
					dbname = parms.Basename;
					authString = "USER="+parms.User+";PASSWORD="+
						parms.Password+";";
				}
				// bool.ToString yields "True" or "False". Example result:
				// "Backend=raldevex;Server=LOCAL;Database=C:\data\x;Driver=d;Integrated
				// Security=False;".
				amhas = string.Format ("Backend={0};Server={1};Database={2};Driver={3};Integrated Security={4};", 
					backendType, serverName, dbname, parms.Driver,
					parms.IntegratedSecurity.ToString ()); 
				// Credentials are appended only for non-"t7" backends, and only when integrated
				// security is off.
				if ((authString != null) && (!parms.IntegratedSecurity)) 
				{
					amhas += authString;
				}

				textBoxState.Text = "test connect with the following URL:" + 
					lineSeparator + amhas + lineSeparator;
				textBoxState.Refresh ();

				database = Database.Get (amhas + ";ConnectOnly=true");
				database.Properties.ConnectionTimeout = 0;
				scope = database.GetObjectScope ();

				// 1. Test if a testtable is present in the database
				IQuery queryTestTable = scope.GetSqlQuery 
					("select * from testtable12345678", null, "");
				try 
				{
					// Enumerating forces the query to run; the returned records themselves are
					// ignored.
					foreach (object dataRecord1 in queryTestTable.Execute ())
					{
					};
				}
				catch (DataStoreException e)
				{
					// Either marker in the message counts as a successful connection; if the table
					// does exist, the query succeeds and the test passes as well.
					if ((e.Message.IndexOf ("ORA-00942") > -1) ||
						(e.Message.IndexOf ("testtable12345678") > -1))
					{
						// this is o.k. we are connected
					}
					else
					{
						// Any other data store error is rethrown to the outer handlers for
						// classification.
						throw;
					}
				}
				textBoxState.Text += lineSeparator + "TESTS COMPLETED SUCCESSFULLY!";
			}
			catch (CommunicationException)
			{
				state = ConnectionState.NoServer;
			}
			catch (DatabaseNotFoundException)
			{
				state = ConnectionState.NoBase;
			}
			catch (Exception e)
			{
				// 1st fine tune
				string s = e.Message;
				// Checks run in order and the first match wins; a message containing both "Cannot
				// open database" and "Login failed" is reported as NoBase.
				if (s.IndexOf ("Cannot open database") >= 0)
				{
					state = ConnectionState.NoBase;
				}
				else if (s.IndexOf ("Login failed") >= 0)
				{
					state = ConnectionState.Login;
				}
				else if (s.IndexOf ("Unknown server host name") >= 0)
				{
					state = ConnectionState.NoHost;
				}
				else if (s.IndexOf ("Unable to connect") >= 0)
				{
					state = ConnectionState.NoServer;
				}
				else if (s.IndexOf ("Access denied") >= 0)
				{
					state = ConnectionState.Login;
				}
				else
				{
					state = ConnectionState.Unknown;
					// Only the Unknown case keeps the exception type, message and stack trace for
					// display.
					msg = "Exception: " + e.GetType().FullName + lineSeparator +
						"Cause: " + s + lineSeparator +
						"Where: " + e.StackTrace;
				}
			}
			finally
			{
				// The scope is disposed on every path, including failures, once it has been
				// created.
				if (scope!=null) 
				{
					scope.Dispose ();
					scope = null;
				}
			}

			if (state != ConnectionState.OK)
			{
				// The failure explanation is appended to the text already shown: the URL, or
				// "testing ...  " when the failure happened before the URL was built.
				textBoxState.Text += "The Connection could not established. The reason was:" + 
					lineSeparator;
				switch (state)
				{
					case ConnectionState.NoHost:
						// serverName is still empty if the failure occurred before it was
						// assigned.
						textBoxState.Text += "Invalid host." + lineSeparator + 
							"A host '" + serverName + "' does not exist." +
							lineSeparator + 
							"Please verify that a computer with this name is running.";
						break;

					case ConnectionState.NoServer:
						textBoxState.Text += "No Server." + lineSeparator + 
							"A database server on the computer '" + serverName + "' does not respond." +
							lineSeparator + 
							"Please verify that a database server on that computer is running.";
						break;

					case ConnectionState.NoBase:
						// dbname holds the collapsed file path for a local "t7" database, or the
						// logical Basename otherwise.
						textBoxState.Text += "No Database." + lineSeparator + 
							"The database '" + dbname + "' does not exist." +
							lineSeparator + 
							"The database might be created later." + lineSeparator +
							"Be sure that you have the privileges to create a database";
						break;

					case ConnectionState.Login:
						textBoxState.Text += "Login failed" + lineSeparator + 
							"Please check your login data.";
						break;

					case ConnectionState.Unknown:
						textBoxState.Text += "Unknown failure" + lineSeparator + 
							msg;
						break;
				}
			}
		}

		#endregion
	}
}
