/*
 * Runtime helpers for a persistence layer. A transition table turns a disconnected object's state
 * change into a bitmask of work to do. Wrappers adapt objects and query results to the
 * IEditableObject, IDataErrorInfo and IList data-binding interfaces. Adapters convert between .NET
 * enumerators and java.util iterators, and a merger base class offers overridable hooks.
 * ObjectListWrapper turns any source (single object, list, extent, enumerator or enumerable) into
 * one IList, using ExtentList to give cursor-based extents random access and overlaying inserts
 * and deletions on read-only sources. The type converters find persistent classes by name through
 * PersistentClassesProvider and ClassesProvider, which call a runtime-support type through
 * reflection.
 */
namespace OpenAccess.RT
{
	using System;
// Disconnected object state constants.

	internal class DisconnectedStates
	{
		/// <summary>
		/// State codes run from 1 to 6 and double as row and column indexes into the actions table
		/// below; index 0 stands for an invalid state.
		/// </summary>
		internal const sbyte PROXY = 1;
		internal const sbyte NEW = 2;
		internal const sbyte CLEAN = 3;
		internal const sbyte DIRTY = 4;
		internal const sbyte DELETED = 5;
		internal const sbyte PROXY_DELETED = 6;
		// DisconnectedStateManager names NEW, DELETED and PROXY_DELETED so.
		internal const sbyte INSERT = NEW;
		internal const sbyte DELETE = DELETED;
		internal const sbyte PDELETE = PROXY_DELETED;

		/// <summary>
		/// The action values below are bit flags, so one action can ask for several kinds of work
		/// at once; INV (-1) marks a forbidden transition.
		/// </summary>
		internal const short INV = -1;
		internal const short NONE = (short) 0;
		internal const short OPTLOCK = (short) 1;
		internal const short STATE = (short) 2;
		internal const short DATA = (short) 4;
		internal const short NAMEDSETS = (short) 8;
		internal const short UNCONTAIN = (short) 16;
		internal const short RENAME = (short) 32;
		/// <summary>
		/// The private combinations are the only non-trivial values the table uses; APPRO appears
		/// in the table only for the NEW to CLEAN transition.
		/// </summary>
		private const short COPY = OPTLOCK | STATE | DATA;
		// 7 
		private const short DELE = OPTLOCK | STATE | DATA | NAMEDSETS;
		// 15
		private const short REMO = STATE | NAMEDSETS | UNCONTAIN;
		// 26
		private const short APPRO = OPTLOCK | STATE | DATA | RENAME;
		// 39

		private static string[] stateNames = new string[]{"INV", "PXY", "NEW", "CLN", "DTY", "DEL", "PDL"};

		/// <summary>
		/// Each array is one row of the table, indexed by the target state: row "from", column
		/// "to". The INV and PDL rows forbid every transition out of them.
		/// </summary>
		private static short[] _inv = new short[]{INV, INV, INV, INV, INV, INV, INV};
		private static short[] _pxy = new short[]{INV, NONE, INV, COPY, DELE, COPY, REMO};
		private static short[] _new = new short[]{INV, INV, INV, APPRO, INV, INV, INV};
		private static short[] _cln = new short[]{INV, NONE, INV, COPY, COPY, DELE, REMO};
		private static short[] _dty = new short[]{INV, NONE, INV, COPY, COPY, DELE, REMO};
		private static short[] _del = new short[]{INV, NONE, INV, COPY, COPY, COPY, REMO};
		private static short[] _pdl = new short[]{INV, INV, INV, INV, INV, INV, INV};
		/// <summary>
		/// Row order must match the state codes (INV=0 through PDL=6), because Action indexes this
		/// array directly with the source state.
		/// </summary>
		private static short[][] actions = new short[][]{_inv, _pxy, _new, _cln, _dty, _del, _pdl};

		/// <summary>
		/// Looks up the bitmask of work for a transition, e.g. CLEAN(3) to DELETED(5) gives _cln[5]
		/// = DELE = 15, and PROXY(1) to PROXY(1) gives NONE. Forbidden transitions throw an
		/// OpenAccessException naming both states.
		/// </summary>
		internal static short Action(sbyte from, sbyte to)
		{
			short a = INV;
			try 
			{
				// A negative or too-large state makes the array access throw; the catch turns that
				// into INV, so bad input ends in the same exception as a forbidden transition.
				a = actions[from][to];
			}
			catch (System.Exception)
			{
				a = INV;
			}

			if ((int) a == INV)
			{
				throw new global::OpenAccess.OpenAccessException("Invalid state change " + StateName(from) + "->" + StateName(to), false);
			}

			return a;
		}

		/// <summary>
		/// Returns the three-letter name for a state code; any code outside 0..6 falls back to
		/// "INV" instead of throwing.
		/// </summary>
		internal static string StateName(sbyte s)
		{
			try 
			{
				return stateNames[s];
			}
			catch (System.Exception) 
			{
				return stateNames[0];
			}
		}
	}
}

namespace OpenAccess.RT
{
	using System;

	using System.ComponentModel;

	/// <summary>
	/// Wraps one object for data binding. Edit calls are passed to the container as Commit or
	/// Cancel, and the last error recorded with SetError is reported through IDataErrorInfo.
	/// </summary>
	internal class EditableObjectWrapper : IEditableObject, IDataErrorInfo
	{
	  protected object val;
	  protected IFinishNotification container;
		/// <summary>
		/// Set by BeginEdit and checked by both CancelEdit and EndEdit; EndEdit commits only after
		/// a BeginEdit.
		/// </summary>
		private bool beginCalled;

		// resolver support

