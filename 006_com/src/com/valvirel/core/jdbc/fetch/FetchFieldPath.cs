using System;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.fetch
{
	using JdbcRefField = com.valvirel.core.jdbc.metadata.JdbcRefField;
	using JdbcField = com.valvirel.core.jdbc.metadata.JdbcField;
	using JdbcCollectionField = com.valvirel.core.jdbc.metadata.JdbcCollectionField;
	using JdbcMapField = com.valvirel.core.jdbc.metadata.JdbcMapField;
	using SelectExp = com.valvirel.core.jdbc.sql.exp.SelectExp;
	using StringBuffer = java.lang.StringBuffer;

	/// <summary> List of JdbcFields that need a join to be reachable.<p>
	/// Typically represents a query path of fields.
	/// <p>
	/// A non-modifiable instance must implement a hashCode and equals method. This
	/// class overrides hashCode and equals and should not be mutated while it is
	/// being used in a map.
	/// </summary>
	public class FetchFieldPath
	{
		/// <summary>
		/// Holds PathFieldWrapper entries in join order, from the starting table outward.
		/// </summary>
		private java.util.List pathList;

		public FetchFieldPath() {
			pathList = new java.util.ArrayList();
		}

		[JavaFlags(0)]
		public FetchFieldPath(java.util.List pathList) {
			this.pathList = new java.util.ArrayList();
			// The given list is used directly, not copied, so the caller and this path share it.
			// Changes made through either one show in both.
			this.pathList = pathList;
		}
		[JavaFlags(32)]
		[InnerAttribute]
		public class PathFieldWrapper {
			[JavaFlags(18)]
			public readonly JdbcField field;
			[JavaFlags(18)]
			public readonly bool keyJoin;
			private FetchFieldPath outer;
			/// <summary>
			/// keyJoin is true only for map fields added with keyPath set. Ref and collection
			/// fields are always added with false.
			/// </summary>
			public PathFieldWrapper(FetchFieldPath outer, JdbcField field, bool keyPath) {
				this.outer = outer;
				ObjectImpl.getClass(outer);
				this.field = field;
				keyJoin = keyPath;
			}
			/// <exception cref="CloneNotSupportedException"></exception>
			[JavaFlags(4227076)]
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone() {
				ObjectImpl.clone(this);
				object o = base.MemberwiseClone();
				return o;
			}
			[JavaFlags(4227073)]
			public override String ToString() {
				String s = ObjectImpl.jloToString(this);
				return s;
			}
		}
		/// <returns> Copy of this path that can be modified. </returns>
		public virtual FetchFieldPath getCopy() {
			// Only the list is copied. The wrappers are shared with the original, but their fields
			// are readonly.
			FetchFieldPath copy = new FetchFieldPath((java.util.List)new java.util.ArrayList(pathList));
			return copy;
		}

		/// <summary>
		/// Append a single REF field on the end of this fetch path.
		/// </summary>
		public virtual FetchFieldPath add(JdbcRefField field) {
			pathList.add(new PathFieldWrapper(this, field, false));
			return this;
		}

		public virtual FetchFieldPath add(JdbcCollectionField field) {
			pathList.add(new PathFieldWrapper(this, field, false));
			return this;
		}

		public virtual FetchFieldPath add(JdbcMapField field, bool keyPath) {
			pathList.add(new PathFieldWrapper(this, field, keyPath));
			return this;
		}

		public virtual SelectExp createJoinPath(SelectExp start) {
			SelectExp leftTable = start;
			// With an empty path no join is added and start itself is returned.
			if (pathList.isEmpty()) {
				return start;
			}
			else {
				for (int i = 0; i < pathList.size(); i++) {
					PathFieldWrapper pfw = (PathFieldWrapper)pathList.get(i);
					// Each join takes the previous join's result as its left table, so order
					// matters. For a path a, b the join for b is added onto the table joined for
					// a.
					leftTable = pfw.field.addParColJoin(leftTable, pfw.keyJoin);
				}
				return leftTable;
			}
		}

		public virtual String dumpImp() {
			if (pathList.isEmpty()) {
				return "EMPTY";
			}
			else {
				// The first field is printed alone and every later one goes on its own line after
				// "--> ". A two-field path gives "A\n--> B".
				StringBuffer s = new StringBuffer("" + ((PathFieldWrapper)pathList.get(0)).field.fmd.getQName());
				for (int i = 1; i < pathList.size(); i++) {
					PathFieldWrapper pfw = (PathFieldWrapper)pathList.get(i);
					s.append("\n--> " + pfw.field.fmd.getQName());
				}
				return s.ToString();
			}
		}

		public virtual void dump() {
			java.lang.System.@out.println(dumpImp());
		}

		/// <summary> Counts how many consecutive entries at the end of the path
		/// hold the given field.
		/// </summary>
		/// <param name="field">field </param>
		/// <returns> fieldDepth of field
		/// 
		/// </returns>
		public virtual int getFieldDepth(JdbcField field) {
			int fieldDepth = 0;
			// This walks backwards and stops at the first different field. For the path a, b, b
			// the depth of b is 2 and the depth of a is 0. An empty path gives 0.
			for (int i = pathList.size() - 1; i >= 0; i--) {
				JdbcField f = ((PathFieldWrapper)pathList.get(i)).field;
				if (!f.Equals(field))
					break;
				fieldDepth++;
			}
			return fieldDepth;
		}


		/// <exception cref="CloneNotSupportedException"></exception>
		[JavaFlags(4227076)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone() {
			ObjectImpl.clone(this);
			object o = base.MemberwiseClone();
			return o;
		}
		[JavaFlags(4227073)]
		public override String ToString() {
			String s = ObjectImpl.jloToString(this);
			return s;
		}
	}
}
