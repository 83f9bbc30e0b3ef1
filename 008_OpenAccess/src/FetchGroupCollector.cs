/*
 * Collects the objects reachable from one or more roots according to a named fetch group. Collect
 * finds the object scope from the first root and asks it for a filtering closure for the group. It
 * calculates that closure over the roots and returns it wrapped for enumeration. When no scope
 * exists, an empty closure is used instead.
 */
using System;
using System.Collections;

using OpenAccess.SPI;
using OpenAccess.SPI.dataobjects;
using OpenAccess.RT;
using OpenAccess.Exceptions;
using InvalidOperationException = OpenAccess.Exceptions.InvalidOperationException;

namespace OpenAccess
{        
	public class FetchGroupCollector : IObjectCollector
	{
		public const string DefaultFetchGroup = "Default";
		public const string DeepFetchGroup = "Deep";
		public const string DependFetchGroup = "Depend";

		private string fetchGroupName;
        private IFilteringClosure impl;

		internal FetchGroupCollector()
		{
		}

        internal void SetImpl(IFilteringClosure value)
        {
            impl = value;
        }

		public FetchGroupCollector(string fetchGroupName)
		{
			if(fetchGroupName == null) 
			{
				throw new ArgumentNullException("fetchGroupName", "No fetch group name specified.");
			}

			this.fetchGroupName = fetchGroupName;
		}

		public IEnumerable Collect(object rootObject) 
		{
			object[] tmp = new object[] {rootObject};
			// A single root goes to Init as a one-element enumerator, the same shape the
			// multi-root overload passes.
			Init(tmp.GetEnumerator(), GetObjectScope(rootObject));
			return new FGEnumerable(impl);
		}

        public IEnumerable Collect(IEnumerator rootObjects)
		{
			PushBackEnumerator lpbEnumerator = new PushBackEnumerator(rootObjects);
			Init(lpbEnumerator, GetObjectScope(lpbEnumerator));
			return new FGEnumerable(impl);
		}

		internal virtual void Init(IEnumerator roots, IExtendedObjectScope os) 
		{
			if (os == null) 
			{
				impl = new DummyClosure();
				return;
			}
			// Each call replaces impl, but enumerables returned earlier keep the closure they were
			// built with.
			impl = os.makeFilteringClosure(fetchGroupName).Calculate(roots);
		}

		/// <summary>
		/// Only the first root decides the scope. A null root, an empty query result or an empty
		/// enumerator yields null. A plain enumerator is advanced once and then Reset. A first
		/// object that is not persistence capable, or has no persistence manager, makes this throw.
		/// </summary>
		private static IExtendedObjectScope GetObjectScope(object root) 
		{
			if (root == null) return null;

			PersistenceCapable firstObject = root as PersistenceCapable;
			if(firstObject == null)
			{
				// list of roots
				IQueryResult queryres = root as IQueryResult;
				if (queryres != null) 
				{
					if (queryres.Count > 0)
                    {
						firstObject = queryres[0] as PersistenceCapable;
                    }
					else 
                    {
						return null;
                    }
				}
				else if(root is IteratorWrapper) 
				{
					firstObject = ((IteratorWrapper) root).get_CurrentNoCheck() as PersistenceCapable;
					
				}
				// just some enumeration
				else if(root is IEnumerator) 
				{
					IEnumerator enumerator = root as IEnumerator;

					if(enumerator != null)
					{
						if (enumerator.MoveNext()) 
						{
							firstObject = enumerator.Current as PersistenceCapable;
							enumerator.Reset();
						}
						else
						{
							return null;
						}
					}

				}
			}

			if(firstObject != null) 
			{
				PersistenceManager pm = firstObject.OpenAccessEnhancedGetPersistenceManager();
				if (pm != null)
					return (IExtendedObjectScope) pm.getUserObject();
			}
			throw new InvalidOperationException("Closure with unconnected objects.");
		}
	}
}