		private Exception exc;
		/// <summary>
		/// Column that the recorded exception belongs to; the per-column indexer reports the error
		/// only for this name.
		/// </summary>
		private string excCol;

		private void Alloc()
		{
		}

		internal void Trace(string msg)
		{
		}

		internal EditableObjectWrapper(object val, IFinishNotification container)
		{
			this.val = val;
			this.container = container;
			Alloc();
		}

		internal virtual object Value
		{
			get
			{
				return val;
			}
			set
			{
				this.val = value;
			}
		}

		/// <summary>
		/// Starting an edit clears any earlier error, so stale messages do not survive into the new
		/// edit.
		/// </summary>
		void IEditableObject.BeginEdit()
		{
			exc = null;
			excCol = null;
			beginCalled = true;
			Trace("Begin");
		}

		/// <summary>
		/// Cancelling without a prior BeginEdit throws; after a BeginEdit it asks the container to
		/// undo this wrapper's changes.
		/// </summary>
		void IEditableObject.CancelEdit()
		{
			if (!beginCalled)
			{
				throw new Exception("BeginEdit was not called.");
			}
			Trace("Cancel");
			container.Cancel(this);
		}

		/// <summary>
		/// Without a prior BeginEdit this does nothing, so a binding that calls EndEdit alone never
		/// reaches the container.
		/// </summary>
		void IEditableObject.EndEdit()
		{
			Trace("End");
			if (beginCalled)
			{
				container.Commit(this);
			}
		}

		/// <summary>
		/// Hashes by the wrapped value so the wrapper and its value land in the same hash bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return val.GetHashCode();
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}

			// Besides identity with the wrapper itself, the wrapper counts as equal to its wrapped
			// object when the reference is the same.
			return val == o;
		}

		// resolver support

		internal void SetError(Exception e, string col)
		{
			this.exc = e;
			this.excCol = col;
		}

		internal void ResetError()
		{
			this.exc = null;
			this.excCol = null;
		}

		/// <summary>
		/// Whole-object error text: the recorded exception's message, or an empty string when no
		/// error is set.
		/// </summary>
		string IDataErrorInfo.Error
		{
			get
			{
				if (exc == null)
					return String.Empty;

				string msg = exc.Message;
				Trace("ErrorInfo " + msg);
				return msg;
			}
		}

		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				// Both the column and the exception must be set, and the match on the column name
				// is exact and case-sensitive.
				if (excCol != null && exc != null && columnName.Equals(excCol))
				{
					string msg = exc.Message;
					Trace("ErrorInfo/" + columnName + " " + msg);
					return msg;
				}
				return String.Empty;
			}

		}
	}
}

namespace OpenAccess.RT
{
	/// <summary>
	/// Reads and writes the same inherited val field as the base Value property.
	/// </summary>
	sealed class PrimitiveHolder : EditableObjectWrapper
	{
		internal PrimitiveHolder(object val, IFinishNotification container)
			: base(val, container)
		{
		}

		internal override object Value
		{
			get
			{
				return val;
			}
			set
			{
				this.val = value;
			}
		}
	}
}

namespace OpenAccess.RT
{
	using System;

	using System.ComponentModel;
	/// <summary> Used to preserve the metadata at runtime.</summary>

	[System.AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Method), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class EnhancedAttribute : Attribute
	{
		/// <summary>
		/// The Browsable and EditorBrowsable settings hide the attribute and its members from
		/// designers and code completion; the string is stored unchanged and read back through
		/// Info.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public EnhancedAttribute(string e)
		{
			info = e;
		}
	
		private string info;
	
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string Info
		{
			get
			{
				return info;
			}
		}
	}
}

namespace OpenAccess.RT
{
	using System;

	using System.Collections;
	using IMovableEnumerator = OpenAccess.IMovableEnumerator;

	/// <summary>
	/// Read-only, fixed-size IList over a movable cursor. Each index access moves the cursor there
	/// by the shortest of three routes. Every change method throws InvalidOperationException.
	/// </summary>
	internal class ExtentList : IList
	{
		/// <summary>
		/// Index the cursor currently stands on; -1 means before the first element.
		/// </summary>
		int actualposition;

		/// <summary>
		/// -2 means not yet asked. After Count runs it holds the reported size or 100, and the
		/// indexer raises it when it reads beyond it.
		/// </summary>
		int size;

		/// <summary>
		/// True only when the enumerator reported a real size of zero or more; only then may the
		/// indexer approach an element from the end.
		/// </summary>
		bool sizeKnown;

		IMovableEnumerator enumerator;

		public ExtentList(IMovableEnumerator enumerator)
		{
			this.enumerator = enumerator;
			actualposition = -1;
			size = -2;
		}

