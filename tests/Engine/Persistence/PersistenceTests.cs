using System;
using com.valvirel.core.common;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.metadata;
using OpenAccess;
using Xunit;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Engine.Persistence
{
    /// <summary>
    /// Object scopes on the persistence manager, its state managers and the JDBC storage
    /// manager against the MariaDB of BACKEND_MYSQL. A customer holds a list of purchases, each
    /// purchase references its customer; they are stored, read back by id, changed, deleted and
    /// rolled back through scopes, and the rows are checked with SQL.
    /// </summary>
    public class PersistenceTests
    {
        const string CustomerRow = "SELECT name FROM customer WHERE customer_id = ?";
        const string RatingRow = "SELECT rating FROM customer WHERE customer_id = ?";
        const string PurchaseRow = "SELECT amount FROM purchase WHERE purchase_id = ?";
        const string OrderRows = "SELECT purchase_id FROM customer_orders WHERE customer_id = ? ORDER BY seq";

        /// <summary>A customer with one purchase, both added and committed; their ids.</summary>
        static IObjectId[] StoreCustomerWithPurchase(string name, int amount)
        {
            IObjectScope scope = OpenScope();
            scope.Transaction.Begin();
            object customer = New("Customer", name, 3);
            object purchase = New("Purchase", customer, amount);
            Orders(customer).Add(purchase);
            scope.Add(customer);
            scope.Add(purchase);
            scope.Transaction.Commit();
            IObjectId[] ids = { scope.GetObjectId(customer), scope.GetObjectId(purchase) };
            scope.Dispose();
            return ids;
        }

        [Fact]
        public void AddedObjectsAreReadBackByIdInANewScopeWithFieldsReferenceAndCollection()
        {
            IObjectId[] ids = StoreCustomerWithPurchase("Ann", 42);
            Assert.Equal(new[] { "Ann" }, Column(CustomerRow, Key(ids[0])));
            Assert.Equal(new[] { Key(ids[1]).ToString() }, Column(OrderRows, Key(ids[0])));

            IObjectScope scope = OpenScope();
            scope.Transaction.Begin();
            object customer = scope.GetObjectById(ids[0]);
            Assert.Equal("Ann", Get(customer, "Name"));
            Assert.Equal(3, Get(customer, "Rating"));
            Assert.Equal(1, Orders(customer).Count);
            object purchase = Orders(customer)[0];
            Assert.Equal(42, Get(purchase, "Amount"));
            // one instance per object in a scope: the reference leads back to the customer
            Assert.Same(customer, Get(purchase, "Customer"));
            Assert.Same(purchase, scope.GetObjectById(ids[1]));
            scope.Transaction.Commit();
            scope.Dispose();
        }

        [Fact]
        public void UpdateAndDeleteAreSeenByAThirdScope()
        {
            IObjectId[] ids = StoreCustomerWithPurchase("Bea", 7);

            IObjectScope second = OpenScope();
            second.Transaction.Begin();
            object customer = second.GetObjectById(ids[0]);
            object purchase = Orders(customer)[0];
            Set(customer, "Rating", 5);
            Orders(customer).Remove(purchase);
            second.Remove(purchase);
            second.Transaction.Commit();
            second.Dispose();

            Assert.Equal(new[] { "5" }, Column(RatingRow, Key(ids[0])));
            Assert.Empty(Column(PurchaseRow, Key(ids[1])));
            Assert.Empty(Column(OrderRows, Key(ids[0])));

            IObjectScope third = OpenScope();
            third.Transaction.Begin();
            object seen = third.GetObjectById(ids[0]);
            Assert.Equal(5, Get(seen, "Rating"));
            Assert.Equal(0, Orders(seen).Count);
            Assert.Throws<OpenAccess.Exceptions.NoSuchObjectException>(() => third.GetObjectById(ids[1]));
            third.Transaction.Commit();
            third.Dispose();
        }

        /// <summary>
        /// A customer removed before the purchase that refers to it: the rows are deleted in the
        /// order the foreign keys need, link rows first.
        /// </summary>
        [Fact]
        public void ObjectsThatReferToEachOtherAreDeletedInOneTransaction()
        {
            IObjectId[] ids = StoreCustomerWithPurchase("Fay", 5);
            IObjectScope scope = OpenScope();
            scope.Transaction.Begin();
            object customer = scope.GetObjectById(ids[0]);
            scope.Remove(customer);
            scope.Remove(scope.GetObjectById(ids[1]));
            scope.Transaction.Commit();
            Assert.Empty(Column(CustomerRow, Key(ids[0])));
            Assert.Empty(Column(PurchaseRow, Key(ids[1])));
            Assert.Empty(Column(OrderRows, Key(ids[0])));
            scope.Dispose();
        }

        /// <summary>
        /// Optimistic locking (the data store's default, "version"): two scopes change the same
        /// customer; the first commit counts the version up, so the second finds the row changed
        /// meanwhile and fails with the optimistic verification error, its change not written.
        /// </summary>
        [Fact]
        public void TheSecondOfTwoScopesChangingAnObjectFailsOptimisticVerification()
        {
            IObjectId[] ids = StoreCustomerWithPurchase("Gus", 2);
            IObjectScope first = OpenScope();
            IObjectScope second = OpenScope();
            first.Transaction.Begin();
            second.Transaction.Begin();
            Set(first.GetObjectById(ids[0]), "Rating", 6);
            Set(second.GetObjectById(ids[0]), "Rating", 7);
            first.Transaction.Commit();
            OpenAccess.Exceptions.OptimisticVerificationException e =
                Assert.Throws<OpenAccess.Exceptions.OptimisticVerificationException>(() => second.Transaction.Commit());
            Assert.Equal(OpenAccessException.Failure.OptimisticVerification, e.Reason);
            Assert.Equal(new[] { "6" }, Column(RatingRow, Key(ids[0])));
            first.Dispose();
            second.Dispose();
        }

        /// <summary>Another scope renames the customer and commits.</summary>
        static void RenameMeanwhile(IObjectId id, string name)
        {
            IObjectScope other = OpenScope();
            other.Transaction.Begin();
            Set(other.GetObjectById(id), "Name", name);
            other.Transaction.Commit();
            other.Dispose();
        }

        /// <summary>
        /// The version checked is the one the values were read with: also in a later transaction
        /// of a scope that kept them after its commit, and for a delete.
        /// </summary>
        [Fact]
        public void TheVersionReadIsCheckedInALaterTransactionAndForADelete()
        {
            IObjectId[] ids = StoreCustomerWithPurchase("Hal", 3);
            IObjectScope scope = OpenScope();
            scope.Transaction.Begin();
            object customer = scope.GetObjectById(ids[0]);
            Set(customer, "Rating", 1);
            scope.Transaction.Commit();
            RenameMeanwhile(ids[0], "Other");
            scope.Transaction.Begin();
            Set(customer, "Rating", 2);
            Assert.Throws<OpenAccess.Exceptions.OptimisticVerificationException>(() => scope.Transaction.Commit());
            scope.Dispose();

            scope = OpenScope();
            scope.Transaction.Begin();
            customer = scope.GetObjectById(ids[0]);
            Assert.Equal("Other", Get(customer, "Name"));
            RenameMeanwhile(ids[0], "Again");
            scope.Remove(customer);
            Assert.Throws<OpenAccess.Exceptions.OptimisticVerificationException>(() => scope.Transaction.Commit());
            scope.Dispose();
            Assert.Equal(new[] { "Again" }, Column(CustomerRow, Key(ids[0])));
            Assert.Equal(new[] { "1" }, Column(RatingRow, Key(ids[0])));
            Assert.Equal(new[] { Key(ids[1]).ToString() }, Column(OrderRows, Key(ids[0])));
        }

        [Fact]
        public void RollbackLeavesTheRowsAsTheyWere()
        {
            IObjectId[] ids = StoreCustomerWithPurchase("Cid", 9);
            IObjectScope scope = OpenScope();
            scope.Transaction.Begin();
            object customer = scope.GetObjectById(ids[0]);
            Set(customer, "Name", "Changed");
            Orders(customer).Clear();
            object added = New("Customer", "Never", 1);
            scope.Add(added);
            scope.Transaction.Rollback();

            Assert.Equal(new[] { "Cid" }, Column(CustomerRow, Key(ids[0])));
            Assert.Equal(new[] { Key(ids[1]).ToString() }, Column(OrderRows, Key(ids[0])));
            Assert.False(((OpenAccess.SPI.dataobjects.PersistenceCapable)added).OpenAccessEnhancedIsPersistent());
            // the instance is back to the stored values
            scope.Transaction.Begin();
            Assert.Equal("Cid", Get(customer, "Name"));
            Assert.Equal(1, Orders(customer).Count);
            scope.Transaction.Commit();
            scope.Dispose();
        }

        /// <summary>
        /// Adding the customer alone stores the purchase its list holds (persistence by
        /// reachability).
        /// </summary>
        [Fact]
        public void ObjectsReachedFromAnAddedObjectAreStoredWithIt()
        {
            IObjectScope scope = OpenScope();
            scope.Transaction.Begin();
            object customer = New("Customer", "Dan", 1);
            object purchase = New("Purchase", customer, 11);
            Orders(customer).Add(purchase);
            scope.Add(customer);
            scope.Transaction.Commit();
            Assert.Equal(new[] { "11" }, Column(PurchaseRow, Key(scope.GetObjectId(purchase))));
            scope.Dispose();
        }

        /// <summary>
        /// IInstanceCallbacks: PreStore runs before each store and what it changes is stored with
        /// the object; PostLoad runs when the fields are read.
        /// </summary>
        [Fact]
        public void InstanceCallbacksRunBeforeStoreAndAfterLoad()
        {
            IObjectId[] ids = StoreCustomerWithPurchase("Eve", 1);
            IObjectScope scope = OpenScope();
            scope.Transaction.Begin();
            object customer = scope.GetObjectById(ids[0]);
            Assert.Equal(1, Get(customer, "Stores"));
            Assert.True((bool)Get(customer, "Loaded"));
            Set(customer, "Rating", 4);
            scope.Transaction.Commit();
            Assert.Equal(new[] { "2" }, Column("SELECT stores FROM customer WHERE customer_id = ?", Key(ids[0])));
            scope.Dispose();
        }

        static java.util.HashSet Elements(params object[] values)
        {
            java.util.HashSet set = new java.util.HashSet();
            foreach (object v in values)
                set.add(v);
            return set;
        }

        /// <summary>A state manager for a set whose data is all at hand: nothing is fetched.</summary>
        class NothingToFetch : ValvirelStateManager
        {
            public void makeDirty(OpenAccess.SPI.dataobjects.PersistenceCapable pc, int managedFieldNo) { }
            public StatesReturned fetchField(FieldMetaData fmd, bool fieldOnly) { throw new InvalidOperationException("fetch"); }
            public OID getOID() { return null; }
            public OpenAccess.SPI.dataobjects.PersistenceCapable getPersistenceCapable() { return null; }
        }

        /// <summary>A loaded set that is cleared reads as empty; its diff replaces the stored elements.</summary>
        [Fact]
        public void ALoadedSetThatIsClearedIsEmptyAndItsDiffReplacesTheStoredElements()
        {
            SCOLazyHashSet set = new SCOLazyHashSet(null, null, null, null, Elements("a", "b"));
            set.clear();
            Assert.Empty(set.toArray());
            Assert.Equal(CollectionDiff.STATUS_RECREATED, set.getCollectionDiff(null).status);
        }

        /// <summary>A loaded set that was saved counts each element once.</summary>
        [Fact]
        public void ALoadedSetThatWasSavedCountsEachElementOnce()
        {
            FieldMetaData fmd = new FieldMetaData();
            fmd.setLazyScoElements(true);
            SCOLazyHashSet set = new SCOLazyHashSet(null, fmd, new NothingToFetch(), null, Elements("a", "b"));
            set.reset();
            Assert.Equal(2, set.size());
        }
    }
}
