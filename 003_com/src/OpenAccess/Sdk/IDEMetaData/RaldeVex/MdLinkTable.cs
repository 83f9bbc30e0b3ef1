/*
 * Implements the link-table metadata as fixed placeholders. Each JDBC getter builds a new
 * read-only value object whose text is "<not applicable>", and each setter discards its argument.
 * The three nested value classes behave identically, each keeping a reference to the link table
 * that created it. _getLinkTableCols yields null rather than a column table. Nothing written
 * through this class is stored, so reads keep showing the same placeholder.
 */
using OpenAccess;
using java.util;
using vjsharp = com.ms.vjsharp.lang;
using vjcor = com.ms.vjsharp.cor;

namespace OpenAccess.Sdk.IDEMetaData.RaldeVex {
    public class MdLinkTable : OpenAccess.Sdk.IDEMetaData.IMdLinkTable {
        /// <summary>
        /// A new JdbcDoNotCreateTableValue is built on every call, so two calls return distinct
        /// objects with the same fixed text; compare them by text, not by reference.
        /// </summary>
        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcDoNotCreateTable() {
            OpenAccess.Sdk.IDEMetaData.IMdValue value = new MdLinkTable.JdbcDoNotCreateTableValue(this);
            return value;
        }
        /// <summary>
        /// The body is empty: v is dropped, and the next _getJdbcDoNotCreateTable still reports the
        /// placeholder.
        /// </summary>
        public virtual void _setJdbcDoNotCreateTable(OpenAccess.Sdk.IDEMetaData.IMdValue v) {
        }
        /// <summary>
        /// Same pattern as _getJdbcDoNotCreateTable: a fresh read-only placeholder value on every
        /// call.
        /// </summary>
        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcUseJoin() {
            OpenAccess.Sdk.IDEMetaData.IMdValue value = new MdLinkTable.JdbcUseJoinValue(this);
            return value;
        }
        /// <summary>
        /// Ignores v, like the other setters in this class.
        /// </summary>
        public virtual void _setJdbcUseJoin(OpenAccess.Sdk.IDEMetaData.IMdValue v) {
        }
        /// <summary>
        /// Returns a new JdbcConstraintValue per call; its text never depends on this link table's
        /// state.
        /// </summary>
        public virtual OpenAccess.Sdk.IDEMetaData.IMdValue _getJdbcConstraint() {
            OpenAccess.Sdk.IDEMetaData.IMdValue value = new MdLinkTable.JdbcConstraintValue(this);
            return value;
        }
        public virtual void _setJdbcConstraint(OpenAccess.Sdk.IDEMetaData.IMdValue v) {
        }
        /// <summary>
        /// Returns null, not an empty Hashtable, so callers must test for null before enumerating
        /// columns.
        /// </summary>
        public virtual java.util.Hashtable _getLinkTableCols() {
            java.util.Hashtable cols = null;
            return cols;
        }
        public MdLinkTable() {
        }
        /// <summary>
        /// Calls the runtime clone helper, then returns base.MemberwiseClone(), a shallow
        /// field-by-field copy made without running a constructor.
        /// </summary>
        [vjcor.JavaFlags(4227076)]
        public virtual object MemberwiseClone() {
            vjsharp.ObjectImpl.clone(this);
            object copy = base.MemberwiseClone();
            return copy;
        }
        [vjcor.JavaFlags(4227073)]
        public override string ToString() {
            return vjsharp.ObjectImpl.jloToString(this);
        }
        /// <summary>
        /// Read-only placeholder for the do-not-create-table setting. Default and current text are
        /// the same constant, setText is ignored and the pick list is empty.
        /// </summary>
        public class JdbcDoNotCreateTableValue : OpenAccess.Sdk.IDEMetaData.IMdValue {
            private MdLinkTable linkTable;
            public virtual string getDefText() {
                return "<not applicable>";
            }
            public virtual void setText(string str) {
            }
            /// <summary>
            /// Returns true, which tells an editor that setText has no effect on this value.
            /// </summary>
            public virtual bool isReadOnly() {
                bool readOnly = true;
                return readOnly;
            }
            public virtual string getText() {
                return "<not applicable>";
            }
            /// <summary>
            /// A new empty ArrayList on each call; adding to it changes nothing held here.
            /// </summary>
            public virtual List getPickList() {
                List pickList = new ArrayList();
                return pickList;
            }
            /// <summary>
            /// False, so this flag would allow free text, though setText discards any text anyway.
            /// </summary>
            public virtual bool isOnlyFromPickList() {
                bool onlyFromPickList = false;
                return onlyFromPickList;
            }
            /// <summary>
            /// Keeps the owning link table; no other state is set, so every other method returns
            /// constants.
            /// </summary>
            public JdbcDoNotCreateTableValue(MdLinkTable linkTable) {
                this.linkTable = linkTable;
                vjsharp.ObjectImpl.getClass(linkTable);
            }
            /// <summary>
            /// The copy shares the same linkTable reference, because base.MemberwiseClone copies
            /// fields shallowly.
            /// </summary>
            [vjcor.JavaFlags(4227076)]
            public virtual object MemberwiseClone() {
                vjsharp.ObjectImpl.clone(this);
                object copy = base.MemberwiseClone();
                return copy;
            }
            [vjcor.JavaFlags(4227073)]
            public override string ToString() {
                return vjsharp.ObjectImpl.jloToString(this);
            }
        }
        /// <summary>
        /// Behaves exactly like JdbcDoNotCreateTableValue: constant placeholder text, ignored
        /// setText, read-only and an empty pick list.
        /// </summary>
        public class JdbcUseJoinValue : OpenAccess.Sdk.IDEMetaData.IMdValue {
            private MdLinkTable linkTable;
            public virtual string getDefText() {
                return "<not applicable>";
            }
            public virtual void setText(string str) {
            }
            public virtual bool isReadOnly() {
                bool readOnly = true;
                return readOnly;
            }
            public virtual string getText() {
                return "<not applicable>";
            }
            public virtual List getPickList() {
                List pickList = new ArrayList();
                return pickList;
            }
            public virtual bool isOnlyFromPickList() {
                bool onlyFromPickList = false;
                return onlyFromPickList;
            }
            public JdbcUseJoinValue(MdLinkTable linkTable) {
                this.linkTable = linkTable;
                vjsharp.ObjectImpl.getClass(linkTable);
            }
            [vjcor.JavaFlags(4227076)]
            public virtual object MemberwiseClone() {
                vjsharp.ObjectImpl.clone(this);
                object copy = base.MemberwiseClone();
                return copy;
            }
            [vjcor.JavaFlags(4227073)]
            public override string ToString() {
                return vjsharp.ObjectImpl.jloToString(this);
            }
        }
        /// <summary>
        /// Same behaviour as the other two value classes, for the JDBC constraint setting.
        /// </summary>
        public class JdbcConstraintValue : OpenAccess.Sdk.IDEMetaData.IMdValue {
            private MdLinkTable linkTable;
            public virtual string getDefText() {
                return "<not applicable>";
            }
            public virtual void setText(string str) {
            }
            public virtual bool isReadOnly() {
                bool readOnly = true;
                return readOnly;
            }
            public virtual string getText() {
                return "<not applicable>";
            }
            public virtual List getPickList() {
                List pickList = new ArrayList();
                return pickList;
            }
            public virtual bool isOnlyFromPickList() {
                bool onlyFromPickList = false;
                return onlyFromPickList;
            }
            public JdbcConstraintValue(MdLinkTable linkTable) {
                this.linkTable = linkTable;
                vjsharp.ObjectImpl.getClass(linkTable);
            }
            /// <summary>
            /// As in the other value classes, the copy shares linkTable with the original.
            /// </summary>
            [vjcor.JavaFlags(4227076)]
            public virtual object MemberwiseClone() {
                vjsharp.ObjectImpl.clone(this);
                object copy = base.MemberwiseClone();
                return copy;
            }
            [vjcor.JavaFlags(4227073)]
            public override string ToString() {
                return vjsharp.ObjectImpl.jloToString(this);
            }
        }
    }
}