		public bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Picks the cheapest cursor move. From position 50 to index 3, the direct distance 47
		/// exceeds 3, so the cursor restarts and moves 4 steps. With a known size of 100 and the
		/// cursor at 0, index 95 is 5 from the end, so the cursor jumps to the end and moves back
		/// 5.
		/// </summary>
		public object this[int index]
		{
			get
			{
				int indexpos = index;
				// Signed distance from the current cursor; its absolute value is compared with the
				// cost of restarting (index) and of coming from the end (lastDiff).
				int directDiff = index - actualposition;
				// Until Count has read a real size, lastDiff is treated as unbounded, so the
				// backward-from-end branch is never chosen before then.
				int lastDiff = sizeKnown ? size - index : int.MaxValue;

				int distDiff = directDiff;
				if (distDiff < 0)
					distDiff *= -1;

				// A direct move wins ties. With the cursor at 10 and index 12, distance 2 beats
				// both alternatives and only Move(2) runs.
				if (distDiff <= indexpos && distDiff <= lastDiff)
				{
					// move current cursor direct to given index
					if (directDiff != 0)
					{
						enumerator.Move(directDiff);
						actualposition += directDiff;
					}
				}
				else if (indexpos <= lastDiff)
				{
					// move to start and than next steps until index
					enumerator.Reset();
					// After Reset the cursor sits before the first element, so reaching index n
					// takes n+1 steps.
					enumerator.Move(indexpos + 1);
					actualposition = indexpos;
				}
				else
				{
					// move to end and than previous to index
					enumerator.MoveToEnd();
					// A lastDiff of zero means the target is the end position itself, so no
					// backward move is needed.
					if (lastDiff > 0)
					{
						enumerator.Move(-1 * lastDiff);
					}
					actualposition = indexpos;
				}

				// always check if it is really the curent position
				// and correct value on failures
				if (actualposition > size)
					size = actualposition;

				// If the cursor has reached a higher index than the known size, size was raised to
				// that index just before this point, so Count does not fall below positions
				// already read.
				return enumerator.Current;
			}
			set
			{
				throw new InvalidOperationException();
			}
		}

		public void RemoveAt(int index)
		{
			throw new InvalidOperationException();
		}

		public void Insert(int index, object value)
		{
			throw new InvalidOperationException();
		}

		public void Remove(object value)
		{
			throw new InvalidOperationException();
		}

		public bool Contains(object value)
		{
			throw new InvalidOperationException();
		}

		public void Clear()
		{
			throw new InvalidOperationException();
		}

		public int IndexOf(object value)
		{
			throw new InvalidOperationException();
		}

		public int Add(object value)
		{
			throw new InvalidOperationException();
		}

		public bool IsFixedSize
		{
			get
			{
				return true;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The enumerator's count is asked for only once, guarded by the -2 marker. When it answers
		/// -1 (unknown), Count reports 100 and keeps that value.
		/// </summary>
		public int Count
		{
			get
			{
				if (size == -2)
				{
					size = enumerator.Count;
					sizeKnown = size >= 0;
				}

				if (size == -1)
				{
					size = 100;
				}

				return size;
			}
		}

		public void CopyTo(Array array, int index)
		{
			throw new InvalidOperationException();
		}

		public object SyncRoot
		{
			get
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Returns the very enumerator the indexer moves, so enumeration and indexing share one
		/// cursor.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return enumerator;
		}
	}

}

namespace OpenAccess.RT
{
	/// <summary>
	/// Two shared instances stand for "modifiable" and "not modifiable"; the private constructor
	/// prevents any other instances.
	/// </summary>
	sealed class Modifiable : IModifiable
	{
		private bool val;
		private Modifiable(bool x)
		{
			val = x;
		}

		bool IModifiable.Modifiable
		{
			get
			{
				return val;
			}
		}

		internal static IModifiable Always = new Modifiable(true);
		internal static IModifiable Never = new Modifiable(false);
	}
}

namespace OpenAccess.RT
{
	using System;

	using System.Collections;
	using com.valvirel.spi;
	using java.util;

	/// <summary> Convert .NET enumeration to Java iterator.</summary>
	sealed class Enum2Iter : java.util.Iterator, System.IDisposable, com.valvirel.spi.IIteratorExtension
	{
		/// <summary>
		/// Element fetched ahead by hasNext and handed out by next; null means nothing is buffered.
		/// </summary>
		IEnumerator enumerator;
		object nextObj;
		int size;
		/// <summary>
		/// Reads the size only when the enumerator is an extent enumerator; a failing Count is
		/// swallowed and leaves -1, which hasSize reports as unknown.
		/// </summary>
		void Init(IEnumerator e)
		{
			enumerator = e;
			size = -1;
			OpenAccess.SPI.IExtentEnumerator pe = enumerator as OpenAccess.SPI.IExtentEnumerator;
			if (pe != null)
			{
				try
				{
					size = pe.Count;
				}
				catch (System.Exception)
				{
					// ignore
				}
			}
		}
		internal Enum2Iter(IEnumerator e)
		{
			Init(e);
		}
		internal Enum2Iter(IEnumerable e)
		{
			Init(e.GetEnumerator());
		}

		/// <summary>
		/// Fetches at most one element ahead and keeps it until next takes it. A null Current is
		/// treated like the end, so hasNext returns false.
		/// </summary>
		public bool hasNext()
		{
			if (nextObj == null && enumerator.MoveNext())
			{
				nextObj = enumerator.Current;
			}
			return nextObj != null;
		}

		/// <summary>
		/// Returns the buffered element or fetches one, and clears the buffer so the next call
		/// moves forward. At the end it returns null instead of throwing.
		/// </summary>
		public object next()
		{
			object o = nextObj;
			if (o == null)
			{
				if (!hasNext())
					return null;

				o = nextObj;
			}
			nextObj = null;
			return o;
		}

		public void remove()
		{
			throw new Exception("not supported");
		}

		/// <summary>
		/// Disposes the wrapped enumerator when it supports IDisposable, then drops both
		/// references; the iterator cannot be used afterwards.
		/// </summary>
		public void Dispose()
		{
			System.IDisposable dispo = enumerator as System.IDisposable;
			if (dispo != null)
			{
				dispo.Dispose();
			}
			enumerator = null;
			nextObj = null;
		}

		/// <summary>
		/// True when Init read a size, which can happen only for extent enumerators.
		/// </summary>
		public bool hasSize()
		{
			return size != -1;
		}

		public int getSize()
		{
			return size;
		}
	}
}

namespace OpenAccess.RT
{
	using System;

	using System.Collections;
	using java.util;

