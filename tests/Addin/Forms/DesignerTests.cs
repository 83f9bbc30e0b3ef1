using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IdeHost;
using OpenAccess;
using OpenAccess.RT.Design;
using OpenAccess.Sdk.Addin.VSAddin;
using Xunit;
using static Tests.Addin.Forms.FormsHost;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// The forms designer's parts of the runtime. Dragging an ObjectProvider or an
    /// ObjectView from the toolbox onto a form (their ToolboxItems, as the designer host calls
    /// CreateComponents) opens FormObjectProvider / FormOV, which list the solution's scope
    /// providers and persistent classes (DesignTimeHelper through RuntimeSupport), and Finish
    /// configures the new component. The solution is the sample project, built with an
    /// ObjectContextProvider and referencing the persistence tests' enhanced model.
    /// </summary>
    [Collection("Addin host")]
    public class DesignerTests
    {
        /// <summary>Names new components as the IDE's designer does (objectProvider1 ...).</summary>
        class NameCreation : INameCreationService
        {
            public string CreateName(IContainer container, Type dataType)
            {
                // Lower-cases the first letter and appends the first number not in use:
                // ObjectProvider gives objectProvider1, then objectProvider2. A null container
                // always gives the 1.
                string name = Char.ToLower(dataType.Name[0]) + dataType.Name.Substring(1);
                for (int i = 1; ; i++)
                {
                    if (container == null || container.Components[name + i] == null)
                        return name + i;
                }
            }

            public bool IsValidName(string name)
            {
                // Every name is accepted and ValidateName never throws, so no name the add-in
                // picks is refused.
                return true;
            }

            public void ValidateName(string name)
            {
            }
        }

        /// <summary>A form's design surface, as the IDE gives it to the toolbox items.</summary>
        static IDesignerHost DesignerHost()
        {
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(INameCreationService), new NameCreation());
            Type surface = Type.GetType("System.ComponentModel.Design.DesignSurface, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            // The surface gets the name service as its parent provider and a Form as its root
            // component.
            IServiceProvider provider = (IServiceProvider)Activator.CreateInstance(surface, new object[] { services, typeof(Form) });
            return (IDesignerHost)provider.GetService(typeof(IDesignerHost));
        }

        /// <summary>The sample's build output holds a scope provider; it references the enhanced model.</summary>
        static SampleProject BuiltSample(OpenAccessAddin80 addin)
        {
            SampleProject sample = OpenSample(null);
            // Without the model's reference the dialog would list no PmModel classes.
            sample.Project.ReferenceList.Add(Model.Location);
            // In a fresh sample this adds ObjectContextProvider1.cs.
            Assert.True(Exec(addin, "AddObjectContextProvider"));
            // The output folder does not exist before the first build.
            Directory.CreateDirectory(Path.GetDirectoryName(sample.OutputAssembly));
            // Only the provider class is compiled into the output assembly, where the scope
            // provider is looked for.
            Compile(sample.OutputAssembly, Path.Combine(sample.Dir, "ObjectContextProvider1.cs"));
            return sample;
        }

        /// <summary>The provider is configured with the scope provider and class chosen; the view then takes the provider.</summary>
        [Fact]
        public void ToolboxItems_ConfigureAnObjectProviderAndAnObjectView()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    BuiltSample(addin);
                    IDesignerHost host = DesignerHost();
                    driver.On("FormObjectProvider", form =>
                    {
                        Assert.NotNull(form.Icon);
                        FormDriver.Find<ComboBox>(form, "comboBoxHelperTypes").SelectedItem = "Sample.ObjectContextProvider1";
                        ComboBox classes = FormDriver.Find<ComboBox>(form, "comboPersClass");
                        // FindStringExact gives -1 for a missing class, which leaves nothing
                        // selected and the assertions below fail.
                        classes.SelectedIndex = classes.FindStringExact("PmModel.Customer");
                        FormDriver.Find<TextBox>(form, "textBoxQuery").Text = "SELECT * FROM CustomerExtent AS x WHERE x.rating > 2";
                        FormDriver.ButtonText(form, "Finish").PerformClick();
                    });
                    // Blocks while FormObjectProvider is shown modally; the handler above runs
                    // inside this call.
                    IComponent[] created = new ObjectProviderToolboxItem().CreateComponents(host);
                    Assert.True(driver.Failure == null, driver.Failure + driver.ClosedText);
                    ObjectProvider provider = Assert.IsType<ObjectProvider>(Assert.Single(created));
                    // The name comes from NameCreation, as the first component of its type in the
                    // host.
                    Assert.Equal("objectProvider1", provider.Site.Name);
                    Assert.Equal("Sample.ObjectContextProvider1", provider.ObjectContextProviderTypeName);
                    Assert.Equal("PmModel.Customer", provider.BaseType.FullName);
                    // A query text was entered, so the provider is expected to return the query's
                    // result.
                    Assert.Equal(ObjectProvider.ResultMethodType.Query, provider.ResultMethod);
                    Assert.Equal("SELECT * FROM CustomerExtent AS x WHERE x.rating > 2", provider.OQLStatement);

                    driver.On("FormOV", form =>
                    {
                        ComboBox providers = FormDriver.Find<ComboBox>(form, "comboBoxObjectController");
                        // The view's dialog lists the providers already in the host's container,
                        // by site name.
                        providers.SelectedIndex = providers.FindStringExact("objectProvider1");
                        FormDriver.ButtonText(form, "Finish").PerformClick();
                    });
                    IComponent[] views = new ObjectViewToolboxItem().CreateComponents(host);
                    Assert.True(driver.Failure == null, driver.Failure + driver.ClosedText);
                    ObjectView view = Assert.IsType<ObjectView>(Assert.Single(views));
                    // The view takes the very provider created above, not a copy.
                    Assert.Same(provider, view.ObjectProvider);
                    Assert.Equal("PmModel.Customer", view.RootType.FullName);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>The provider designer's verb opens the dialog on the provider's settings and changes them on Finish.</summary>
        [Fact]
        public void ProviderDesignerVerb_ChangesTheProvider()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    BuiltSample(addin);
                    IDesignerHost host = DesignerHost();
                    // Created in the host's container, so it is sited there like a component
                    // dropped on the form.
                    ObjectProvider provider = new ObjectProvider(host.Container);
                    provider.ObjectContextProviderTypeName = "Sample.ObjectContextProvider1";
                    provider.BaseType = Model.GetType("PmModel.Customer");
                    provider.OQLStatement = "SELECT * FROM CustomerExtent AS x";
                    string shown = null;
                    driver.On("FormObjectProvider", form =>
                    {
                        TextBox query = FormDriver.Find<TextBox>(form, "textBoxQuery");
                        shown = query.Text;
                        query.Text = "SELECT * FROM CustomerExtent AS x WHERE x.name = 'A'";
                        FormDriver.Find<CheckBox>(form, "checkBoxUsePrivate").Checked = false;
                        FormDriver.ButtonText(form, "Finish").PerformClick();
                    });
                    // the designer the provider names, made as the IDE makes it (Mono's designer host
                    // looks the name up outside the component's assembly only)
                    DesignerAttribute named = (DesignerAttribute)TypeDescriptor.GetAttributes(provider)[typeof(DesignerAttribute)];
                    // Looked up in the component's own assembly; true lets a non-public
                    // constructor be used.
                    IDesigner designer = (IDesigner)Activator.CreateInstance(typeof(ObjectProvider).Assembly.GetType(named.DesignerTypeName), true);
                    // The designer must be initialized on the provider before its verbs are read.
                    designer.Initialize(provider);
                    DesignerVerb verb = Assert.Single(designer.Verbs.Cast<DesignerVerb>());
                    Assert.Equal("Modify OpenAccess Properties", verb.Text);
                    // Shows FormObjectProvider modally; its handler runs before Invoke returns.
                    verb.Invoke();
                    Assert.True(driver.Done && driver.Failure == null, driver.Failure + driver.ClosedText);
                    // The dialog opens on the query the provider already had.
                    Assert.Equal("SELECT * FROM CustomerExtent AS x", shown);
                    Assert.Equal("SELECT * FROM CustomerExtent AS x WHERE x.name = 'A'", provider.OQLStatement);
                    Assert.False(provider.UsePrivateObjectContext);
                    // The scope provider was not touched in the dialog and is kept.
                    Assert.Equal("Sample.ObjectContextProvider1", provider.ObjectContextProviderTypeName);
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }

        /// <summary>Cancel creates no component.</summary>
        [Fact]
        public void ToolboxItem_CancelCreatesNothing()
        {
            using (FormDriver driver = new FormDriver())
            {
                OpenAccessAddin80 addin = Connect();
                try
                {
                    BuiltSample(addin);
                    IDesignerHost host = DesignerHost();
                    driver.On("FormObjectProvider", form => FormDriver.ButtonText(form, "Cancel").PerformClick());
                    // Cancel gives an empty array, not null.
                    Assert.Empty(new ObjectProviderToolboxItem().CreateComponents(host));
                    // Nor is a provider left behind in the host's container.
                    Assert.Empty(host.Container.Components.Cast<IComponent>().Where(c => c is ObjectProvider));
                }
                finally
                {
                    Disconnect(addin);
                }
            }
        }
    }
}
