using System;
using System.Collections;
using OpenAccess;
using OpenAccess.Debug;
using Xunit;
using static Tests.Engine.Persistence.PersistenceModel;

namespace Tests.Runtime
{
    /// <summary>
    /// The Debug helpers answer from a live database: the connections of the opened
    /// Database, its pool and properties, evicting a type from its cache, the model of a scope
    /// and its check, and the state of objects.
    /// </summary>
    public class DebugHelperTests
    {
        static readonly Type Customer = Model.GetType("PmModel.Customer");

        /// <summary>The debug tests' Database, with the second-level cache on, opened once.</summary>
        static readonly Database Db = OpenWithCache();

        static Database OpenWithCache()
        {
            Database db = Database.Get(RuntimeDatabase.Url);
            DatabaseHelper.SetProperty(db, "valvirel.l2CacheEnabled", "true");
            return RuntimeDatabase.Open(db);
        }

        static IObjectId Store(string name, int rating)
        {
            IObjectScope scope = Db.GetObjectScope();
            try
            {
                scope.Transaction.Begin();
                object c = New("Customer", name, rating);
                scope.Add(c);
                scope.Transaction.Commit();
                return scope.GetObjectId(c);
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        static int ReadRating(IObjectId id)
        {
            IObjectScope scope = Db.GetObjectScope();
            try
            {
                scope.Transaction.Begin();
                int rating = (int)Get(scope.GetObjectById(id), "Rating");
                scope.Transaction.Commit();
                return rating;
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        [Fact]
        public void DatabaseHelperCountsOpenScopesAndClearsThePool()
        {
            int before = DatabaseHelper.GetConnectionCount(Db);
            IObjectScope scope = Db.GetObjectScope();
            Assert.Equal(before + 1, DatabaseHelper.GetConnectionCount(Db));
            scope.Dispose();
            Assert.Equal(before, DatabaseHelper.GetConnectionCount(Db));

            Store("Dbg-Pool", 1);
            int pooled = RuntimeDatabase.ServerConnections();
            DatabaseHelper.ClearConnectionPool(Db);
            Assert.True(RuntimeDatabase.ServerConnections() < pooled);
            Assert.Equal(RuntimeDatabase.Url, DatabaseHelper.GetProperty(Db, "OpenAccess.RT.option.ConnectionURL"));
        }

        /// <summary>
        /// Properties are taken until the database opens: the one set before is in force, a later
        /// one is refused.
        /// </summary>
        [Fact]
        public void PropertiesAreSetOnlyBeforeTheDatabaseOpens()
        {
            Assert.Equal("true", DatabaseHelper.GetProperty(Db, "valvirel.l2CacheEnabled"));
            OpenAccess.Exceptions.InvalidOperationException e = Assert.Throws<OpenAccess.Exceptions.InvalidOperationException>(
                () => DatabaseHelper.SetProperty(Db, "valvirel.l2CacheEnabled", "false"));
            Assert.Contains("already been opened", e.Message);
        }

        /// <summary>
        /// A row changed behind the runtime's back is not seen while the object sits in the
        /// second-level cache; after EvictFromCache the next read goes to the database.
        /// </summary>
        [Fact]
        public void EvictFromCacheMakesTheNextReadGoToTheDatabase()
        {
            IObjectId id = Store("Dbg-Evict", 1);
            Assert.Equal(1, ReadRating(id));
            RuntimeDatabase.Update("UPDATE customer SET rating = ? WHERE customer_id = ?", 6, Key(id));
            Assert.Equal(1, ReadRating(id));
            DatabaseHelper.EvictFromCache(Db, Customer);
            Assert.Equal(6, ReadRating(id));
        }

        [Fact]
        public void ModelHelperShowsTheModelOfTheScopeAndItPassesTheCheck()
        {
            IObjectScope scope = Db.GetObjectScope();
            try
            {
#pragma warning disable 618
                OpenAccess.Debug.ClassMetaData[] model = ModelHelper.GetModel(scope);
#pragma warning restore 618
                OpenAccess.Debug.ClassMetaData customer = Array.Find(model, c => c.ClassType == Customer);
                Assert.Equal("Customer", customer.Name);
                Assert.Equal("PmModel.", customer.Namespace);
                Assert.Null(customer.BaseType);
                ArrayList fields = new ArrayList();
                foreach (OpenAccess.Debug.FieldMetaData f in customer.GetFields())
                {
                    Assert.Same(customer, f.DeclaringType);
                    fields.Add(f.Name + ":" + f.FieldType.Name);
                }
                fields.Sort();
                Assert.Equal("name:String,orders:IList,rating:Int32,stores:Int32", string.Join(",", (string[])fields.ToArray(typeof(string))));

                scope.Transaction.Begin();
                scope.Add(New("Customer", "Dbg-Check", 1));
                ObjectScopeHelper.CheckModelConsistency(scope);
                scope.Transaction.Commit();
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
        }

        /// <summary>
        /// ObjectHelper tells an object's state and scope; ObjectScopeHelper moves an object in
        /// and out of the transaction and hands out an object by id without reading it.
        /// </summary>
        [Fact]
        public void ObjectStatesFollowTheScopeHelpers()
        {
            IObjectId id = Store("Dbg-State", 2);
            IObjectScope scope = Db.GetObjectScope();
            try
            {
                object c = ObjectScopeHelper.GetObjectByIdWithoutRetrieve(scope, id);
                Assert.True(ObjectHelper.IsPersistent(c));
                Assert.True(scope.IsHollow(c));
                Assert.Same(scope, ObjectHelper.GetObjectScope(c));

                scope.Transaction.Begin();
                Assert.Equal(2, Get(c, "Rating"));
                // an optimistic transaction (the scope's default) reads without taking the object in
                Assert.False(ObjectHelper.IsTransactional(c));
                Assert.True(ObjectHelper.IsPersistentNonTransactional(c));
                ObjectScopeHelper.MakeTransactional(scope, c);
                Assert.True(ObjectHelper.IsTransactional(c));
                Assert.False(ObjectHelper.IsPersistentNonTransactional(c));
                ObjectScopeHelper.MakeNontransactional(scope, c);
                Assert.False(ObjectHelper.IsTransactional(c));
                scope.Transaction.Commit();
                Assert.False(ObjectScopeHelper.IsDisposed(scope));
            }
            finally
            {
                RuntimeDatabase.Close(scope);
            }
            Assert.True(ObjectScopeHelper.IsDisposed(scope));
        }
    }
}