	/// <summary> Convert Java iterator to .NET enumeration.</summary>
	sealed class Iter2Enum : IEnumerator, System.IDisposable
	{
		/// <summary>
		/// Wraps a java.util.Iterator as a forward-only IEnumerator; Reset is not supported.
		/// </summary>
		private java.util.Iterator iter;
		private object nextObj;

		internal Iter2Enum(java.util.Iterator i)
		{
			this.iter = i;
		}

		public object Current
		{
			get
			{
				return nextObj;
			}
		}

		/// <summary>
		/// Stores the next element for Current. It returns false both at the end and when the
		/// iterator yields null, and Current is null before the first MoveNext.
		/// </summary>
		public bool MoveNext()
		{
			if (iter.hasNext())
				nextObj = iter.next();
			else
				nextObj = null;

			return nextObj != null;
		}

		public void Reset()
		{
			throw new Exception("not supported");
		}

		public void Dispose()
		{
			System.IDisposable dispo = iter as System.IDisposable;
			if (dispo != null)
			{
				dispo.Dispose();
			}

			iter = null;
			nextObj = null;
		}
	}
}

namespace OpenAccess.RT
{
	using System;
	using System.Collections;
	using java.io;


	/// <summary>
	/// The one-argument overload returns the text unchanged.
	/// </summary>
	class Message
	{
		internal static string Translate(string msg)
		{
			return (msg);
		}

		/// <summary>
		/// Fills composite placeholders such as {0} from param in order, through
		/// StringBuilder.AppendFormat.
		/// </summary>
		internal static string Translate(string msg, object[] param)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(200);
			sb.AppendFormat(msg, param);
			return sb.ToString();
		}
	}
}

namespace OpenAccess.RT
{
	using System;

	using System.ComponentModel;
	using System.Collections;
	using System.Text;
	using OpenAccess.SPI;
	using OpenAccess.SPI.dataobjects;
	using OpenAccess.Exceptions;
	using com.valvirel.spi;
	using java.util;

	/// <summary>
	/// .NET IList implementation to wrap Query.Execute() results.
	/// Does also provide sync with context support: when enabled,
	/// items added to or removed from this list are also added to
	/// or removed from the object context.
	/// </summary>
	[ListBindable(false)]
	sealed class ObjectListWrapper : IList, System.IDisposable
	{
		/// <summary>
		/// Inserted items on a read-only source are shown after the source items that remain, so
		/// they start at source count minus removed count.
		/// </summary>
		int GetInsertedStartPos()
		{
			return mySource.Count - numberOfRemoved;
		}

		/// <summary>
		/// Both constructors store the context before ResetSource, because wrapping another
		/// ObjectListWrapper may replace it.
		/// </summary>
		public ObjectListWrapper(IObjectContext context, IList source)
		{
			myContext = context;
			ResetSource(source, null);
		}

		public ObjectListWrapper(IObjectContext context, object source, Type rootType)
		{
			myContext = context;
			ResetSource(source, rootType);
		}

		/// <summary>
		/// Builds the IList from whatever source is given, checking the cases in order. Single
		/// objects go into a one-element read-only list, nested wrappers and lists are used as they
		/// are, and extents are wrapped in an ExtentList. Enumerators and enumerables are copied
		/// eagerly. A null source gives an empty list.
		/// </summary>
		internal void ResetSource(object source, Type rootType)
		{
			myInserted.Clear();
			myDeleted.Clear();
			numberOfRemoved = 0;
			mySource = null;

			IList src = null;

			if (source != null)
			{
				// This check comes first, so a source of the root type is always shown as a single
				// item, even if it is also a list.
				if (rootType != null && rootType.IsInstanceOfType(source))
				{
					// click on one object gives one object
					src = new System.Collections.ArrayList(1);
					src.Add(source);
					readOnly = true;
				}
				else if (source is ObjectListWrapper)
				{
					var so = ((ObjectListWrapper)source);
					src = so;
					myContext = so.Context;

					// The wrapper also takes over the inner wrapper's context, so each Add or
					// Remove would otherwise reach the same context twice.
					if (so.SyncWithContext)
					{
						// let's avoid double sync here
						SyncWithContext = false;
					}
				}
				else if (source is PersistenceCapable && !(source is ITrackedObject))
				{
					// may click on one object gives one object.
					// No nested query results as source
					src = new System.Collections.ArrayList(1);
					src.Add(source);
					readOnly = true;
				}
				else if (source is IList)
				{
					src = ((IList)source);
				}
				else if (Backends.IsExtent(source))
				{
					// Extents are read through a cursor-based ExtentList rather than copied, so
					// only the elements that are accessed are fetched.
					src = new ExtentList((IMovableEnumerator)((IEnumerable)source).GetEnumerator());
				}
				else if (source is IEnumerator)
				{
					// An enumerator can be walked only once, so its elements are copied at once
					// into a new ArrayList.
					System.Collections.IEnumerator en = (System.Collections.IEnumerator)source;
					src = new System.Collections.ArrayList();
					while (en.MoveNext())
					{
						src.Add(en.Current);
					}
				}
				else if (source is IEnumerable)
				{
					System.Collections.IEnumerable en = (System.Collections.IEnumerable)source;
					src = new System.Collections.ArrayList();
					foreach (object o in en)
					{
						src.Add(o);
					}
				}
				else
				{
					// Any other object, such as a string or a number, is shown as a one-element
					// read-only list.
					src = new System.Collections.ArrayList(1);
					src.Add(source);
					readOnly = true;
				}
			}
			else
			{
				src = new System.Collections.ArrayList();
			}

			mySource = src;

			// This flag, not readOnly, decides whether changes go to the source or into the insert
			// and delete overlays.
			mySourceIsReadOnly = mySource.IsReadOnly;
			if (src != null)
			{
				fixedSize = src.IsFixedSize;
			}
		}

