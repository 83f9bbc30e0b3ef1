/*
 * Adapts an extended persistence manager to the object-scope interfaces, forwarding most
 * operations to that manager or to Helper. The constructor builds a transaction wrapper,
 * transaction properties and a fetch plan around the manager, and registers the scope as the
 * manager's user object. Operations that accept one object or an IEnumerator use the bulk call
 * only when the argument is an enumerator that is not itself persistence-capable. Evict, Refresh
 * and Retrieve first run the real manager's non-transactional-read check.
 */
using com.valvirel.core.jdo;
using java.lang;
using System;
using System.Collections;
using java.util;
using com.valvirel.core.jdo.query;
using System.Resources;
using OpenAccess.SPI;
using com.valvirel.core.metadata;
using com.valvirel.spi;
using OpenAccess;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT{
	sealed class ObjectScope : OpenAccess.SPI.IExtendedObjectScope, OpenAccess.IObjectScope, OpenAccess.IObjectContext, System.IDisposable {

		private OpenAccess.ITransaction txn;
		private com.valvirel.spi.ExtendedPersistenceManager del;
		private OpenAccess.Database database;
		private TransactionProperties props;
		private FetchPlanImpl fetchPlanImpl;

		private System.Collections.Hashtable allExtents = new System.Collections.Hashtable();

		/// <summary>
		/// The transaction wrapper, properties and fetch plan all use this same manager instance.
		/// </summary>
		internal ObjectScope(com.valvirel.spi.ExtendedPersistenceManager lpm, OpenAccess.Database db) {
			del = lpm;
			txn = new TransactionImpl(del.currentTransaction(), this);
			database = db;
			del.setUserObject(this);
			props = new TransactionProperties(txn);
			fetchPlanImpl = new FetchPlanImpl(del);
		}

		public bool IsDirty(object o){
			return Helper.isDirty(o);
		}

		public bool IsNew(object o){
			return Helper.isNew(o);
		}

		public bool IsHollow(object o) {
			// Unlike the other state checks, this one casts ExtendedPersistenceManager to the
			// concrete manager type.
			return ((com.valvirel.core.jdo.ValvirelPersistenceManager)ExtendedPersistenceManager).isHollow(o);
		}


		
		public bool IsRemoved(object o){
			return Helper.isDeleted(o);
		}

		/// <summary>
		/// For an enumerator, every element is marked dirty on the same field, and the loop
		/// consumes the enumerator.
		/// </summary>
		public void MakeDirty(object o, string fieldName) {

			if(o is System.Collections.IEnumerator && !(o is OpenAccess.SPI.dataobjects.PersistenceCapable))
			{
				System.Collections.IEnumerator it = o as System.Collections.IEnumerator;
				while(it.MoveNext())
					Helper.makeDirty(it.Current, fieldName);
			}
			else
				Helper.makeDirty(o, fieldName);
		}

		/// <summary>
		/// Closing and deregistering happen only while the manager is open, so a repeated Dispose
		/// does nothing after the first.
		/// </summary>
		public void Dispose() {
			if (!del.isClosed()) {
				del.close();
				((DatabaseAdapter)database.Adapter).DeregisterObjectScope(this);
			}
		}

		public OpenAccess.ITransaction Transaction {
			get {
				return txn;
			}
		}


		/// <summary>
		/// The check reaches the real manager through the proxy, so ExtendedPersistenceManager has
		/// to be a PMProxy here.
		/// </summary>
		public void Evict(object pc) {
			((com.valvirel.core.jdo.PMProxy)ExtendedPersistenceManager).getRealPM().checkNonTxRead();
			if (pc is System.Collections.IEnumerator && !(pc is OpenAccess.SPI.dataobjects.PersistenceCapable)) {
				del.evictAll((System.Collections.IEnumerator)pc);
			}
			else {			
				del.evict(pc);
			}
		}

		public void Refresh(object pc) {
			((com.valvirel.core.jdo.PMProxy)ExtendedPersistenceManager).getRealPM().checkNonTxRead();
			if (pc is System.Collections.IEnumerator && !(pc is OpenAccess.SPI.dataobjects.PersistenceCapable)) {
				del.refreshAll((System.Collections.IEnumerator)pc);
			}
			else {
				del.refresh(pc);
			}
		}

		public object GetObjectById(OpenAccess.IObjectId oid) {
			return del.getObjectById(oid, true);
		}

		public OpenAccess.IObjectId GetObjectId(object pc) {
			object oid = del.getObjectId(pc);
			// A null id is returned as null; any other value has to implement IObjectId or the
			// cast throws.
			if (oid == null) return null;
			return (OpenAccess.IObjectId)oid;
		}

		public void Add(object pc) {
			if (pc is System.Collections.IEnumerator && !(pc is OpenAccess.SPI.dataobjects.PersistenceCapable)) {
				del.makePersistentAll((System.Collections.IEnumerator)pc);
			}
			else {
				del.makePersistent(pc);
			}
		}

		public void Remove(object pc) {
			if (pc is System.Collections.IEnumerator && !(pc is OpenAccess.SPI.dataobjects.PersistenceCapable)) {
				del.deletePersistentAll((System.Collections.IEnumerator)pc);
			}
			else {
				del.deletePersistent(pc);
			}
		}

		public void Retrieve(object pc) {
			((com.valvirel.core.jdo.PMProxy)ExtendedPersistenceManager).getRealPM().checkNonTxRead();
			if (pc is System.Collections.IEnumerator && !(pc is OpenAccess.SPI.dataobjects.PersistenceCapable)) {
				del.retrieveAll((System.Collections.IEnumerator)pc);
			}
			else {
				del.retrieve(pc);
			}
		}

		public OpenAccess.Database Database {
			get {				
				return database;
			}
		}

		public com.valvirel.spi.ExtendedPersistenceManager ExtendedPersistenceManager{
			get {
				return del;
			}
		}

		public OpenAccess.SPI.IFilteringClosure makeFilteringClosure(string fetchGroup) {
			return new FilteringClosure(fetchGroup);
		}

		/// <summary>
		/// A null candidate type makes QueryImpl build a full OQL query rather than a filter on a
		/// class.
		/// </summary>
		public OpenAccess.IQuery GetOqlQuery(string expression){
			return new QueryImpl(expression, this, null);
		}

		public OpenAccess.IQuery GetSqlQuery(string expression, System.Type result, string param){
			return new QueryImpl(expression, this, result, param);
		}

		/// <summary>
		/// Both overloads build a new query from an existing QueryImpl's query, so the argument has
		/// to be a QueryImpl; the OQL or SQL name does not change the result.
		/// </summary>
		public OpenAccess.IQuery GetOqlQuery(OpenAccess.IQuery query){
			return new QueryImpl(query, this);
		}

		public OpenAccess.IQuery GetSqlQuery(OpenAccess.IQuery query){
			return new QueryImpl(query, this);
		}

		public OpenAccess.ITransactionProperties TransactionProperties {
			get {
				return props;
			}
		}

		public OpenAccess.FetchPlan FetchPlan {
			get {
				return fetchPlanImpl;
			}
		}
	}
}
