using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using IdeHost;
using OpenAccess.Sdk.Addin.VSAddin;
using Xunit;
using static Tests.Addin.Forms.FormsHost;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// The Metadata Properties tool window (ToolWindowManager -> MainUserControl with the
    /// class and field user controls over the project's MdProject) shows what the class view
    /// selects and writes a change into the project: the mapping into its config file, the
    /// attributes into its source. The tool window is shown in a frame as the IDE shows it.
    /// </summary>
    [Collection("Addin host")]
    public class MetadataWindowTests
    {
        /// <summary>Selects the element in the class view, runs the command and shows the tool window's control.</summary>
        static Form OpenToolWindow(OpenAccessAddin80 addin, string selection)
        {
            FormsHost.Host.ClassView.Keyword = selection;
            Assert.True(Exec(addin, "OpenAccessMetaDataMainMenu"));
            Control content = null;
            foreach (WindowStandIn window in FormsHost.Host.Windows.List)
            {
                UserControlHost hosting = window.Object as UserControlHost;
                if (hosting != null && window.Caption == "OpenAccess Metadata Properties")
                    content = hosting.HostedControl;
            }
            Form frame = new Form();
            frame.ClientSize = new System.Drawing.Size(380, 720);
            content.Dock = DockStyle.Fill;
            frame.Controls.Add(content);
            frame.Show();
            Application.DoEvents();
            return frame;
        }

        /// <summary>Closes the frame; the tool window's control stays for the next time it is shown.</summary>
        static void CloseFrame(Form frame)
        {
            frame.Controls.Clear();
            frame.Close();
            frame.Dispose();
        }

        /// <summary>The column settings of the field shown (those bound to a field).</summary>
        static Control ColumnControl(Form frame)
        {
            foreach (Control control in frame.Controls.Find("dBColumnUserControl", true))
            {
                if (control.GetType().GetField("mdField", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control) != null)
                    return control;
            }
            return null;
        }

        /// <summary>A column name typed for a field is written into the field's mapping.</summary>
        [Fact]
        public void FieldColumnName_IsWrittenIntoTheMapping()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    Form frame = OpenToolWindow(addin, "Sample.Person.name");
                    Control column = ColumnControl(frame);
                    Assert.NotNull(column);
                    TextBox name = FormDriver.Find<TextBox>(column, "TextBoxName");
                    name.Text = "person_name";
                    Leave(name);
                    CloseFrame(frame);
                    XmlElement field = Find(Config(sample), "mappings/mapping/namespace/class[@name='Person']/field[@name='name']");
                    Assert.NotNull(field);
                    Assert.Equal("person_name", ((XmlElement)field.SelectSingleNode("*/*[@key='db-column-name']")).GetAttribute("value"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>Marking a field transient writes the attribute above it in the source; the class shows its settings.</summary>
        [Fact]
        public void TransientField_AttributeWrittenIntoTheSource()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    Form frame = OpenToolWindow(addin, "Sample.Person.age");
                    FormDriver.Find<CheckBox>(frame, "CheckBoxTransient").Checked = true;
                    CloseFrame(frame);
                    string[] source = File.ReadAllLines(Path.Combine(sample.Dir, "Person.cs"));
                    int age = Array.FindIndex(source, line => line.Trim() == "private int age;");
                    Assert.Equal("[OpenAccess.Transient]", source[age - 1].Trim());
                    Assert.Equal("private string name;", source[age - 2].Trim());

                    frame = OpenToolWindow(addin, "Sample.Person");
                    Assert.True(FormDriver.Find<CheckBox>(frame, "CheckBoxPersistent").Checked);
                    Assert.True(FormDriver.Find<Control>(frame, "classMappingUserControl").Visible);
                    CloseFrame(frame);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }
    }
}
