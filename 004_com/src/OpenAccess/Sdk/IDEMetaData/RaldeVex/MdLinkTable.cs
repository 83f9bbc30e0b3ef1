/*
 * Implements IMdLinkTable with fixed placeholder behaviour: each getter builds a new read-only
 * IMdValue that shows "<not applicable>", each setter discards its argument, and the column table
 * is null. The three nested value classes behave identically and differ only in their type names.
 */
using System;

namespace OpenAccess.Sdk.IDEMetaData.RaldeVex
{
	public class MdLinkTable : IMdLinkTable
	{
		/// <summary>
		/// A fresh value object is built on every call, so two calls never return the same
		/// instance; nothing is cached on the link table.
		/// </summary>
		public virtual IMdValue _getJdbcDoNotCreateTable()
		{
			IMdValue tempvar_return = new NotApplicableDoNotCreateTable(this);
			return tempvar_return;
		}
		
		/// <summary>
		/// Ignores v, so the setting reads back as not applicable whatever is passed.
		/// </summary>
		public virtual void _setJdbcDoNotCreateTable(IMdValue v)
		{
		}

		public virtual IMdValue _getJdbcUseJoin()
		{
			IMdValue tempvar_return = new NotApplicableUseJoin(this);
			return tempvar_return;
		}
		
		public virtual void _setJdbcUseJoin(IMdValue v)
		{
		}
		
		public virtual IMdValue _getJdbcConstraint()
		{
			IMdValue tempvar_return = new NotApplicableConstraint(this);
			return tempvar_return;
		}
		
		public virtual void _setJdbcConstraint(IMdValue v)
		{
		}
		
		/// <summary>
		/// Returns null rather than an empty Hashtable, so callers must check for null before
		/// enumerating columns.
		/// </summary>
		public virtual System.Collections.Hashtable _getLinkTableCols()
		{
			System.Collections.Hashtable result = null;
			return result;
		}

		/// <summary>
		/// Read-only IMdValue whose default and current text are both "&lt;not applicable&gt;";
		/// setText ignores its input, which matches isReadOnly returning true.
		/// </summary>
		public class NotApplicableDoNotCreateTable : IMdValue
		{
			private MdLinkTable enclosing_instance;
			
			public virtual string getDefText()
			{
				string result = "<not applicable>";
				return result;
			}
			
			public virtual void  setText(String str)
			{
			}
			
			public virtual bool isReadOnly()
			{
				bool result = true;
				return result;
			}
			
			public virtual string getText()
			{
				string result = "<not applicable>";
				return result;
			}
			
			/// <summary>
			/// A new empty ArrayList on each call, so there are no choices to offer, even though
			/// isOnlyFromPickList returns false.
			/// </summary>
			public virtual System.Collections.IList getPickList()
			{
				System.Collections.IList result = new System.Collections.ArrayList();
				return result;
			}
			
			public virtual bool isOnlyFromPickList()
			{
				bool result = false;
				return result;
			}
			/// <summary>
			/// Stores the owning link table passed in by its getter.
			/// </summary>
			public NotApplicableDoNotCreateTable(MdLinkTable enclosingMdLinkTable)
			{
				enclosing_instance = enclosingMdLinkTable;
			}
		}

		/// <summary>
		/// Same behaviour as NotApplicableDoNotCreateTable; returned by _getJdbcUseJoin.
		/// </summary>
		public class NotApplicableUseJoin : IMdValue
		{
			private MdLinkTable enclosing_instance;
			
			public virtual string getDefText()
			{
				string result = "<not applicable>";
				return result;
			}
			
			public virtual void  setText(String str)
			{
			}
			
			public virtual bool isReadOnly()
			{
				bool result = true;
				return result;
			}
			
			public virtual string getText()
			{
				string result = "<not applicable>";
				return result;
			}
			
			public virtual System.Collections.IList getPickList()
			{
				System.Collections.IList result = new System.Collections.ArrayList();
				return result;
			}
			
			public virtual bool isOnlyFromPickList()
			{
				bool result = false;
				return result;
			}
			public NotApplicableUseJoin(MdLinkTable enclosingMdLinkTable)
			{
				enclosing_instance = enclosingMdLinkTable;
			}
		}

		/// <summary>
		/// Same behaviour again; returned by _getJdbcConstraint.
		/// </summary>
		public class NotApplicableConstraint : IMdValue
		{
			private MdLinkTable enclosing_instance;
			
			public virtual string getDefText()
			{
				string result = "<not applicable>";
				return result;
			}
			
			public virtual void  setText(String str)
			{
			}
			
			public virtual bool isReadOnly()
			{
				bool result = true;
				return result;
			}
			
			public virtual string getText()
			{
				string result = "<not applicable>";
				return result;
			}
			
			public virtual System.Collections.IList getPickList()
			{
				System.Collections.IList result = new System.Collections.ArrayList();
				return result;
			}
			
			public virtual bool isOnlyFromPickList()
			{
				bool result = false;
				return result;
			}
			public NotApplicableConstraint(MdLinkTable enclosingMdLinkTable)
			{
				enclosing_instance = enclosingMdLinkTable;
			}
		}
	}
}