		/// <summary>
		/// When true and a context is set, items added or removed through this list are also added
		/// to or removed from the context.
		/// </summary>
		private bool syncWithContext = false;

		public bool SyncWithContext
		{
			get
			{
				return syncWithContext;
			}
			set
			{
				syncWithContext = value;
			}
		}

		/*
* WARNING: please dispose this ObjectListWrapper if you want the
* Context to be disposed. We do not use the IList Dispose chain here
* to avoid destruction of contexts in bindings like Adapters.Update
*/
		private bool disposeContext = false;

		public bool DisposeContext
		{
			get
			{
				return disposeContext;
			}
			set
			{
				disposeContext = value;
			}
		}

		private IObjectContext myContext = null;
		public IObjectContext Context
		{
			get
			{
				return myContext;
			}
			set
			{
				myContext = value;
			}
		}

		/// <summary>
		/// The normalized list built by ResetSource; it is null only after Dispose.
		/// </summary>
		IList mySource = null;

		bool mySourceIsReadOnly = false;

		/// <summary>
		/// Reported by IsReadOnly; only the single-object cases in ResetSource set it.
		/// </summary>
		bool readOnly = false;

		bool fixedSize = false;

		/// <summary>
		/// Items added while the source is read-only; they appear at the end of the visible list.
		/// </summary>
		System.Collections.ArrayList myInserted = new System.Collections.ArrayList();

		/// <summary>
		/// Sorted source indexes hidden by RemoveAt on a read-only source; the indexer skips them.
		/// </summary>
		System.Collections.ArrayList myDeleted = new System.Collections.ArrayList();

		/// <summary>
		/// Always equals myDeleted.Count; Count and GetInsertedStartPos use it.
		/// </summary>
		int numberOfRemoved = 0;

		public bool IsReadOnly
		{
			get
			{
				return readOnly;
			}
		}

		/// <summary>
		/// Maps a visible position to an inserted item or to a source index that skips deleted
		/// entries. With deleted [1,3], position 2 moves past both and reads source[4], since
		/// visible items are source 0, 2 and 4.
		/// </summary>
		public object this[int position]
		{
			get
			{
				int insertStart = GetInsertedStartPos();
				if (insertStart <= position)
				{
					return myInserted[position - insertStart];
				}

				int cpos = position;
				foreach (int dpos in myDeleted)
				{
					if (cpos < dpos)
						break;

					cpos++;
				}

				return mySource[cpos];
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// Adds to the context first when syncing. A writable source receives the item directly;
		/// otherwise it goes into the insert overlay. Both ways it lands at the end, so Count - 1
		/// is its index.
		/// </summary>
		public int Add(object o)
		{
			if (this.syncWithContext && myContext != null)
			{
				myContext.Add(o);
			}

			if (mySourceIsReadOnly)
			{
				myInserted.Add(o);
			}
			else
			{
				mySource.Add(o);
			}

			return Count - 1;
		}

		/// <summary>
		/// Inserting at the end is the same as Add. Inserting anywhere else on a read-only source
		/// throws NotSupportedException, because the overlay can only append.
		/// </summary>
		public void Insert(int index, object o)
		{
			if (index == Count)
			{
				Add(o);
			}
			else
			{
				if (mySourceIsReadOnly)
				{
					throw new System.NotSupportedException();
				}
				else
				{
					mySource.Insert(index, o);
					if (this.syncWithContext && myContext != null)
					{
						myContext.Add(o);
					}
				}
			}
		}

		/// <summary>
		/// Reads the item before removing it, while the index still refers to it, so the same
		/// object can then be removed from the context.
		/// </summary>
		public void RemoveAt(int index)
		{
			bool doSynch = this.syncWithContext && myContext != null;
			object o = (doSynch) ? this[index] : null;

			if (mySourceIsReadOnly)
			{
				int insertStart = GetInsertedStartPos();
				if (insertStart <= index)
				{
					myInserted.RemoveAt(index - insertStart);
				}
				else
				{
					// Turns the visible index into a source index by stepping past each deleted
					// position up to it. Inserting at didx keeps myDeleted sorted, which IndexOf's
					// BinarySearch needs.
					int didx = 0;
					for (; didx < myDeleted.Count; didx++)
					{
						int dpos = (int)myDeleted[didx];
						if (dpos > index)
							break;

						index++;
					}
					myDeleted.Insert(didx, index);
					numberOfRemoved++;
				}
			}
			else
			{
				mySource.RemoveAt(index);
			}

			// The context is updated only after the list itself has changed.
			if (doSynch)
			{
				try
				{
					myContext.Remove(o);
				}
				catch (PersistenceException)
				{
					// if the object is modified and has blocking reverse
					// references the call to Remove on the context fails;
					// this is ignored
				}
			}
		}

		public void Remove(object o)
		{
			int idx = IndexOf(o);
			if (idx >= 0)
			{
				RemoveAt(idx);
			}
		}

		/// <summary>
		/// On a read-only source, a source hit is moved down by the number of deleted indexes
		/// before it, and an inserted hit is placed after the remaining source items. The result is
		/// then checked against the indexer, and a mismatch throws.
		/// </summary>
		public int IndexOf(object o)
		{
			int idx = mySource.IndexOf(o);
			if (mySourceIsReadOnly)
			{
				if (idx >= 0)
				{
					// BinarySearch returns ~insertionPoint when there is no match. For deleted
					// [1,3] and source index 4 it returns -3, which the next steps turn into 2
					// earlier deletions, giving visible index 2.
					int didx = myDeleted.BinarySearch(idx);
					if (didx >= 0)
					{
						// object was deleted
						return -1;
					}

					didx = -didx;
					didx--;

					idx -= didx;
				}
				else
				{
					int iidx = myInserted.IndexOf(o);
					if (iidx >= 0)
					{
						idx = GetInsertedStartPos() + iidx;
					}
				}
				if (idx != -1)
				{
					if (this[idx] != o)
					{
						throw new Exception("Inconsistent behavior item[] vs. IndexOf");
					}
				}
			}
			return idx;
		}

		public bool Contains(object value)
		{
			int index = IndexOf(value);
			return (index != -1);
		}

		/// <summary>
		/// A read-only source cannot be cleared. Otherwise the source and both overlays are emptied
		/// together so the counters stay consistent.
		/// </summary>
		public void Clear()
		{
			if (mySourceIsReadOnly)
			{
				throw new NotSupportedException();
			}

			mySource.Clear();
			myInserted.Clear();
			myDeleted.Clear();
			numberOfRemoved = 0;
		}

		public bool IsFixedSize
		{
			get
			{
				return fixedSize;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Source items plus inserted items minus hidden ones, e.g. 5 + 2 - 1 = 6.
		/// </summary>
		public int Count
		{
			get
			{
				int size = mySource.Count;
				size += myInserted.Count;
				size -= numberOfRemoved;
				return size;
			}
		}

		public void CopyTo(Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array");

			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException("index");

			int size = Count;
			if ((array.Length - index) < size)
				throw new ArgumentException("Insufficient space at passed array index");

			// With a read-only source the visible items are copied one by one through the indexer
			// so the overlays apply; otherwise the source's own CopyTo is used.
			if (mySourceIsReadOnly)
			{
				for (int i = 0; i < size; i++)
				{
					array.SetValue(this[i], index++);
				}
			}
			else
			{
				mySource.CopyTo(array, index);
			}
		}

		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new ObjectListWrapperEnumerator(this);
		}

		/// <summary>
		/// Walks the wrapper by position through its indexer and checks Count on every step, so
		/// changes made during enumeration are seen.
		/// </summary>
		private sealed class ObjectListWrapperEnumerator : IEnumerator
		{
			private ObjectListWrapper source;
			private int position;

			public ObjectListWrapperEnumerator(ObjectListWrapper _source)
			{
				position = -1;
				source = _source;
			}

			public void Reset()
			{
				position = -1;
			}

			public object Current
			{
				get
				{
					return source[position];
				}
			}

			public bool MoveNext()
			{
				if (position + 1 < source.Count)
				{
					position++;
					return true;
				}
				else
				{
					return false;
				}
			}
		}


		/// <summary>
		/// Both references are cleared; the context is disposed only when DisposeContext is true.
		/// </summary>
		public void Dispose()
		{
			IDisposable dispo = mySource as IDisposable;
			mySource = null;
			if (dispo != null)
			{
				dispo.Dispose();
			}

			dispo = myContext as IDisposable;
			myContext = null;
			if (disposeContext && dispo != null)
			{
				dispo.Dispose();
			}
		}
	}
}

namespace OpenAccess.RT
{
	using System;

/**
* Information about an object being merged and the state of the merge.
*/

