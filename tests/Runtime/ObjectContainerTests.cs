using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using OpenAccess;
using Xunit;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Runtime
{
    /// <summary>
    /// The disconnected ObjectContainer. Objects are copied out of a scope with their
    /// closure, changed and added to while no scope is open, the container travels serialized,
    /// and CopyTo writes its changes to the database.
    /// </summary>
    public class ObjectContainerTests
    {
        const string RatingRow = "SELECT rating FROM customer WHERE customer_id = ?";
        const string AmountRow = "SELECT amount FROM purchase WHERE purchase_id = ?";
        const string OrderRows = "SELECT p.amount FROM customer_orders o JOIN purchase p ON p.purchase_id = o.purchase_id WHERE o.customer_id = ? ORDER BY o.seq";

        static IObjectId StoreCustomer(string name, params int[] amounts)
        {
            IObjectScope scope = OpenScope();
            try
            {
                scope.Transaction.Begin();
                object customer = New("Customer", name, 3);
                foreach (int amount in amounts)
                    Orders(customer).Add(New("Purchase", customer, amount));
                scope.Add(customer);
                scope.Transaction.Commit();
                return scope.GetObjectId(customer);
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        /// <summary>The customer and what it reaches, copied into a new container.</summary>
        static ObjectContainer CopyOut(IObjectId id)
        {
            ObjectContainer container = new ObjectContainer();
            IObjectScope scope = OpenScope();
            try
            {
                scope.Transaction.Begin();
                object customer = scope.GetObjectById(id);
                container.CopyFrom(scope, "customers", customer, new FetchGroupCollector(FetchGroupCollector.DeepFetchGroup));
                scope.Transaction.Commit();
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
            return container;
        }

        static ObjectContainer SerializedAndBack(ObjectContainer container)
        {
            BinaryFormatter f = new BinaryFormatter();
            MemoryStream s = new MemoryStream();
            f.Serialize(s, container);
            s.Position = 0;
            return (ObjectContainer)f.Deserialize(s);
        }

        /// <summary>Runs the work in one transaction of a scope of its own.</summary>
        static void InNewScope(Action<IObjectScope> work)
        {
            IObjectScope scope = OpenScope();
            try
            {
                scope.Transaction.Begin();
                work(scope);
                scope.Transaction.Commit();
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        static void CopyTo(ObjectContainer container, ObjectContainer.Verify verify)
        {
            InNewScope(scope => container.CopyTo(scope, verify));
        }

        [Fact]
        public void OfflineChangesTravelSerializedAndAreCopiedBack()
        {
            IObjectId id = StoreCustomer("Oc-A", 10);
            ObjectContainer container = CopyOut(id);
            Assert.Equal(2, container.Count);

            container.Transaction.Begin();
            object customer = container.NamedList("customers")[0];
            Assert.Equal("Oc-A", Get(customer, "Name"));
            Assert.Equal(10, Get(Orders(customer)[0], "Amount"));
            Set(customer, "Rating", 8);
            Orders(customer).Add(New("Purchase", customer, 20));
            container.Transaction.Commit();
            Assert.True(container.IsDirty(customer));

            ObjectContainer back = SerializedAndBack(container);
            Assert.Equal(3, back.Count);
            CopyTo(back, ObjectContainer.Verify.Changed);

            Assert.Equal(new[] { "8" }, Column(RatingRow, Key(id)));
            Assert.Equal(new[] { "10", "20" }, Column(OrderRows, Key(id)));
        }

        /// <summary>
        /// The changes alone travel as a change set; CommitChanges writes them (a purchase
        /// removed from the offline list and deleted, one added) and hands back the changes the
        /// database made: applied to the container, the added purchase gets its database id.
        /// </summary>
        [Fact]
        public void ChangeSetIsCommittedAndItsUpdateGivesTheNewObjectItsId()
        {
            IObjectId id = StoreCustomer("Oc-Set", 10, 20);
            ObjectContainer container = CopyOut(id);
            container.Transaction.Begin();
            object customer = container.NamedList("customers")[0];
            object first = Orders(customer)[0];
            long firstKey = Key(container.GetObjectId(first));
            Orders(customer).Remove(first);
            container.Remove(first);
            object added = New("Purchase", customer, 30);
            Orders(customer).Add(added);
            container.Transaction.Commit();
            Assert.True(container.IsRemoved(first));
            Assert.True(container.IsNew(added));

            ObjectContainer.ChangeSet changes = container.GetChanges(ObjectContainer.Verify.Changed);
            ObjectContainer.ChangeSet update;
            IObjectScope scope = OpenScope();
            try
            {
                update = ObjectContainer.CommitChanges(changes, ObjectContainer.Verify.Changed, scope, true, true);
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
            Assert.Equal(new[] { "20", "30" }, Column(OrderRows, Key(id)));
            Assert.Empty(Column(AmountRow, firstKey));

            container.Apply(update);
            Assert.False(container.IsNew(added));
            Assert.Equal(new[] { "30" }, Column(AmountRow, Key(container.GetObjectId(added))));
        }

        /// <summary>
        /// A customer changed offline but deleted in the database meanwhile: CopyTo reports it
        /// with the object's id when it verifies, and nothing is written.
        /// </summary>
        [Fact]
        public void AnObjectDeletedMeanwhileIsReportedWhenVerifiedAndNothingIsWritten()
        {
            IObjectId id = StoreCustomer("Oc-Gone");
            ObjectContainer container = CopyOut(id);
            InNewScope(other => other.Remove(other.GetObjectById(id)));

            container.Transaction.Begin();
            Set(container.NamedList("customers")[0], "Rating", 9);
            container.Transaction.Commit();
            OpenAccess.Exceptions.NoSuchObjectException e = Assert.Throws<OpenAccess.Exceptions.NoSuchObjectException>(
                () => CopyTo(container, ObjectContainer.Verify.Changed));
            Assert.Contains("PmModel.Customer", e.Message);
            Assert.Empty(Column(RatingRow, Key(id)));
        }

        /// <summary>
        /// A customer changed offline and meanwhile by another scope: its version has moved on,
        /// so CopyTo reports the conflict with the optimistic verification error when it verifies,
        /// and the other scope's change stays.
        /// </summary>
        [Fact]
        public void AConflictingChangeIsReportedAsOptimisticVerificationFailure()
        {
            IObjectId id = StoreCustomer("Oc-Conflict");
            ObjectContainer container = CopyOut(id);
            InNewScope(other => Set(other.GetObjectById(id), "Rating", 4));

            container.Transaction.Begin();
            Set(container.NamedList("customers")[0], "Rating", 9);
            container.Transaction.Commit();
            OpenAccess.Exceptions.OptimisticVerificationException e = Assert.Throws<OpenAccess.Exceptions.OptimisticVerificationException>(
                () => CopyTo(container, ObjectContainer.Verify.Changed));
            Assert.Equal(OpenAccessException.Failure.OptimisticVerification, e.Reason);
            Assert.Equal(new[] { "4" }, Column(RatingRow, Key(id)));
        }

        /// <summary>
        /// Objects are added and changed in a container only inside its transaction, and the
        /// container is copied to a scope only outside it.
        /// </summary>
        [Fact]
        public void TheContainersTransactionGuardsChangesAndCopies()
        {
            ObjectContainer container = new ObjectContainer();
            object customer = New("Customer", "Oc-Txn", 1);
            Assert.Throws<OpenAccess.Exceptions.TransactionNotActiveException>(() => container.Add(customer));
            container.Transaction.Begin();
            container.Add(customer);
            Assert.True(container.IsNew(customer));
            Assert.Contains("active transaction", Assert.Throws<OpenAccess.Exceptions.InvalidOperationException>(() => container.GetChanges(ObjectContainer.Verify.None)).Message);
            container.Transaction.Commit();
            Assert.Equal(1, container.Count);
        }
    }
}
