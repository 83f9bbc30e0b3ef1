using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using IdeHost;
using OpenAccess.Sdk.Addin.VSAddin;
using Xunit;
using static Tests.Addin.Forms.FormsHost;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// The Backend Configuration dialog (BackendProperties.ShowBackendConfigProperties ->
    /// PropertiesManager/PropertySpec, PropertyTable -> BackendPropertiesForm, TypeMappingUIEditor)
    /// rewrites the backendconfiguration section of the project's config file.
    /// </summary>
    [Collection("Addin host")]
    public class BackendConfigurationTests
    {
        /// <summary>Sets a property as the property grid does when the user types it in.</summary>
        static void SetInGrid(Form form, string property, object value)
        {
            // The property goes through the grid object's own property descriptors, as a typed-in
            // value does; a name the object does not describe makes the indexer give null, and
            // SetValue then throws.
            PropertyGrid grid = FormDriver.Find<PropertyGrid>(form, "backendPropertyGrid");
            TypeDescriptor.GetProperties(grid.SelectedObject)[property].SetValue(grid.SelectedObject, value);
            // Without the refresh the grid would still show the old value while the dialog is
            // worked.
            grid.Refresh();
        }

        /// <summary>The grid's entry of a property (as the user selects it).</summary>
        static GridItem GridEntry(PropertyGrid grid, string property)
        {
            // Climbs from whatever entry is selected to the root, whose children are the
            // categories.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            foreach (GridItem category in root.GridItems)
            {
                // Only properties directly under a category are searched; nested properties are
                // not found.
                foreach (GridItem item in category.GridItems)
                {
                    if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == property)
                        return item;
                }
            }
            // No property of that name: null, and the caller's next access throws.
            return null;
        }

        /// <summary>OK writes a changed setting, and one confirmed in the type mapping editor, into the section.</summary>
        [Fact]
        public void Ok_RewritesTheBackendConfigurationSection()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    string mappingForm = null;
                    driver.On("BackendPropertiesForm", form =>
                    {
                        Assert.NotNull(form.Icon);
                        // Checked in the written section after OK.
                        SetInGrid(form, "maxActive", 20);
                        // the mapping editor, as the grid's "..." button opens it
                        PropertyGrid grid = FormDriver.Find<PropertyGrid>(form, "backendPropertyGrid");
                        GridItem mappings = GridEntry(grid, "CLRMappings");
                        // The entry is selected first, as a user's click does, before its editor
                        // is asked for.
                        grid.SelectedGridItem = mappings;
                        // The grid entry serves as both the descriptor context and the service
                        // provider the editor needs.
                        UITypeEditor editor = (UITypeEditor)mappings.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                        Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle((ITypeDescriptorContext)mappings));
                        // Opens TypeMappingForm modally; its handler below runs inside this call,
                        // so both handlers must be registered before Exec.
                        editor.EditValue((ITypeDescriptorContext)mappings, (IServiceProvider)mappings, mappings.Value);
                        FormDriver.ButtonText(form, "Ok").PerformClick();
                    });
                    int mappings = 0;
                    driver.On("TypeMappingForm", form =>
                    {
                        mappingForm = form.Text;
                        DataGridView grid = FormDriver.Find<DataGridView>(form, "dataGridView");
                        mappings = grid.Rows.Count;
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            // Only the System.Guid row is changed; every other mapping is left as
                            // the driver lists it.
                            if ((string)row.Cells["CLRType"].Value == "System.Guid")
                                row.Cells["ADOType"].Value = "VARCHAR";
                        }
                        FormDriver.ButtonText(form, "OK").PerformClick();
                    });
                    // Exec returns true once the dialog is confirmed; ClosedText says which forms
                    // closed if not.
                    Assert.True(Exec(addin, "BackendConfiguration"), driver.ClosedText);
                    Assert.Null(driver.Failure);
                    Assert.True(driver.Done, driver.ClosedText);
                    // The mapping editor's title names the backend of the configuration edited.
                    Assert.EndsWith(" - MySql", mappingForm);
                    // the editor lists the driver's mappings of the program types
                    Assert.True(mappings > 10, "mappings: " + mappings);
                    System.Xml.XmlDocument config = Config(sample);
                    // mysqlConfiguration is the sample project's backend configuration.
                    Assert.Equal("20", Find(config, "backendconfigurations/backendconfiguration[@id='mysqlConfiguration']/maxActive").InnerText);
                    System.Xml.XmlElement typeMapping = Find(config, "backendconfigurations/backendconfiguration[@id='mysqlConfiguration']/typeMapping");
                    // The mapping changed in the editor is the one written under typeMapping.
                    Assert.Equal("System.Guid", typeMapping["CLRType"].InnerText);
                    Assert.Equal("VARCHAR", typeMapping["ADOType"].InnerText);
                }
                finally
                {
                    // Disconnected even on failure, so the next test of the collection connects
                    // afresh.
                    Disconnect(addin);
                }
            }
        }

        /// <summary>The dialog shows the settings the section holds, and OK keeps those not changed.</summary>
        [Fact]
        public void Ok_KeepsTheSettingsOfTheSection()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    // Puts maxActive into the section before the dialog reads it. This relies on
                    // the sample's exact mappingname element; if it is absent, Replace changes
                    // nothing and the check of the shown value fails.
                    File.WriteAllText(sample.ConfigFile, File.ReadAllText(sample.ConfigFile).Replace(
                        "<mappingname>sampleMapping</mappingname>", "<mappingname>sampleMapping</mappingname><maxActive>20</maxActive>"));
                    object shown = null;
                    driver.On("BackendPropertiesForm", form =>
                    {
                        PropertyGrid grid = FormDriver.Find<PropertyGrid>(form, "backendPropertyGrid");
                        // Read before anything is changed in the grid, so it is the value taken
                        // from the file.
                        shown = TypeDescriptor.GetProperties(grid.SelectedObject)["maxActive"].GetValue(grid.SelectedObject);
                        SetInGrid(form, "maxIdle", 5);
                        FormDriver.ButtonText(form, "Ok").PerformClick();
                    });
                    Assert.True(Exec(addin, "BackendConfiguration"), driver.ClosedText);
                    Assert.True(driver.Done && driver.Failure == null, driver.ClosedText + driver.Failure);
                    // The grid holds an int: a boxed 20 is equal here, a string "20" would not be.
                    Assert.Equal(20, shown);
                    System.Xml.XmlDocument config = Config(sample);
                    // maxActive was not touched in the dialog, yet it must survive the rewrite.
                    Assert.Equal("20", Find(config, "backendconfigurations/backendconfiguration[@id='mysqlConfiguration']/maxActive").InnerText);
                    Assert.Equal("5", Find(config, "backendconfigurations/backendconfiguration[@id='mysqlConfiguration']/maxIdle").InnerText);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>Cancel leaves the config file as it was, whatever was changed in the dialog.</summary>
        [Fact]
        public void Cancel_LeavesTheConfigFile()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    // The whole text is kept, so the comparison below also catches a change of
                    // formatting or order.
                    string before = File.ReadAllText(sample.ConfigFile);
                    driver.On("BackendPropertiesForm", form =>
                    {
                        SetInGrid(form, "maxActive", 30);
                        FormDriver.ButtonText(form, "Cancel").PerformClick();
                    });
                    // Cancel still counts as the command having run.
                    Assert.True(Exec(addin, "BackendConfiguration"));
                    Assert.True(driver.Done && driver.Failure == null, driver.ClosedText + driver.Failure);
                    // Even though maxActive was set to 30 in the grid, nothing of it reaches the
                    // file.
                    Assert.Equal(before, File.ReadAllText(sample.ConfigFile));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }
    }
}