	class ObjectMergeInfo
	{
		/// <summary>
		/// The object being merged and its destination; to stays null until a merger hook resolves
		/// or creates it.
		/// </summary>
		public Object from, to;

		public Exception conflict;

		public bool merged, isNew, isDeleted;

		public ObjectMergeInfo(Object fromObj, Exception conflictExc, bool n, bool d)
		{
			this.from = fromObj;
			conflict = conflictExc;
			isNew = n;
			isDeleted = d;
		}

		/**
		* String representation.
		*/
		public virtual string show
		{
			get
			{
				string ess = "!";
				System.Reflection.FieldInfo stateFld = from.GetType().GetField("OpenAccessEnhancedStateManager");
				if (stateFld != null)
				{
					object o = stateFld.GetValue(from);
					ess = o.ToString();
				}

				return ess + (to != null ? ":+" : ":?") + (conflict != null ? ":C" : ":") + (merged ? ":OK" : ":TODO");
			}
		}
	}
}

namespace OpenAccess.RT
{
	using System;
	using System.Collections;


/**
* Base class for object mergers. Contains the default behaviour for
* merging objects; extend this class and override the hooks corresponding
* to the behaviour you want to change. Use the ObjectMergeInfo passed in to
* all hooks to access the from and to objects.
*/

	class ObjectMerger
	{
		/// <summary>
		/// Derived from the constructor: merging all fields turns protection off.
		/// </summary>
		protected bool protectOverwrite;

		public ObjectMerger(bool allFields)
		{
			protectOverwrite = !allFields;
		}

		/// <summary>
		/// The default ignores the object; subclasses can decide per object.
		/// </summary>
		public virtual bool ProtectOverwrite(Object srcObj)
		{
			return protectOverwrite;
		}

		/**
		* This hook is called when a clean from object is being merged.
		* <p>
		* @param info About the objects being merged and the state of the merge.
		* @return True if the object is to be processed.
		*/
		public virtual bool CleanObject(ObjectMergeInfo info, IObjectMergerContext ctx)
		{
			// A clean source needs only a destination object found; no content is copied.
			if (info.to == null)
			{// new
				ctx.ResolveDestinationObject(info);
			}

			return true;
		}

