using System;
using OpenAccess;
using OpenAccess.RT;
using com.valvirel.core.jdo;
using Xunit;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Runtime
{
    /// <summary>
    /// The low-level persistence-manager API of OpenAccess.RT. A factory is made by
    /// PersistenceManagerFactoryImp.getPersistenceManagerFactory from the properties the runtime
    /// gives its own factory (the model's metadata collected behind the licence check), and a
    /// persistent object is made, queried and deleted through PersistenceManager, Transaction,
    /// Query and Extent.
    /// </summary>
    public class PersistenceManagerApiTests
    {
        static readonly Type Customer = Model.GetType("PmModel.Customer");
        const string NameRow = "SELECT name FROM customer WHERE customer_id = ?";

        [Fact]
        public void ObjectIsMadePersistentQueriedAndDeleted()
        {
            PersistenceManagerFactory pmf = PersistenceManagerFactoryImp.getPersistenceManagerFactory(RuntimeDatabase.ModelProperties());
            PersistenceManager pm = pmf.getPersistenceManager();
            try
            {
                Transaction tx = pm.currentTransaction();
                tx.begin();
                object c = New("Customer", "Low-A", 4);
                pm.makePersistent(c);
                Assert.True(Helper.isNew(c));
                tx.commit();
                object oid = Helper.getObjectId(c);
                Assert.Equal(new[] { "Low-A" }, Column(NameRow, Key(oid)));

                tx.begin();
                Query q = pm.newQuery("org.odmg.OQL", "SELECT * FROM CustomerExtent AS c WHERE c.name = $1");
                java.util.Collection found = (java.util.Collection)q.execute("Low-A");
                Assert.Equal(1, found.size());
                Assert.Same(c, found.iterator().next());
                Extent extent = pm.getExtent(ClassHelper.FromType(Customer), false);
                bool inExtent = false;
                for (java.util.Iterator i = extent.iterator(); i.hasNext();)
                    inExtent |= i.next() == c;
                Assert.True(inExtent);
                pm.deletePersistent(c);
                Assert.True(Helper.isDeleted(c));
                tx.commit();
                Assert.Empty(Column(NameRow, Key(oid)));
            }
            finally
            {
                if (pm.currentTransaction().isActive())
                    pm.currentTransaction().rollback();
                pm.close();
                pmf.close();
            }
        }

        /// <summary>
        /// javax.jdo.PersistenceManagerFactoryClass names the factory Helper makes (the runtime's
        /// own properties name BootstrapPMF): without it, or naming no class, there is none; the
        /// bootstrap class refuses remote persistence managers.
        /// </summary>
        [Fact]
        public void TheFactoryClassPropertyDecidesTheFactory()
        {
            java.util.Properties props = RuntimeDatabase.ModelProperties();
            Assert.Equal("com.valvirel.core.jdo.BootstrapPMF", props.getProperty(Helper.PMF_CLASS_PROPERTY));

            java.util.Properties none = RuntimeDatabase.ModelProperties();
            none.remove(Helper.PMF_CLASS_PROPERTY);
            Assert.Contains("is not set", Assert.ThrowsAny<OpenAccessException>(() => Helper.getPersistenceManagerFactory(none)).Message);
            java.util.Properties unknown = RuntimeDatabase.ModelProperties();
            unknown.setProperty(Helper.PMF_CLASS_PROPERTY, "com.valvirel.core.jdo.NoSuchPMF");
            Assert.Contains("cannot be found", Assert.ThrowsAny<OpenAccessException>(() => Helper.getPersistenceManagerFactory(unknown)).Message);
            java.util.Properties remote = RuntimeDatabase.ModelProperties();
            remote.setProperty("valvirel.remotePMs", "true");
            Assert.Contains("valvirel.remotePMs", Assert.ThrowsAny<OpenAccessException>(() => Helper.getPersistenceManagerFactory(remote)).Message);
        }

        /// <summary>
        /// A factory is not closed under a manager with an active transaction; once that ended,
        /// closing the factory closes the managers still open.
        /// </summary>
        [Fact]
        public void FactoryClosesOnlyWhenNoTransactionIsActiveAndClosesItsManagers()
        {
            PersistenceManagerFactory pmf = PersistenceManagerFactoryImp.getPersistenceManagerFactory(RuntimeDatabase.ModelProperties());
            PersistenceManager pm = pmf.getPersistenceManager();
            pm.currentTransaction().begin();
            Assert.Contains("active transaction", Assert.ThrowsAny<OpenAccessException>(() => pmf.close()).Message);
            Assert.False(pmf.isClosed());
            pm.currentTransaction().rollback();
            pmf.close();
            Assert.True(pm.isClosed());
            Assert.True(pmf.isClosed());
        }
    }
}
