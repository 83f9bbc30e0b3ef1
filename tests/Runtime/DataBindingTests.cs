using System;
using System.Collections;
using System.Windows.Forms;
using OpenAccess;
using Xunit;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Runtime
{
    /// <summary>
    /// The ObjectContextProvider a form names in ObjectProvider.ObjectContextProviderTypeName: the
    /// provider finds ObjectScope() (the shared scope) and GetNewObjectScope() (a private one) by
    /// reflection. Both hand out scopes of the persistence tests' model.
    /// </summary>
    public static class GridContextProvider
    {
        static IObjectScope shared;

        public static IObjectScope ObjectScope()
        {
            if (shared == null)
                shared = OpenScope();
            return shared;
        }

        public static IObjectScope GetNewObjectScope()
        {
            return OpenScope();
        }
    }

    /// <summary>
    /// An ObjectView over an ObjectProvider's OQL query, bound to a DataGridView in a real
    /// window (Xvfb under build/test.sh); edits in the grid are written by SaveAll, undone by
    /// CancelAll, and Refresh shows what the database holds.
    /// </summary>
    public class DataBindingTests
    {
        static void StoreCustomers(params string[] names)
        {
            IObjectScope scope = OpenScope();
            try
            {
                scope.Transaction.Begin();
                for (int i = 0; i < names.Length; i++)
                    scope.Add(New("Customer", names[i], i + 1));
                scope.Transaction.Commit();
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        static ObjectProvider Provider(string oql)
        {
            ObjectProvider provider = new ObjectProvider();
            provider.ObjectContextProviderTypeName = typeof(GridContextProvider).FullName;
            provider.BaseType = Model.GetType("PmModel.Customer");
            provider.OQLStatement = oql;
            return provider;
        }

        /// <summary>The stored rating of the customer of that name; null if there is none.</summary>
        static string Rating(string name)
        {
            IObjectScope scope = OpenScope();
            try
            {
                scope.Transaction.Begin();
                IQueryResult r = scope.GetOqlQuery("SELECT * FROM CustomerExtent AS c WHERE c.name = $1").Execute(name);
                string rating = r.Count == 0 ? null : Get(r[0], "Rating").ToString();
                scope.Transaction.Commit();
                return rating;
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        [Fact]
        public void GridEditIsSavedByProviderCancelledAndRefreshed()
        {
            StoreCustomers("Grid-A", "Grid-B");
            ObjectProvider provider = Provider("SELECT * FROM CustomerExtent AS c WHERE c.name LIKE 'Grid-%' ORDER BY c.name");
            ObjectView view = new ObjectView();
            view.RootType = provider.BaseType;
            view.ObjectProvider = provider;
            using (Form form = new Form())
            {
                DataGridView grid = new DataGridView();
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                grid.DataSource = view;
                form.Show();
                Application.DoEvents();

                Assert.Equal(2, view.Count);
                Assert.Equal("Grid-A", grid.Rows[0].Cells["Name"].Value);
                Assert.Equal(1, grid.Rows[0].Cells["Rating"].Value);

                grid.Rows[0].Cells["Rating"].Value = 7;
                Assert.Equal(7, Get(view[0], "Rating"));
                provider.SaveAll();
                Assert.Equal("7", Rating("Grid-A"));

                grid.Rows[1].Cells["Rating"].Value = 9;
                provider.CancelAll();
                Application.DoEvents();
                Assert.Equal("2", Rating("Grid-B"));
                Assert.Equal(2, grid.Rows[1].Cells["Rating"].Value);

                StoreCustomers("Grid-C");
                provider.Refresh();
                Application.DoEvents();
                Assert.Equal(3, view.Count);
                Assert.Equal("Grid-C", grid.Rows[2].Cells["Name"].Value);
                form.Close();
            }
            provider.Dispose();
        }

        /// <summary>
        /// A row the binding adds (AddNew, then the edit ended as a grid ends it) is added to the
        /// provider's scope and stored by SaveAll; a row removed from the view is deleted. The
        /// query result stays as it was, the view shows the rows as they now are.
        /// </summary>
        [Fact]
        public void RowsAddedAndRemovedThroughTheViewAreStoredAndDeleted()
        {
            StoreCustomers("Row-A", "Row-B");
            ObjectProvider provider = Provider("SELECT * FROM CustomerExtent AS c WHERE c.name LIKE 'Row-%' ORDER BY c.name");
            ObjectView view = new ObjectView();
            view.RootType = provider.BaseType;
            view.ObjectProvider = provider;
            try
            {
                Assert.Equal(2, view.Count);
                System.ComponentModel.PropertyDescriptorCollection columns = view.GetItemProperties(null);
                object row = view.AddNew();
                Assert.Equal(3, view.Count);
                System.ComponentModel.IEditableObject edit = (System.ComponentModel.IEditableObject)row;
                edit.BeginEdit();
                columns["Name"].SetValue(row, "Row-C");
                columns["Rating"].SetValue(row, "4");
                edit.EndEdit();
                Assert.Equal(3, view.Count);
                Assert.Equal("Row-C", Get(view[2], "Name"));

                view.RemoveAt(0);
                Assert.Equal(2, view.Count);
                Assert.Equal("Row-B", Get(view[0], "Name"));
                Assert.Equal(1, view.IndexOf(view[1]));
                provider.SaveAll();

                Assert.Equal("4", Rating("Row-C"));
                Assert.Null(Rating("Row-A"));
            }
            finally
            {
                view.Dispose();
                provider.Dispose();
            }
        }

        /// <summary>
        /// A view that marks removed rows for deletion but has no context refuses the removal and
        /// keeps the row, as it refuses an added one.
        /// </summary>
        [Fact]
        public void ARowRemovedWithoutAContextStaysInTheView()
        {
            ObjectView view = new ObjectView((IObjectContext)null, (IList)new ArrayList { New("Customer", "No-Context", 1) }, Model.GetType("PmModel.Customer"));
            Assert.Throws<OpenAccessException>(() => view.RemoveAt(0));
            Assert.Equal(1, view.Count);
        }

        class AlwaysModifiable : OpenAccess.RT.IModifiable
        {
            public bool Modifiable { get { return true; } }
        }

        /// <summary>
        /// A row added to a dictionary shown in a grid gets a key of the dictionary's key type not
        /// taken yet and a value of its value type, and ending its edit stores them.
        /// </summary>
        [Fact]
        public void ARowAddedToADictionaryHasAKeyAndValueOfItsTypes()
        {
            Hashtable dict = new Hashtable();
            dict[0] = 5;
            Type wrapper = typeof(ObjectView).Assembly.GetType("OpenAccess.RT.Wrapper4IDictionary");
            System.ComponentModel.IBindingList rows = (System.ComponentModel.IBindingList)Activator.CreateInstance(wrapper,
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
                new object[] { dict, typeof(int), typeof(int), new AlwaysModifiable() }, null);
            ((System.ComponentModel.IEditableObject)rows.AddNew()).EndEdit();
            Assert.Equal(5, dict[0]);
            Assert.Equal(0, dict[1]);
        }

        /// <summary>
        /// Providers sharing the context provider's scope: the first one placed in the
        /// container is the master and owns the transaction; a later one uses the master's scope
        /// and leaves the transaction to it, so the master's SaveAll stores what was changed
        /// through either.
        /// </summary>
        [Fact]
        public void ASharedProviderFollowsTheMasterBeforeIt()
        {
            StoreCustomers("Shared-A");
            System.ComponentModel.Container form = new System.ComponentModel.Container();
            ObjectProvider master = new ObjectProvider(form);
            ObjectProvider follower = new ObjectProvider(form);
            foreach (ObjectProvider p in new[] { master, follower })
            {
                p.ObjectContextProviderTypeName = typeof(GridContextProvider).FullName;
                p.BaseType = Model.GetType("PmModel.Customer");
                p.OQLStatement = "SELECT * FROM CustomerExtent AS c WHERE c.name = 'Shared-A'";
                p.UsePrivateObjectContext = false;
            }
            try
            {
                Assert.Same(GridContextProvider.ObjectScope(), master.Context);
                Assert.Same(master.Context, follower.Context);
                Assert.True(master.Context.Transaction.IsActive);
                Set(follower.Objects[0], "Rating", 5);
                master.SaveAll();
                Assert.Equal("5", Rating("Shared-A"));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// A view over a scope allows editing only while the scope's transaction is active: its
        /// columns are read-only and rows can be neither added nor removed before Begin.
        /// </summary>
        [Fact]
        public void AViewIsReadOnlyWhileItsScopeHasNoTransaction()
        {
            StoreCustomers("Ro-A");
            IObjectScope scope = OpenScope();
            try
            {
                scope.Transaction.Begin();
                IList found = scope.GetOqlQuery("SELECT * FROM CustomerExtent AS c WHERE c.name = 'Ro-A'").Execute();
                ArrayList customers = new ArrayList(found);
                scope.Transaction.Commit();

                ObjectView view = new ObjectView(scope, (IList)customers, Model.GetType("PmModel.Customer"));
                System.ComponentModel.PropertyDescriptor rating = view.GetItemProperties(null)["Rating"];
                Assert.True(rating.IsReadOnly);
                Assert.False(view.AllowRemove);
                Assert.False(view.AllowNew);

                scope.Transaction.Begin();
                Assert.False(rating.IsReadOnly);
                Assert.True(view.AllowNew);
                rating.SetValue(view[0], 8);
                scope.Transaction.Commit();
                Assert.Equal("8", Rating("Ro-A"));
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        /// <summary>
        /// With the application setting OpenAccessSpecialPropertyDescriptors the rows of a view get
        /// two more columns before the properties: "this" (the object itself) and "is" (its state
        /// in its context). The setting is read from the configuration file once, so the view is
        /// made in a domain of its own with such a file, over objects in an ObjectContainer.
        /// </summary>
        [Fact]
        public void SpecialColumnsShowTheObjectAndItsStateWhenTheSettingIsOn()
        {
            string config = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(config,
                "<configuration><appSettings><add key=\"OpenAccessSpecialPropertyDescriptors\" value=\"true\" /></appSettings></configuration>");
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = System.IO.Path.GetDirectoryName(new Uri(typeof(DataBindingTests).Assembly.CodeBase).LocalPath);
            setup.ConfigurationFile = config;
            AppDomain domain = AppDomain.CreateDomain("special-columns", null, setup);
            try
            {
                domain.SetData("model", Model.Location);
                domain.DoCallBack(SpecialColumns.Show);
                Assert.Equal("this,is,Name,Rating", domain.GetData("columns"));
                Assert.Equal("same:+", domain.GetData("new"));
            }
            finally
            {
                AppDomain.Unload(domain);
                System.IO.File.Delete(config);
            }
        }

        /// <summary>Runs in the domain with the setting; a class of its own, so the model's database is not set up there.</summary>
        static class SpecialColumns
        {
            internal static void Show()
            {
                AppDomain d = AppDomain.CurrentDomain;
                Type customerType = System.Reflection.Assembly.LoadFrom((string)d.GetData("model")).GetType("PmModel.Customer");
                ObjectContainer container = new ObjectContainer();
                object customer = Activator.CreateInstance(customerType, new object[] { "Special", 1 });
                container.Transaction.Begin();
                container.Add(customer);
                container.Transaction.Commit();
                ObjectView view = new ObjectView(container, (IList)new ArrayList { customer }, customerType);
                System.ComponentModel.PropertyDescriptorCollection columns = view.GetItemProperties(null);
                ArrayList names = new ArrayList();
                foreach (System.ComponentModel.PropertyDescriptor pd in columns)
                    if (pd.Name != "Orders" && pd.Name != "Stores" && pd.Name != "Loaded")
                        names.Add(pd.Name);
                d.SetData("columns", string.Join(",", (string[])names.ToArray(typeof(string))));
                d.SetData("new", (columns["this"].GetValue(customer) == customer ? "same:" : "other:") + columns["is"].GetValue(customer));
            }
        }
    }
}