		/**
		* This hook is called when a new from object is being merged.
		* <p>
		* @param info About the objects being merged and the state of the merge.
		* @return True if a destination object exists.
		*/
		public virtual bool NewObject(ObjectMergeInfo info, IObjectMergerContext ctx)
		{
			if (info.to == null)
			{// new
				ctx.NewDestinationObject(info);
			}

			// Returns false when the context could not create a destination, so the caller can
			// tell the attempt failed.
			return info.to != null;
		}

		/**
		* This hook is called when a dirty from object is being merged.
		* It copies the content to the destination object by default.
		* <p>
		* @param info About the objects being merged and the state of the merge.
		* @return True if the object is to be processed.
		*/
		public virtual bool UpdateObject(ObjectMergeInfo info, IObjectMergerContext ctx)
		{
			if (info.to == null)
			{// new
				ctx.ResolveDestinationObject(info);
			}

			return CopyObjectContent(info, ctx);
		}

		/**
		* Copies the content of the given object and transfers to destination.
		*/
		public virtual bool CopyObjectContent(ObjectMergeInfo info, IObjectMergerContext ctx)
		{
			// The context does the copying; the hook only reports that the object was handled.
			ctx.UpdateDestinationObject(info);
			return true;
		}

		/**
		* This hook is called when a from object has been deleted.
		* The default behaviour is to delete the destination object.
		* <p>
		* @param info About the objects being merged and the state of the merge.
		* @return True if the object is to be processed.
		*/
		public virtual bool DeleteObject(ObjectMergeInfo info, IObjectMergerContext ctx)
		{
			// Deletes the destination unconditionally, even when info.to is still null.
			ctx.DeleteDestinationObject(info);
			return true;
		}

		/**
		* This hook is called for a hollow from object.
		* The default behaviour is to do nothing.
		* <p>
		* @param info About the objects being merged and the state of the merge.
		* @return True if the object is to be processed.
		*/
		public virtual bool HollowObject(ObjectMergeInfo info, IObjectMergerContext ctx)
		{
			// Hollow objects are accepted without contacting the context at all.
			return true;
		}
	}
}

namespace OpenAccess.RT
{

	using System;

	/// <summary> Hooks called before a field of a persistent
	/// object is read or written.
	/// </summary>
	[CLSCompliant(false)]
	public class PCHelper
	{
		/// <summary>
		/// Before a field is read, the object's pre-serialize hook runs; the field name is not
		/// passed on.
		/// </summary>
		public static void PreRead(OpenAccess.SPI.dataobjects.PersistenceCapable pc, string fieldName /* no metafactory */)
		{
			pc.OpenAccessEnhancedPreSerialize();
		}
		/// <summary>
		/// Before a field is written, that field is marked dirty by name.
		/// </summary>
		public static void PreWrite(OpenAccess.SPI.dataobjects.PersistenceCapable pc, string fieldName /* no metafactory */)
		{
			pc.OpenAccessEnhancedMakeDirty(fieldName);
		}
	}
}

namespace OpenAccess.RT
{
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Offers a fixed list of types: typeof(void) first, then every persistent class in name order.
	/// With two classes the list has three entries.
	/// </summary>
	class PersclassTypeConverter : TypeListConverter
	{
		private static Type[] GetPersistentClasses()
		{
			System.Collections.IList array = PersistentClassesProvider.GetClassesSorted();
			int rootTypeOffset = 1;
			int initialEntries = rootTypeOffset;
			// The one extra slot at index 0 holds typeof(void), placed ahead of the sorted
			// classes.
			var lista = new Type[array.Count + initialEntries];
			if (rootTypeOffset > 0)
			{
				lista[0] = typeof(void);
			}

			if (array.Count > 0)
			{
				for (int idx = 0; idx < array.Count; idx++)
				{
					lista[idx + rootTypeOffset] = (Type)PersistentClassesProvider.Value(array[idx]);
				}
			}

			return lista;
		}

		public PersclassTypeConverter()
			: base(GetPersistentClasses())
		{
		}
	}

}

namespace OpenAccess.RT
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Collections;

	/// <summary>
	/// Turns a class name into the matching persistent type and a type back into its full name.
	/// </summary>
	class PersistentClassTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(System.String))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value)
		{
			string key = value as string;

			if (key != null)
			{
				Type res = PersistentClassesProvider.Find(key);

				if (res != null)
					return res;

				// An unknown name, or one whose entry is flagged, gives typeof(object) instead of
				// null or an exception.
				return typeof(object);
			}

			return base.ConvertFrom(context, info, value);
		}

