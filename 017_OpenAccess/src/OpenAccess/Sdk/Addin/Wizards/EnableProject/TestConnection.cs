/*
 * Shows a Windows Forms dialog that checks whether the connection settings gathered by the wizard
 * can reach a database, and reports the result in a read-only text box. Supplying parameters
 * through the second constructor or the property setter runs testConnection at once. It builds a
 * connection URL, opens an object scope and runs a probe SQL query. Any exception is sorted into a
 * ConnectionState, and a matching explanation is appended to the text. The OK button only closes
 * the form.
 */
namespace OpenAccess.Sdk.Addin.Wizards.EnableProject
{
  using System;

  internal class TestConnection : System.Windows.Forms.Form
  {
    /// <summary>
    /// Outcome categories for a test; the state starts as OK and changes only when a catch block
    /// picks a failure kind.
    /// </summary>
    private enum ConnectionState
    {
      OK,
      NoHost,
      NoServer,
      NoBase,
      Login,
      Unknown
    };

    private System.Windows.Forms.TextBox textBoxState;
    private ZenreTra.Sdk.Addin.Wizards.EnableProject.Parameters parameters = null;
    private System.Windows.Forms.Button buttonOK;
    private System.ComponentModel.Container components = null;

    public TestConnection()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }
    /// <summary>
    /// Constructor for TestConnection
    /// </summary>
    public TestConnection(ZenreTra.Sdk.Addin.Wizards.EnableProject.Parameters parms)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // The field must be set before testConnection runs, because the test reads it; a null value
      // fails inside the try and is reported as Unknown.
      parameters = parms;
      testConnection();
 
   }
    public ZenreTra.Sdk.Addin.Wizards.EnableProject.Parameters Parameters
    {
      get
      {
        return parameters;
      }
      set
      {
        parameters = value;
        // Each assignment reruns the whole test synchronously, replacing the text box contents.
        testConnection();
      }
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.textBoxState = new System.Windows.Forms.TextBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // textBoxState
      // 
      this.textBoxState.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right;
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
      this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
    
    /// <summary>
    /// The button's DialogResult is Cancel, and it is both AcceptButton and CancelButton, so Enter,
    /// Escape and clicking all end the dialog this way.
    /// </summary>
    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }
    
    private void testConnection() 
    {
      Database db = null;
      IObjectScope scope = null;
      string url = "";
      string line = Environment.NewLine;
      ConnectionState state = ConnectionState.OK;
      string backend = "";
      string dataServer = "";
      string dataBase = "";
      string optionalPart = null;
      string state_info = "";

      textBoxState.Text = "testing ...  ";
      // Refresh repaints right away, so the text shows before the blocking connection work starts.
      textBoxState.Refresh();

      try 
      {
        ZenreTra.Sdk.Addin.Wizards.EnableProject.Parameters parms = parameters;

        // For the t7 kind, the backend name is fixed and a LOCAL server uses a file path as the
        // database. For example, DatabasePath "C:\data\" and PhysicalBasename "b" join to
        // "C:\data\\b", which the Replace collapses to "C:\data\b".
        if (parms.BackendKind.CompareTo("t7") == 0)
          {
          backend = "raldevex";
          dataServer = parms.ServerName; 

          if (parms.ServerName.CompareTo("LOCAL") == 0)
          {
            string param = parms.DatabasePath + "\\" + parms.PhysicalBasename;
            dataBase = param.Replace("\\\\", "\\");
          }
          else
          {
            dataBase = parms.Basename;
          }
        }
        else 
          {
          backend = parms.BackendKind;
          dataServer = parms.LogicalServerName;
          dataBase = parms.Basename;
          // Credentials are prepared only for non-t7 backends and are added to the URL only when
          // integrated security is off.
          optionalPart = "USER=" + parms.User + ";" + "PASSWORD=" + parms.Password + ";";
        }
        url = String.Format("Backend={0};Server={1};Database={2};Driver={3};Integrated Security={4};",
          backend, dataServer, dataBase, parms.Driver, parms.IntegratedSecurity.ToString());
        if (optionalPart !=null && !parms.IntegratedSecurity)
        {
          url += optionalPart;
        }
        textBoxState.Text = "test connect with the following URL:" + line 
          + url + line;
        textBoxState.Refresh();
        // ConnectOnly=true is appended only for this call, so the URL shown to the user does not
        // include it.
        db = Database.Get(url + ";ConnectOnly=true");
        db.Properties.ConnectionTimeout = 0;
        scope = db.GetObjectScope();
        // The probe targets a table name that is not expected to exist; the query only has to
        // reach the server, and a missing-table error is accepted below.
        IQuery query = scope.GetSqlQuery("select * from testtable12345678", null, "");
        try
        {
          using (IMovableEnumerator en = query.Execute().GetEnumerator())
          {
          
            // Rows are read and discarded; enumerating just forces the query to execute.
            while (en.MoveNext())
            {
              object row = en.Current;
            }
          
          }

        }
        catch( OpenAccess.Exceptions.DataStoreException dsEx)
        {
          // real database backends should throw an exception in case of not existing tables,
          // so we had to check the text.
          if ((dsEx.Message.IndexOf("ORA-00942") == -1) && (dsEx.Message.IndexOf("testtable12345678") == -1) )
          {
            // this is a real exception
            throw;
          }
        }
        // Reached only when no exception escaped the probe, leaving state as OK.
        textBoxState.Text += line + "TESTS COMPLETED SUCCESSFULLY!";
        }
      catch (OpenAccess.Exceptions.CommunicationException )
      {
        state = ConnectionState.NoServer;
      }
      catch (OpenAccess.Exceptions.DatabaseNotFoundException )
      {
        state = ConnectionState.NoBase;
      }
      catch (System.Exception exc) {

        string message = exc.Message;
        // Message fragments are checked in this order and the first match wins; both "Login
        // failed" and "Access denied" map to Login.
        if (message.IndexOf("Cannot open database") >= 0) {
          state = ConnectionState.NoBase;
        } else if(message.IndexOf("Login failed") >= 0) {
          state = ConnectionState.Login;
        } else if(message.IndexOf("Unknown server host name") >= 0) {
          state = ConnectionState.NoHost;
        } else if(message.IndexOf("Unable to connect") >= 0) {
          state = ConnectionState.NoServer;
        } else if(message.IndexOf("Access denied") >= 0) {
          state = ConnectionState.Login;
        } else {
          state = ConnectionState.Unknown;
          // Only unrecognised failures keep the exception type, message and stack trace for
          // display.
          state_info = "Exception: " + exc.GetType().FullName + line
                    + "Cause: " + message   + line
                    + "Where: " + exc.StackTrace;
        }
        
      }
      finally
      {
        // Runs on success and failure alike, so the scope opened for the probe is released either
        // way.
        if (scope != null)
        {
          scope.Dispose();
          scope = null;
        }
       }
      
      // The messages use dataServer and dataBase as computed before the failure, so they may still
      // be empty if the exception came from reading the parameters.
      if (state != ConnectionState.OK) 
      {
        textBoxState.Text += "The Connection could not established. The reason was:" + line;
        switch(state)
        {
          case ConnectionState.NoHost: 
            textBoxState.Text += "Invalid host." + line 
              + "A host '" + dataServer + "' does not exist." + line
              + "Please verify that a computer with this name is running.";
            break;
          case ConnectionState.NoServer: 
            textBoxState.Text += "No Server." + line 
              + "A database server on the computer '" + dataServer + "' does not respond." + line
              + "Please verify that a database server on that computer is running.";
            break;
          case ConnectionState.NoBase: 
            textBoxState.Text += "No Database." + line 
              + "The database '" + dataBase + "' does not exist." + line
              + "The database might be created later." + line
              + "Be sure that you have the privileges to create a database";
            break;
          case ConnectionState.Login: 
            textBoxState.Text += "Login failed" + line 
              + "Please check your login data.";
            break;
          case ConnectionState.Unknown: 
          default:
            textBoxState.Text += "Unknown failure" + line 
              + state_info;
            break;
        }
      }
    }
  }
}
