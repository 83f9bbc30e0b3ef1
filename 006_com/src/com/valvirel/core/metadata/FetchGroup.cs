/*
 * Describes one named group of fields of a persistent class, together with the full list that
 * includes the same-named group inherited from superclass metadata. The constructor copies the
 * given fields, then prepends the superclass group's complete list, which already holds its own
 * ancestors' fields, so the order runs from the root class down. It then scans the merged list for
 * the class's optimistic locking field and stores the result for containsVersionField. The
 * superclass group must exist before this one is built, or its fields are left out.
 */
using System;
using System.Xml.Xsl;
using System.Collections;
using com.valvirel.core.common;

namespace com.valvirel.core.metadata {


	public sealed class FetchGroup : java.io.Serializable {

		public const int MAX_MAX_FETCH_DEPTH = 6;

		/// <summary>
		/// Shared zero-length array used when no fields are given, so getFgfs never returns null.
		/// </summary>
		public static readonly FetchGroupField[] EMPTY_FGFS = new FetchGroupField[0];

		public const string DFG_NAME = "default";
		public const string DFG_NAME_NO_FAKES = "defaultNoFakes";
		public const string RETRIEVE_NAME = "jdoGenieRetrieveFG";
		public const string ALL_COLS_NAME = "_jdoall";
		public const string REF_NAME = "_jdoref";
		public const string DETAIL_NAME = "_jdodetail";
		public const string DEL_NAME = "_jdodel";
		public const string DEP_NAME = "_jdodep";
		public const string REQ_NAME = "_jdoreq";
		public const string MANY_TO_MANY_NAME = "_manytomany";
		public const string RETRIEVE_REFERENCES_HOLLOW_NAME = "_retrieveReferencesHollow";
		public const string HOLLOW_NAME = "_hollow";

		private readonly ClassMetaData cmd;
		private readonly FetchGroupField[] fgfs;
		private readonly string name;
		private readonly java.util.List allFgFields;
		private bool bt;
		private bool userDefined;

		public FetchGroup(ClassMetaData cmd, string name, FetchGroupField[] fgfs, bool userDefined) {
			if (fgfs == null) {
				// A null field array still gives a usable group: getFgfs returns the shared empty
				// array and the copy loop below adds nothing.
				this.fgfs = FetchGroup.EMPTY_FGFS;
			}
			else {
				this.fgfs = fgfs;
			}
			this.cmd = cmd;
			this.name = name;
			this.allFgFields = new java.util.ArrayList();
			if (fgfs != null) {
				for (int i = 0; i < fgfs.Length; i++) {
					this.allFgFields.add(fgfs[i]);
				}
			}
			if (cmd.pcSuperMetaData != null) {
				FetchGroup fg = cmd.pcSuperMetaData.getFetchGroup(name);
				if (fg != null) {
					// Inserting at index 0 puts inherited fields first; a superclass list [a,b]
					// and own fields [c] give [a,b,c].
					this.allFgFields.addAll(0, (java.util.Collection) fg.getAllFgFields());
				}
			}
			if (cmd.optimisticLockingField != null) {
				for (int i = 0; i < this.allFgFields.size(); i++) {
					FetchGroupField fgf = (FetchGroupField) this.allFgFields.get(i);
					// Compares by reference against the locking field metadata of this class.
					if (fgf.getFmd() == cmd.optimisticLockingField) {
						this.bt = true;
						break;
					}
				}
			}
			this.userDefined = userDefined;
		}

		/// <summary>
		/// Groups built through this overload are marked as not user-defined.
		/// </summary>
		public FetchGroup(ClassMetaData cmd, string name, FetchGroupField[] fgfs) : this(cmd, name, fgfs, false) {
		}

		public bool isUserDefined() {
			return userDefined;
		}

		public FetchGroupField[] getFgfs() {
			return fgfs;
		}

		public ClassMetaData getCmd() {
			return cmd;
		}

		public string getName() {
			return name;
		}

		public java.util.List getAllFgFields() {
            return allFgFields;
		}

		public bool containsForReadStateFields() {
			return false;
		}

		public bool containsVersionField() {
			return this.bt;
		}

		public void setUnModifiable() {
		}

		public object MemberwiseClone() {
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		public override string ToString() {
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