		/// <summary>
		/// Only Type values can be converted to a string; any other value makes the cast throw.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(System.String))
			{
				return ((Type)value).FullName;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

namespace OpenAccess.RT
{
	using System;
	using System.Collections;
	using System.Reflection;
	using OpenAccess;


	/// <summary> Provides the persistent classes and lookup
	/// helpers for sorted entry lists.
	/// </summary>
	public class PersistentClassesProvider
	{
		/// <summary>
		/// Calls a static parameterless GetProxyTypes on a runtime-support type loaded by name.
		/// Every caller fetches the dictionary again; nothing is cached.
		/// </summary>
		private static IDictionary ObtainTypes()
		{
			Type sdkType = ClassHelper.forName("ZenreTra.Sdk.Addin.API.RuntimeSupport").ToType();
			MethodInfo methodInfo = sdkType.GetMethod("GetProxyTypes");
			return (IDictionary)methodInfo.Invoke(null, new Object[] { });
		}

		/// <summary>
		/// Each dictionary value is an object array holding the type at [0] and a bool at [1]. A
		/// true flag hides the entry, and missing names return null.
		/// </summary>
		public static Type Find(string name)
		{
			IDictionary proxyTypes = ObtainTypes();
			object[] arry = (object[])proxyTypes[name];
			if (arry != null && !(((bool)arry[1])))
			{
				return (Type)arry[0];
			}

			return null;
		}

		/// <summary>
		/// Collects the unflagged entries into Entry objects and sorts them by name with
		/// string.CompareTo, which depends on the current culture. The result is an Entry array.
		/// </summary>
		public static IList GetClassesSorted()
		{
			var array = new System.Collections.ArrayList(1000);

			foreach (System.Collections.DictionaryEntry e in ObtainTypes())
			{
				object[] z = (object[])e.Value;
				if (!(((bool)z[1])))
				{
					array.Add(new Entry((string)e.Key, z[0]));
				}
			}

			Entry[] ax = new Entry[array.Count]; 
			array.CopyTo(ax);
			System.Array.Sort(ax);

			return ax;
		}

		/// <summary>
		/// Anything that is not a dictionary counts as sorted, regardless of its contents.
		/// </summary>
		public static bool IsSorted(System.Collections.ICollection x)
		{
			return !(x is System.Collections.IDictionary);
		}

		/// <summary>
		/// Accepts Entry or DictionaryEntry items; any other type makes the cast throw.
		/// </summary>
		public static object Key(System.Object x)
		{
			Entry tx = x as Entry;
			if (tx != null)
			{
				return tx.Key;
			}

			return ((System.Collections.DictionaryEntry)x).Key;
		}

		public static object Value(System.Object x)
		{
			Entry tx = x as Entry;
			if (tx != null)
			{
				return tx.Value;
			}

			return ((System.Collections.DictionaryEntry)x).Value;
		}

		/// <summary> Find corresponding class of entry. In
		/// some cases there may be more than one
		/// entry for an element to find. This method
		/// considers that correctly.
		/// </summary>
		/// <param name="name">classname 
		/// </param>
		/// <param name="all">sorted array of entries or a table to search in 
		/// </param>
		/// <returns> index where corresponding element was found
		/// </returns>

		public static int IndexOf(string name, System.Collections.ICollection all)
		{
			// A dictionary is searched in its own enumeration order and returns that position. If
			// there is no match, it falls through to the list search.
			if (all is System.Collections.IDictionary)
			{

				int i = 0;
				foreach (object x in all)
				{
					Object n = Key(x);

					if (name.Equals(n))
					{
						return i;
					}
					i++;
				}
			}

			// Lists are searched from the end, so with duplicate names the highest index is
			// returned; -1 means not found.
			System.Collections.IList list = all as System.Collections.IList;

			if (list != null)
				for (int k = list.Count - 1; k >= 0; k--)
				{
					Object n = Key(list[k]);

					if (name.Equals(n))
					{
						return k;
					}
				}
			return - 1;
		}

		/// <summary>
		/// Name and value pair that compares and hashes by name only, so sorting orders entries by
		/// class name.
		/// </summary>
		internal sealed class Entry : System.IComparable
		{
			private string name;

			private object val;

			internal Entry(string n, object o)
			{
				this.name = n;
				this.val = o;
			}

			public object Key
			{
				get
					{
					return name;
					}

			}

			public object Value
			{
				get
					{
					return val;
					}

			}

			public override int GetHashCode()
			{
				return name.GetHashCode();
			}
			/// <summary>
			/// An Entry also equals a plain string that matches its name, so entry lists can be
			/// searched with a bare name.
			/// </summary>
			public override bool Equals(System.Object x)
			{
				if (x == this)
				{
					return true;
				}

				if (x != null)
				{
					if (x is System.String)
						return x.Equals(this.name);

					Entry ex = x as Entry;
					if (ex != null)
						return ex.name.Equals(this.name);
				}

				return false;
			}

			/// <summary>
			/// Compares only with other entries; comparing with any other object throws
			/// ArgumentException.
			/// </summary>
			public int CompareTo(System.Object obj)
			{
				Entry tx = obj as Entry;
				if (tx != null)
				{
					return name.CompareTo(tx.name);
				}

				throw new System.ArgumentException("Entry.CompareTo(obj)");
			}
		}
	}
}

namespace OpenAccess.RT
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Same pattern as PersistentClassTypeConverter, but any class name goes through
	/// ClassesProvider.GetClassForName, and null results become typeof(object).
	/// </summary>
	class ClassTypeConverter : TypeConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(System.String))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value)
		{
			string key = value as string;

			if (key != null)
			{
				Type res = ClassesProvider.GetClassForName(key);

				if (res != null)
					return res;

				return typeof(object);
			}

			return base.ConvertFrom(context, info, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(System.String))
			{
				return ((Type)value).FullName;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}

namespace OpenAccess.RT
{
	using System;

	using OpenAccess;

	/// <summary>
	/// Resolves classes by name through ClassHelper and reads helper type names from the
	/// runtime-support type through reflection.
	/// </summary>
	public class ClassesProvider
	{
		public static Type GetClassForName(string classname)
		{
			return ClassHelper.forName(classname).ToType();
		}

		public static String[] HelperTypeNames
		{
			get
			{
				try
				{
					Type sdkType = ClassHelper.forName("ZenreTra.Sdk.Addin.API.RuntimeSupport").ToType();
					System.Reflection.MethodInfo methodinfo = sdkType.GetMethod("GetHelperTypeNames");
					return (String[])methodinfo.Invoke(null, new Object[] { });
				}
				catch (Exception e)
				{
					// Any failure in the reflective lookup or call makes HelperTypeNames return
					// null, so callers must handle null.
					e.ToString();
					return null;
				}
			}
		}
	}
}
