using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IdeHost;
using OpenAccess;
using OpenAccess.Sdk.Addin.VSAddin;
using Xunit;
using static Tests.Addin.Forms.FormsHost;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// Add DataForm and Add IObjectContext Provider (VSHandler.addDataFormCEH /
    /// addObjectContextProviderCEH -> the item wizards) add a class made from the add-in's
    /// templates to the project, whose static ObjectScope() / GetNewObjectScope() an
    /// ObjectProvider finds.
    /// </summary>
    [Collection("Addin host")]
    public class ItemWizardTests
    {
        /// <summary>Whether an ObjectProvider naming the type finds its scope methods (as it looks them up before its first use).</summary>
        static bool ProviderFindsScopeMethods(string typeName)
        {
            ObjectProvider provider = new ObjectProvider();
            provider.ObjectContextProviderTypeName = typeName;
            // The private lookup an ObjectProvider makes before its first use, invoked directly.
            typeof(ObjectProvider).GetMethod("InitializeHelper", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(provider, new object[] { false });
            FieldInfo shared = typeof(ObjectProvider).GetField("scopeHelper", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo own = typeof(ObjectProvider).GetField("scopeHelperPrivate", BindingFlags.NonPublic | BindingFlags.Instance);
            // True only when both the shared and the private scope methods were found.
            return shared.GetValue(provider) != null && own.GetValue(provider) != null;
        }

        static string Library(SampleProject sample, string name)
        {
            // A fresh name per call, as in "Providers-3fa81c.dll", so no library compiled earlier
            // in the run is overwritten.
            return Path.Combine(sample.Dir, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".dll");
        }

        /// <summary>The provider class is added under the first free name, for the project's connection.</summary>
        [Fact]
        public void AddObjectContextProvider_AddsAClassTheObjectProviderFinds()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    Assert.True(Exec(addin, "AddObjectContextProvider"), driver.ClosedText);
                    // Run twice: the second class takes the number 2 because
                    // ObjectContextProvider1.cs exists.
                    Assert.True(Exec(addin, "AddObjectContextProvider"), driver.ClosedText);
                    string[] items = (string[])ItemNames(sample).ToArray(typeof(string));
                    Assert.Contains("ObjectContextProvider1.cs", items);
                    Assert.Contains("ObjectContextProvider2.cs", items);

                    string file = Path.Combine(sample.Dir, "ObjectContextProvider2.cs");
                    // The class opens the database of the project's connection id.
                    Assert.Contains("Database.Get(\"" + SampleProject.ConnectionId + "\")", File.ReadAllText(file));
                    Compile(Library(sample, "Providers"), file);
                    // The type is looked up by name in the library just compiled.
                    Assert.True(ProviderFindsScopeMethods("Sample.ObjectContextProvider2"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>The user picks a persistent class of the solution; the form added shows it and provides its own scopes.</summary>
        [Fact]
        public void AddDataForm_AddsAFormForThePersistentClassChosen()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    object[] classes = null;
                    driver.On("Add DataForm: persistent class", form =>
                    {
                        ComboBox combo = FormDriver.Find<ComboBox>(form, "comboBoxClass");
                        classes = new object[combo.Items.Count];
                        combo.Items.CopyTo(classes, 0);
                        combo.SelectedItem = "Sample.Person";
                        FormDriver.ButtonText(form, "OK").PerformClick();
                    });
                    Assert.True(Exec(addin, "AddDataForm"), driver.ClosedText);
                    // Sample.Person is the only persistent class the dialog offers.
                    Assert.Equal(new object[] { "Sample.Person" }, classes);
                    Assert.Contains("DataForm1.cs", (string[])ItemNames(sample).ToArray(typeof(string)));

                    string file = Path.Combine(sample.Dir, "DataForm1.cs");
                    Assert.Contains("typeof(Sample.Person)", File.ReadAllText(file));
                    // Person.cs and Address.cs are compiled with the form so its references to
                    // Sample.Person resolve.
                    Assembly built = Compile(Library(sample, "DataForm"), file, Path.Combine(sample.Dir, "Person.cs"), Path.Combine(sample.Dir, "SampleModel", "Address.cs"));
                    Assert.True(typeof(Form).IsAssignableFrom(built.GetType("Sample.DataForm1")));
                    // The form itself provides the scopes, so an ObjectProvider can name it.
                    Assert.True(ProviderFindsScopeMethods("Sample.DataForm1"));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>Cancel in the class choice adds nothing.</summary>
        [Fact]
        public void AddDataForm_CancelAddsNothing()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    SampleProject sample = OpenSample(null);
                    driver.On("Add DataForm: persistent class", form => FormDriver.ButtonText(form, "Cancel").PerformClick());
                    // Exec returns false when the class choice is cancelled.
                    Assert.False(Exec(addin, "AddDataForm"));
                    Assert.False(File.Exists(Path.Combine(sample.Dir, "DataForm1.cs")));
                    // The sample's own two items, with nothing added.
                    Assert.Equal(2, ItemNames(sample).Count);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }
    }
}
