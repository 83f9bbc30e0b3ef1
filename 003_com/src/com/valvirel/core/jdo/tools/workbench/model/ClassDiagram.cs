/*
 * Keeps the layout of one class diagram. It holds a map of positioned entries, one per persistent
 * class (keyed by qualified name) or per table (keyed by the GraphTable object), plus a Settings
 * object for what is shown and the legend position. Entries are Info subclasses holding x, y and a
 * paint order, and moving one calls back into the owning diagram to set its dirty flag. Loading is
 * two-phase: load stores each saved class line as raw text, and finishLoad later resolves the
 * names against the project and rebuilds the class entries. Saving first runs finishLoad, then
 * writes the settings and only the class entries, sorted by qualified name, through a
 * PropertySaver.
 */
using com.ms.vjsharp.lang;
using com.ms.vjsharp.cor;
using com.valvirel.core.jdo.tools.workbench.model;
using System;
using java.util;
using java.awt;

namespace com.valvirel.core.jdo.tools.workbench.model
{
    /// <summary>
    /// Model description of a class diagram.
    /// </summary>
    public partial class ClassDiagram
    {
        /// <summary>
        /// Base for one positioned shape on the diagram. It stores x, y, a paint order and an under
        /// flag, and keeps the owning diagram so coordinate changes mark it dirty. Subclasses
        /// supply the graph cell and a compareTo used when sorting entries of the same kind.
        /// </summary>
        [JavaFlags(1057), InnerAttribute()]
        [JavaInterfaces("1;java/lang/Comparable;")]
        public abstract class Info : java.lang.Comparable {
            
            /// <summary>
            /// Top-left position in diagram coordinates; these two values are the only state that
            /// save, load and the copy constructor carry over.
            /// </summary>
            private int x;private int y;
            /// <summary>
            /// Used to store cell index. The cells are sorted in a vector
            /// by this value before loading into the model. this is a workaround
            /// because jgraph does not respect the cells order from the model
            /// regarding which is painted over which.
            /// </summary>
            [JavaFlags(0x2)]
            public int order;
            /// <summary>
            /// Flag kept only in memory: it is not saved, loaded or copied by the copy constructor,
            /// so it starts false on every rebuilt or copied entry.
            /// </summary>
            private bool under;
            /// <summary>
            /// Owning diagram; setX and setY call its makeDirty, so it must be set before any
            /// coordinate changes.
            /// </summary>
            private ClassDiagram outer;
            
            public Info(ClassDiagram outer) {
                this.outer = outer;
                ObjectImpl.getClass(outer);
            }
            
            
            /// <summary>
            /// Copies only the coordinates from s; order and under keep their defaults (0 and
            /// false). The new owner becomes outer, so later moves dirty the new diagram rather
            /// than the one s belongs to.
            /// </summary>
            public Info(ClassDiagram outer, ClassDiagram.Info s) {
                this.outer = outer;
                ObjectImpl.getClass(outer);
                x = s.x;
                y = s.y;
            }
            
            
            public abstract object getCell();
            
            
            public abstract int compareTo(object p0);
            
            
            public virtual int getX() {
                return x;}
            
            
            /// <summary>
            /// Changing a coordinate marks the owning diagram dirty, while setOrder and setUnder
            /// leave the dirty flag alone.
            /// </summary>
            public virtual void  setX(int x) {
                this.x = x;
                
                outer.makeDirty();
            }
            
            
            public virtual int getY() {
                return y;}
            

            public virtual void  setY(int y) {
                this.y = y;
                
                outer.makeDirty();
            }
            
            
            /// <summary>
            /// Returns a zero-size rectangle at the position, e.g. x=10, y=20 gives Rectangle(10,
            /// 20, 0, 0).
            /// </summary>
            public virtual Rectangle getRect() {
                return new Rectangle(x, y, 0, 0);}
            
            
            public virtual int getOrder() {
                return order;}
            
            
            /// <summary>
            /// Called by addClass and addTable with the entry count at insertion time; entries
            /// rebuilt by finishLoad or by the diagram copy constructor never pass through here and
            /// keep order 0.
            /// </summary>
            public virtual void  setOrder(int order) {
                this.order = order;
            }
            
            
            public virtual bool isUnder() {
                return under;}
            
            
            public virtual void  setUnder(bool under) {
                this.under = under;}
            
            
            /// <summary>
            /// Appends x then y, and load reads them back in the same order, so both methods must
            /// change together. The diagram's save puts the qualified name in front of these two
            /// values.
            /// </summary>
            public virtual void  save(com.valvirel.core.util.StringList l) {
                l.append(x);
                
                l.append(y);}
            
            
            /// <summary>
            /// Reads two ints from the parser's current position, which finishLoad has already
            /// moved past the class name.
            /// </summary>
            public virtual void  load(com.valvirel.core.util.StringListParser p) {
                x = p.nextInt();
                
                y = p.nextInt();}
            
            
            /// <summary>
            /// Formats the position as "(x, y)", e.g. "(10, 20)"; subclasses prefix the class or
            /// table name.
            /// </summary>
            public override string ToString() {
                return new java.lang.StringBuffer().append("(").append(x).append(", ").append(y).append(")").ToString();}
            
            
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [JavaFlags(4227076)]
            public virtual object MemberwiseClone() {
                ObjectImpl.clone(this);
                Object copy = base.MemberwiseClone();
                return copy;}
            
        }
        /// <summary>
        /// Diagram entry for a persistent class. The diagram stores it under the class's qualified
        /// name, and compareTo orders entries alphabetically by that name, which gives the sorted
        /// order of the saved class lines.
        /// </summary>
        [JavaFlags(0x21), InnerAttribute()]
        public class ClassInfo: ClassDiagram.Info {
            
            private com.valvirel.core.jdo.tools.workbench.model.MdClass mdClass;
            
            /// <summary>
            /// Graph cell attached through setCell; it is neither saved nor copied, so it stays
            /// null on entries built by the copy constructors or by finishLoad until setCell is
            /// called.
            /// </summary>
            private object cell;
            
            public ClassInfo(ClassDiagram outer, com.valvirel.core.jdo.tools.workbench.model.MdClass mdClass) : base(outer) {
                this.mdClass = mdClass;
            }
            
            
            /// <summary>
            /// Shares the same MdClass object as s and copies its position; the cell is not carried
            /// over.
            /// </summary>
            public ClassInfo(ClassDiagram outer, ClassDiagram.ClassInfo s) : base(outer, s) {
                mdClass = s.mdClass;
            }
            
            
            public virtual com.valvirel.core.jdo.tools.workbench.model.MdClass getMdClass() {
                return mdClass;}
            
            
            public override string ToString() {
                // Result is the class name followed by the position, e.g. "Customer(10, 20)".
                return new java.lang.StringBuffer().append(mdClass.getName()).append(base.ToString()).ToString();}
            
            
            public virtual void  setCell(object cell) {
                this.cell = cell;}
            
            
            /// <summary>
            /// The cast throws InvalidCastException when a TableInfo is passed, so this comparison
            /// only works within a list of class entries. It compares qualified names as strings,
            /// e.g. "a.B" sorts before "a.C".
            /// </summary>
            public override int compareTo(object o) {
                ClassDiagram.ClassInfo info = (ClassDiagram.ClassInfo) o;
                return StringImpl.compareTo(((com.valvirel.core.jdo.tools.workbench.model.MdClassOrInterface) mdClass).getQName(), ((com.valvirel.core.jdo.tools.workbench.model.MdClassOrInterface) info.mdClass).getQName());}
            
            
            public override object getCell() {
                return cell;}
            
        }
        /// <summary>
        /// Diagram entry for a table. The diagram keys it by the GraphTable object itself, so map
        /// lookup depends on that object's equals and hashCode.
        /// </summary>
        [JavaFlags(0x21), InnerAttribute()]
        public class TableInfo: ClassDiagram.Info {
            
            private GraphTable table;
            
            private object cell;
            
            public TableInfo(ClassDiagram outer, GraphTable table) : base(outer) {
                this.table = table;
            }
            
            
            /// <summary>
            /// Shares the same GraphTable as s and copies its position; the cell is not carried
            /// over.
            /// </summary>
            public TableInfo(ClassDiagram outer, ClassDiagram.TableInfo s) : base(outer, s) {
                table = s.table;
            }
            
            
            public virtual GraphTable getTable() {
                return table;}
            
            
            public override string ToString() {
                return new java.lang.StringBuffer().append(table.getName()).append(base.ToString()).ToString();}
            
            
            /// <summary>
            /// Orders table entries by table name; like ClassInfo.compareTo it casts its argument,
            /// so a natural sort that mixes both kinds throws.
            /// </summary>
            public override int compareTo(object o) {
                ClassDiagram.TableInfo info = (ClassDiagram.TableInfo) o;
                return StringImpl.compareTo(table.getName(), info.table.getName());}
            
            
            public override object getCell() {
                return cell;}
            
            
            public virtual void  setCell(object cell) {
                this.cell = cell;}
            
        }
        /// <summary>
        /// Settings for how the diagram is displayed.
        /// </summary>
        [JavaFlags(0x29)]
        public class Settings {
            
            /// <summary>
            /// Diagram name; the owning diagram's getName and setName go through this field, and
            /// fillFrom copies it. None of the encode methods include it, so the diagram saves it
            /// separately.
            /// </summary>
            private string name;
            
            /// <summary>
            /// Edge style, one of the STYLE_ constants; it defaults to STYLE_BEZIER and is the
            /// first value in the general encoding.
            /// </summary>
            private int style;
            
            /// <summary>
            /// Show the legend at the legendX, legendY.
            /// </summary>
            private bool showLegend;
            
            private bool printHeader;
            
            // Class
            private bool className;
            
            /// <summary>
            /// Each display flag is written by an encode method and read by the matching decode
            /// method at a fixed position. A new flag must be added at the same position in both,
            /// and to fillFrom.
            /// </summary>
            private bool classPackage;
            
            private bool classTable;
            
            private bool classTableFirst;
            
            private bool classPseudoFields;
            
            private bool classSimpleFields;
            
            /// <summary>
            /// classCache through classObjectIdClass are the extra class flags tested by
            /// isAnyClassExtraSet; classDeleteOrphans is the only one of them that defaults to
            /// true.
            /// </summary>
            private bool classCache;
            
            private bool classDeleteOrphans;
            
            private bool classDatastore;
            
            private bool classClassID;
            
            private bool classJDBCClassID;
            
            private bool classDoNotCreateTable;
            
            private bool classKeyGenerator;
            
            private bool classOptLocking;
            
            private bool classUseJoin;
            
            private bool classJdoFile;
            
            private bool classObjectIdClass;
            
            // Field
            private bool fieldName = true;
            
            private bool fieldType = true;
            
            /// <summary>
            /// Field display flags are encoded in declaration order by encodeField; only fieldName
            /// and fieldType start true.
            /// </summary>
            private bool fieldColumnName;
            
            private bool fieldJDBCType;
            
            private bool fieldSQLType;
            
            private bool fieldShowLinkTables;
            
            
            /// <summary>
            /// Suffixes of the three property keys. Each holds one encoded list, so a saved
            /// settings block is exactly three properties.
            /// </summary>
            public const string  KEY_GENERAL = "general";
            
            /// <summary>
            /// With a prefix this key becomes e.g. "d1.class", which holds the class display flags.
            /// The diagram's own entries use "d1.class.count" and "d1.class0" onward, so the keys
            /// differ only after this suffix.
            /// </summary>
            public const string  KEY_CLASS = "class";
            
            public const string  KEY_FIELD = "field";
            
            
            /// <summary>
            /// Style codes are stored as plain ints in the general encoding; decodeGeneral accepts
            /// any int without checking it against these.
            /// </summary>
            public const int  STYLE_ORTHOGONAL = 11;
            
            public const int  STYLE_QUADRATIC = 12;
            
            public const int  STYLE_BEZIER = 13;
            
            
            /// <summary>
            /// Defaults: Bezier style, legend and header shown, class name, table and simple fields
            /// shown, delete-orphans on, field name and type shown. Every other flag starts false
            /// and name starts null.
            /// </summary>
            public Settings() {
                style = STYLE_BEZIER;
                showLegend = true;
                printHeader = true;
                className = true;
                classTable = true;
                classSimpleFields = true;
                classDeleteOrphans = true;
                fieldName = true;
                fieldType = true;}
            
            
            /// <summary>
            /// Sets the same defaults as the no-argument constructor, then fillFrom overwrites
            /// every one of them with src's values, including the name.
            /// </summary>
            public Settings(ClassDiagram.Settings src) {
                style = STYLE_BEZIER;
                showLegend = true;
                printHeader = true;
                className = true;
                classTable = true;
                classSimpleFields = true;
                classDeleteOrphans = true;
                fieldName = true;
                fieldType = true;
                fillFrom(src);}
            
            
            /// <summary>
            /// Copies all settings fields from s, name included; s must not be null.
            /// </summary>
            public virtual void  fillFrom(ClassDiagram.Settings s) {
                name = s.name;
                style = s.style;
                showLegend = s.showLegend;
                printHeader = s.printHeader;
                className = s.className;
                classPackage = s.classPackage;
                classTable = s.classTable;
                classTableFirst = s.classTableFirst;
                classPseudoFields = s.classPseudoFields;
                classSimpleFields = s.classSimpleFields;
                classCache = s.classCache;
                classDeleteOrphans = s.classDeleteOrphans;
                classDatastore = s.classDatastore;
                classClassID = s.classClassID;
                classJDBCClassID = s.classJDBCClassID;
                classDoNotCreateTable = s.classDoNotCreateTable;
                classKeyGenerator = s.classKeyGenerator;
                classOptLocking = s.classOptLocking;
                classUseJoin = s.classUseJoin;
                classJdoFile = s.classJdoFile;
                classObjectIdClass = s.classObjectIdClass;
                fieldName = s.fieldName;
                fieldType = s.fieldType;
                fieldColumnName = s.fieldColumnName;
                fieldJDBCType = s.fieldJDBCType;
                fieldSQLType = s.fieldSQLType;
                fieldShowLinkTables = s.fieldShowLinkTables;}
            
            
            /// <summary>
            /// Produces a list of style, showLegend and printHeader in that order; decodeGeneral
            /// reads the same order back.
            /// </summary>
            private string encodeGeneral() {
                com.valvirel.core.util.StringList l = new com.valvirel.core.util.StringList();
                l.append(style);
                
                l.append(showLegend);
                
                l.append(printHeader);
                
                return l.ToString();}
            
            
            /// <summary>
            /// A null or empty string leaves the current values, so a missing property keeps the
            /// defaults. If the parser throws IllegalStateException partway, fields set before it
            /// keep their new values, the rest keep their old ones, and the error is only printed.
            /// </summary>
            private void  decodeGeneral(string s) {
                if ((s == null) || (StringImpl.length(s) == 0))
                    return;
                com.valvirel.core.util.StringListParser p = new com.valvirel.core.util.StringListParser(s);
                try {
                    style = p.nextInt();
                    showLegend = p.nextBoolean();
                    printHeader = p.nextBoolean();
                }
                catch (java.lang.IllegalStateException e) {
                    java.lang.System.@out.println(e.ToString());
                }}
            
            
            /// <summary>
            /// Seventeen booleans in declaration order, className first and classObjectIdClass
            /// last; decodeClass must read them in this exact order.
            /// </summary>
            private string encodeClass() {
                com.valvirel.core.util.StringList l = new com.valvirel.core.util.StringList();
                l.append(className);
                
                l.append(classPackage);
                
                l.append(classTable);
                
                l.append(classTableFirst);
                
                l.append(classPseudoFields);
                
                l.append(classSimpleFields);
                
                l.append(classCache);
                
                l.append(classDeleteOrphans);
                
                l.append(classDatastore);
                
                l.append(classClassID);
                
                l.append(classJDBCClassID);
                
                l.append(classDoNotCreateTable);
                
                l.append(classKeyGenerator);
                
                l.append(classOptLocking);
                
                l.append(classUseJoin);
                
                l.append(classJdoFile);
                
                l.append(classObjectIdClass);
                
                return l.ToString();}
            
            
            /// <summary>
            /// Same null/empty handling as decodeGeneral. If the parser throws
            /// IllegalStateException after some flags, the leading flags are updated and the
            /// trailing ones keep their current values.
            /// </summary>
            private void  decodeClass(string s) {
                if ((s == null) || (StringImpl.length(s) == 0))
                    return;
                com.valvirel.core.util.StringListParser p = new com.valvirel.core.util.StringListParser(s);
                try {
                    className = p.nextBoolean();
                    classPackage = p.nextBoolean();
                    classTable = p.nextBoolean();
                    classTableFirst = p.nextBoolean();
                    classPseudoFields = p.nextBoolean();
                    classSimpleFields = p.nextBoolean();
                    classCache = p.nextBoolean();
                    classDeleteOrphans = p.nextBoolean();
                    classDatastore = p.nextBoolean();
                    classClassID = p.nextBoolean();
                    classJDBCClassID = p.nextBoolean();
                    classDoNotCreateTable = p.nextBoolean();
                    classKeyGenerator = p.nextBoolean();
                    classOptLocking = p.nextBoolean();
                    classUseJoin = p.nextBoolean();
                    classJdoFile = p.nextBoolean();
                    classObjectIdClass = p.nextBoolean();
                }
                catch (java.lang.IllegalStateException e) {
                    java.lang.System.@out.println(e.ToString());
                }}
            
            
            /// <summary>
            /// Six booleans in declaration order, read back in the same order by decodeField.
            /// </summary>
            private string encodeField() {
                com.valvirel.core.util.StringList l = new com.valvirel.core.util.StringList();
                l.append(fieldName);
                
                l.append(fieldType);
                
                l.append(fieldColumnName);
                
                l.append(fieldJDBCType);
                
                l.append(fieldSQLType);
                
                l.append(fieldShowLinkTables);
                
                return l.ToString();}
            
            
            /// <summary>
            /// Null or empty input keeps the current field flags; a mid-list IllegalStateException
            /// leaves earlier flags updated and later ones unchanged.
            /// </summary>
            private void  decodeField(string s) {
                if ((s == null) || (StringImpl.length(s) == 0))
                    return;
                com.valvirel.core.util.StringListParser p = new com.valvirel.core.util.StringListParser(s);
                try {
                    fieldName = p.nextBoolean();
                    fieldType = p.nextBoolean();
                    fieldColumnName = p.nextBoolean();
                    fieldJDBCType = p.nextBoolean();
                    fieldSQLType = p.nextBoolean();
                    fieldShowLinkTables = p.nextBoolean();
                }
                catch (java.lang.IllegalStateException e) {
                    java.lang.System.@out.println(e.ToString());
                }}
            
            
            /// <summary>
            /// The prefix gets a dot appended, so base "d1" writes "d1.general", "d1.class" and
            /// "d1.field". The diagram name is not among these and is saved by the caller.
            /// </summary>
            public virtual void  save(PropertySaver p, string @base) {
                @base += ".";
                p.add(@base + KEY_GENERAL, encodeGeneral());
                p.add(@base + KEY_CLASS, encodeClass());
                p.add(@base + KEY_FIELD, encodeField());  }
            
            
            /// <summary>
            /// Load appearance settings from properties using specified prefix.
            /// </summary>
            public virtual void  load(Properties p, string @base) {
                // Appends the same dot as save. A key absent from p yields null from getProperty,
                // which the decode methods treat as keep-current.
                @base += ".";
                decodeGeneral(p.getProperty(@base + KEY_GENERAL));
                decodeClass(p.getProperty(@base + KEY_CLASS));
                decodeField(p.getProperty(@base + KEY_FIELD));}
            
            
            /// <summary>
            /// Save appearance to properties.
            /// </summary>
            /// <throws>  IOException </throws>
            [JavaThrownExceptions("1;java/io/IOException;")]
            public virtual void  save(Properties p) {
                // Writes the three encodings under the bare keys with no prefix; load(Properties)
                // reads the same bare keys.
                p.setProperty(KEY_GENERAL, encodeGeneral());
                p.setProperty(KEY_CLASS, encodeClass());
                p.setProperty(KEY_FIELD, encodeField());}
            
            
            /// <summary>
            /// Load appearance from properties.
            /// </summary>
            public virtual void  load(Properties p) {
                decodeGeneral(p.getProperty(KEY_GENERAL));
                decodeClass(p.getProperty(KEY_CLASS));
                decodeField(p.getProperty(KEY_FIELD));}
            
            
            public virtual string getName() {
                return name;}
            
            
            public virtual void  setName(string name) {
                this.name = name;}
            
            
            public virtual int getStyle() {
                return style;}
            
            
            public virtual void  setStyle(int style) {
                this.style = style;}
            
            
            public virtual bool isPrintHeader() {
                return printHeader;}
            
            
            public virtual void  setPrintHeader(bool printHeader) {
                this.printHeader = printHeader;}
            
            
            public virtual bool isClassName() {
                return className;}
            
            
            public virtual void  setClassName(bool className) {
                this.className = className;}
            
            
            public virtual bool isClassPackage() {
                return classPackage;}
            
            
            public virtual void  setClassPackage(bool classPackage) {
                this.classPackage = classPackage;}
            
            
            public virtual bool isClassTable() {
                return classTable;}
            
            
            public virtual void  setClassTable(bool classTable) {
                this.classTable = classTable;}
            
            
            public virtual bool isClassTableFirst() {
                return classTableFirst;}
            
            
            public virtual void  setClassTableFirst(bool classTableFirst) {
                this.classTableFirst = classTableFirst;}
            
            
            public virtual bool isClassPseudoFields() {
                return classPseudoFields;}
            
            
            public virtual void  setClassPseudoFields(bool classPseudoFields) {
                this.classPseudoFields = classPseudoFields;}
            
            
            public virtual bool isClassSimpleFields() {
                return classSimpleFields;}
            
            
            public virtual void  setClassSimpleFields(bool classSimpleFields) {
                this.classSimpleFields = classSimpleFields;}
            
            
            public virtual bool isFieldName() {
                return fieldName;}
            
            
            public virtual void  setFieldName(bool fieldName) {
                this.fieldName = fieldName;}
            
            
            public virtual bool isFieldType() {
                return fieldType;}
            
            
            public virtual void  setFieldType(bool fieldType) {
                this.fieldType = fieldType;}
            
            
            public virtual bool isFieldColumnName() {
                return fieldColumnName;}
            
            
            public virtual void  setFieldColumnName(bool fieldColumnName) {
                this.fieldColumnName = fieldColumnName;}
            
            
            public virtual bool isFieldJDBCType() {
                return fieldJDBCType;}
            
            
            public virtual void  setFieldJDBCType(bool fieldJDBCType) {
                this.fieldJDBCType = fieldJDBCType;}
            
            
            public virtual bool isFieldSQLType() {
                return fieldSQLType;}
            
            
            public virtual void  setFieldSQLType(bool fieldSQLType) {
                this.fieldSQLType = fieldSQLType;}
            
            
            public virtual bool isFieldShowLinkTables() {
                return fieldShowLinkTables;}
            
            
            public virtual void  setFieldShowLinkTables(bool fieldShowLinkTables) {
                this.fieldShowLinkTables = fieldShowLinkTables;}
            
            
            public virtual bool isClassCache() {
                return classCache;}
            
            
            public virtual void  setClassCache(bool classCache) {
                this.classCache = classCache;}
            
            
            public virtual bool isClassDeleteOrphans() {
                return classDeleteOrphans;}
            
            
            public virtual void  setClassDeleteOrphans(bool classDeleteOrphans) {
                this.classDeleteOrphans = classDeleteOrphans;}
            
            
            public virtual bool isClassDatastore() {
                return classDatastore;}
            
            
            public virtual void  setClassDatastore(bool classDatastore) {
                this.classDatastore = classDatastore;}
            
            
            public virtual bool isClassClassID() {
                return classClassID;}
            
            
            public virtual void  setClassClassID(bool classClassID) {
                this.classClassID = classClassID;}
            
            
            public virtual bool isClassJDBCClassID() {
                return classJDBCClassID;}
            
            
            public virtual void  setClassJDBCClassID(bool classJDBCClassID) {
                this.classJDBCClassID = classJDBCClassID;}
            
            
            public virtual bool isClassDoNotCreateTable() {
                return classDoNotCreateTable;}
            
            
            public virtual void  setClassDoNotCreateTable(bool classDoNotCreateTable) {
                this.classDoNotCreateTable = classDoNotCreateTable;}
            
            
            public virtual bool isClassKeyGenerator() {
                return classKeyGenerator;}
            
            
            public virtual void  setClassKeyGenerator(bool classKeyGenerator) {
                this.classKeyGenerator = classKeyGenerator;}
            
            
            public virtual bool isClassOptLocking() {
                return classOptLocking;}
            
            
            public virtual void  setClassOptLocking(bool classOptLocking) {
                this.classOptLocking = classOptLocking;}
            
            
            public virtual bool isClassUseJoin() {
                return classUseJoin;}
            
            
            public virtual void  setClassUseJoin(bool classUseJoin) {
                this.classUseJoin = classUseJoin;}
            
            
            public virtual bool isClassJdoFile() {
                return classJdoFile;}
            
            
            public virtual void  setClassJdoFile(bool classJdoFile) {
                this.classJdoFile = classJdoFile;}
            
            
            public virtual bool isClassObjectIdClass() {
                return classObjectIdClass;}
            
            
            public virtual void  setClassObjectIdClass(bool classObjectIdClass) {
                this.classObjectIdClass = classObjectIdClass;}
            
            
            /// <summary>
            /// True when any flag from classCache to classObjectIdClass is set; because
            /// classDeleteOrphans starts true, a freshly constructed Settings returns true.
            /// </summary>
            public virtual bool isAnyClassExtraSet() {
                return classCache || classDeleteOrphans || classDatastore || classClassID || classJDBCClassID || classDoNotCreateTable || classKeyGenerator || classOptLocking || classUseJoin || classJdoFile || classObjectIdClass;}
            
            
            /// <summary>
            /// Counts fieldName and fieldType whenever set, and fieldColumnName and fieldSQLType
            /// only when isJDBC; fieldJDBCType and fieldShowLinkTables are not counted. Example:
            /// name, type and column name on gives 2 with isJDBC false and 3 with isJDBC true.
            /// </summary>
            public virtual int countFieldFlags(bool isJDBC) {
                int cnt = 0;
                if (fieldName) {
                    cnt++;
                }
                if (fieldType) {
                    cnt++;
                }
                if (fieldColumnName) {
                    if (isJDBC)
                        cnt++;
                }
                if (fieldSQLType) {
                    if (isJDBC)
                        cnt++;
                }
                return cnt;}
            
            
            /// <summary>
            /// Is the legend displayed?
            /// </summary>
            public virtual bool isShowLegend() {
                return showLegend;}
            
            
            /// <summary>
            /// Should the legend be displayed?
            /// </summary>
            public virtual void  setShowLegend(bool showLegend) {
                this.showLegend = showLegend;}
            
            
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [JavaFlags(4227076)]
            public virtual object MemberwiseClone() {
                // Shallow copy via base.MemberwiseClone; every field is a bool, an int or a
                // string, so later setter calls on the copy do not change the source.
                ObjectImpl.clone(this);
                Object copy = base.MemberwiseClone();
                return copy;}
            
            [JavaFlags(4227073)]
            public override string ToString() {
                return ObjectImpl.jloToString(this);}
            
        }
        /// <summary>
        /// Sorts Info entries ascending by their order field; it reads only order, so it works on
        /// mixed class and table entries, and getInfos uses it for the paint order. For orders 2
        /// and 5, compare returns -3, so the order-2 entry comes first; equal orders give 0.
        /// </summary>
        [JavaFlags(32), InnerAttribute()]
        [JavaInterfaces("1;java/util/Comparator;")]
        public class OrderComparator: Comparator {
            private ClassDiagram outer;
            
            public virtual int compare(object o1, object o2) {
                ClassDiagram.Info g1 = (ClassDiagram.Info) o1;
                ClassDiagram.Info g2 = (ClassDiagram.Info) o2;
                return g1.order - g2.order;}
            
            public OrderComparator(ClassDiagram outer) {
                this.outer = outer;
                ObjectImpl.getClass(outer);
            }
            
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [JavaFlags(4227076)]
            public virtual object MemberwiseClone() {
                ObjectImpl.clone(this);
                Object copy = base.MemberwiseClone();
                return copy;}
            
            [JavaFlags(4227073)]
            public override string ToString() {
                return ObjectImpl.jloToString(this);}
            
        }
        /// <summary>
        /// Project used to resolve qualified names back to MdClass objects in finishLoad,
        /// findClassInfo(string) and getClasses.
        /// </summary>
        private MdProject project;
        /// <summary>
        /// Raw class lines read by load and not yet resolved. Non-null means finishLoad is still
        /// pending, and finishLoad sets it back to null.
        /// </summary>
        private ArrayList linesFromLoad;
        /// <summary>
        /// Holds both entry kinds: ClassInfo values under qualified-name strings and TableInfo
        /// values under GraphTable keys. getClasses tells them apart by key type and getClassInfos
        /// by value type.
        /// </summary>
        private Map infoMap;
        
        /// <summary>
        /// Set by makeDirty from inserting adds, removes, clear, setName and entry moves. Only
        /// clearDirty resets it, and load and finishLoad leave it unchanged.
        /// </summary>
        private bool dirty;
        
        private ClassDiagram.Settings settings;
        

        /// <summary>
        /// Position of legend.
        /// </summary>
        private int legendX = 600, legendY = 460;

        /// <summary>
        /// A new diagram starts empty and not dirty, with default settings and the legend at 600,
        /// 460.
        /// </summary>
        public ClassDiagram(MdProject project) {
            infoMap = new HashMap();
            settings = new ClassDiagram.Settings();
            this.project = project;
        }

        /// <summary>
        /// Copy constructor. Make a copy of the specified diagram. The settings
        /// are cloned (no reference to the same object used by the other
        /// diagram).
        /// </summary>
        /// <param name="s">Diagram to copy.</param>
        public ClassDiagram(ClassDiagram s) {
            // The copy gets its own Settings filled from the source, and then its name is replaced
            // by "Copy of " plus the source name. Its dirty flag starts false whatever the
            // source's state.
            infoMap = new HashMap();
            settings = new ClassDiagram.Settings();
            this.project = s.project;
            settings.fillFrom(s.settings);
            settings.setName("Copy of " + s.settings.getName());
            
            legendX = s.legendX;
            legendY = s.legendY;
            // If the source still has unresolved lines, the copy takes a clone of that list and
            // leaves its map empty, so the copy also needs finishLoad; otherwise the entries are
            // copied below.
            if (s.linesFromLoad != null) {
                linesFromLoad = (ArrayList) s.linesFromLoad.MemberwiseClone();
            }
            else {
                // Each entry is rebuilt with this diagram as owner, so later moves dirty the copy,
                // not the source. Keys and the MdClass or GraphTable objects are shared; cells and
                // order are not copied. Any value that is not a ClassInfo is cast to TableInfo.
                Iterator it = s.infoMap.entrySet().iterator();
                while (it.hasNext()) {
                    java.util.Map.Entry entry = (java.util.Map.Entry) it.next();
                    object from = entry.getValue();
                    // do a deep copy
                    if (from is ClassInfo)
                        from = new ClassInfo(this, (ClassInfo) from);
                    else
                        from = new TableInfo(this, (TableInfo) from);
                    infoMap.put(entry.getKey(), from);
                }
            }
        }

        public virtual MdProject getProject() {
            return project;
        }

        public virtual bool isDirty() {
            return dirty;
        }

        /// <summary>
        /// The qualified name is the key, so a second add of the same class throws
        /// IllegalArgumentException. While finishLoad is pending the map is empty, and this check
        /// cannot see the loaded classes.
        /// </summary>
        public virtual ClassInfo addClass(MdClass mdClass) {
            // check it is not already in the diagram
            if (infoMap.containsKey(((MdClassOrInterface) mdClass).getQName()))
                throw new java.lang.IllegalArgumentException("Class already in diagram: " + mdClass);

            // create
            ClassInfo ci = new ClassInfo(this, mdClass);
            // Order is the map size before insertion, e.g. an entry added to a map of two gets
            // order 2, sorting it after those two in getInfos.
            ci.setOrder(infoMap.size());

            infoMap.put(((MdClassOrInterface) mdClass).getQName(), ci);
            makeDirty();

            return ci;
        }

        /// <summary>
        /// Removes by qualified name and returns the removed entry, or null when the class was not
        /// in the diagram; the dirty flag is set in both cases.
        /// </summary>
        public virtual ClassInfo removeClass(MdClass mdClass) {
            ClassInfo removed = (ClassInfo) infoMap.remove(((MdClassOrInterface) mdClass).getQName());
            makeDirty();
            return removed;
        }

        /// <summary>
        /// Unlike addClass, adding a table already present returns the existing entry without error
        /// and without marking the diagram dirty.
        /// </summary>
        public virtual TableInfo addTable(GraphTable table) {
            TableInfo ti = (TableInfo) infoMap.get(table);
            if (ti == null) {
                ti = new TableInfo(this, table);
                ti.setOrder(infoMap.size());
                infoMap.put(table, ti);
                makeDirty();
            }

            return ti;
        }

        /// <summary>
        /// Returns null when the table was not present, and marks the diagram dirty either way.
        /// </summary>
        public virtual TableInfo removeTable(GraphTable table) {
            TableInfo removed = (TableInfo) infoMap.remove(table);
            makeDirty();
            return removed;
        }

        /// <summary>
        /// Clears only the map; pending lines from load are kept, so a later finishLoad refills the
        /// class entries.
        /// </summary>
        public virtual void  clear() {
            infoMap.clear();
            makeDirty();
        }

        /// <summary>
        /// Runs finishLoad first: while lines are pending the map holds no loaded classes, so
        /// without this call a loaded but unresolved diagram would be written without them.
        /// </summary>
        public virtual void  save(PropertySaver p, string @base) {
            finishLoad();

            // Writes base.name and base.legend, e.g. base "d1" gives "d1.name", and "d1.legend"
            // holding both legend coordinates in one list.
            p.add(@base + ".name", settings.getName());
            com.valvirel.core.util.StringList  sl = new com.valvirel.core.util.StringList();
            sl.append(legendX); sl.append(legendY);
            p.add(@base + ".legend", sl.ToString());

            settings.save(p, @base);

            // Only class entries are written; table entries are left out. Sorting uses
            // ClassInfo.compareTo, so order follows qualified name, not the drawing order.
            ArrayList tmp = new ArrayList();
            for (Iterator it = getClassInfos(); it.hasNext(); )
                tmp.add(it.next());
            Collections.sort(tmp);
            // The count is written first so load knows how many indexed keys to read. Indices run
            // from 0 to cnt-1, giving keys such as "d1.class0".
            int cnt = tmp.size();
            p.add(@base + ".class" + ".count", cnt);
            for (int i = 0; i < cnt; i++) {
                // Every entry in tmp is a ClassInfo.
                ClassInfo ci = (ClassInfo) tmp.get(i);

                // The same list object serves the legend and every entry, so it is reset before
                // each line. Each line holds the qualified name followed by x and y from
                // Info.save.
                sl.reset();
                sl.append(((MdClassOrInterface) ci.getMdClass()).getQName());

                ci.save(sl);
                p.add(@base + ".class" + i, sl.ToString());
            }
        }

        /// <summary>
        /// Name, legend and settings are restored at once, but class entries only as raw lines. The
        /// map is cleared here, so until finishLoad runs the diagram has no entries, and finishLoad
        /// drops any added meanwhile.
        /// </summary>
        public virtual void  load(Properties p, string @base) {
            settings.setName(p.getProperty(@base + ".name"));
            // A missing legend property falls back to the given default string, so both nextInt
            // calls have values to read.
            com.valvirel.core.util.StringListParser  slp = new com.valvirel.core.util.StringListParser(p.getProperty(@base + ".legend", "0,0"));
            legendX = slp.nextInt();
            legendY = slp.nextInt();

            settings.load(p, @base);

            infoMap.clear();
            String key = @base + ".class";
            // The count bounds the loop; an index whose property is missing is skipped, so
            // linesFromLoad may end up shorter than cnt.
            int cnt = getInt(p, key + ".count", 50);
            /*
            * The info lines are read now but not processed until after all
            * the classes have been loaded (in finishLoad).
            */
            linesFromLoad = new ArrayList(cnt);
            for (int i = 0; i < cnt; i++) {
                String str = p.getProperty(key + i);
                if (str != null)
                    linesFromLoad.add(str);
            }
        }

        /// <summary>
        /// Returns at once when no load is pending, so a second call changes nothing.
        /// </summary>
        public virtual void  finishLoad() {
            if (linesFromLoad == null)
                return;
            // Clears the map again so entries added between load and this call are dropped,
            // leaving only the loaded classes.
            infoMap.clear();
            int cnt = linesFromLoad.size();
            com.valvirel.core.util.StringListParser  slp = new com.valvirel.core.util.StringListParser();
            for (int i = 0; i < cnt; i++) {
                String s = (String) linesFromLoad.get(i);
                slp.setString(s);
                // Each line starts with the qualified name. A name the project cannot resolve is
                // skipped, and that entry is lost once linesFromLoad is cleared.
                String className = slp.nextString();
                MdClass mdClass = project.findClass(className);
                if (mdClass == null)
                    continue;
                // Entries rebuilt here take their position from the line but keep order 0 and no
                // cell.
                ClassInfo ci = new ClassInfo(this, mdClass);
                ci.load(slp);
                infoMap.put(((MdClassOrInterface) ci.getMdClass()).getQName(), ci);
            }
            // Clearing marks the load as finished; later calls return immediately, and
            // getClassInfos, dump and save then read from the map.
            linesFromLoad = null;
        }

        public virtual string getName() {
            return settings.getName();
        }

        /// <summary>
        /// Renaming marks the diagram dirty, while the legend setters below do not.
        /// </summary>
        public virtual void  setName(string name) {
            settings.setName(name);
            makeDirty();
        }

        public virtual int getLegendY() {
            return legendY;
        }

        public virtual void  setLegendY(int legendY) {
            this.legendY = legendY;
        }

        public virtual int getLegendX() {
            return legendX;
        }

        public virtual void  setLegendX(int legendX) {
            this.legendX = legendX;
    }
        
        /// <summary>
        /// Looks up by qualified name. It returns null if the class has no entry, including while
        /// loaded lines are still pending.
        /// </summary>
        public virtual ClassInfo findClassInfo(MdClass mdClass) {
            return (ClassInfo) infoMap.get(((MdClassOrInterface) mdClass).getQName());
        }

        /// <summary>
        /// Resolves the name through the project first, so a name the project does not know returns
        /// null before the map is consulted.
        /// </summary>
        public virtual ClassInfo findClassInfo(string qname) {
            MdClass mdClass = project.findClass(qname);
            if (mdClass == null)
                return null;

            return findClassInfo(mdClass);
        }

        /// <summary>
        /// The key is the GraphTable object, so the instance passed to addTable (or one equal to
        /// it) must be used.
        /// </summary>
        public virtual TableInfo findTableInfo(GraphTable table) {
            return (TableInfo) infoMap.get(table);
        }

        /// <summary>
        /// Returns a new list of all entries, classes and tables together, sorted ascending by
        /// order; e.g. orders 2, 0, 1 come back as 0, 1, 2. Changes to the list do not affect the
        /// map.
        /// </summary>
        public virtual Collection getInfos() {
            ArrayList c = new ArrayList(infoMap.values());
            Collections.sort(c, new OrderComparator(this));
            return c;
        }

        /// <summary>
        /// Collects only ClassInfo values into a fresh list, so the returned iterator is not
        /// affected by adds or removes made on the diagram while it is in use.
        /// </summary>
        public virtual Iterator getClassInfos() {
            ArrayList result = new ArrayList();
            Iterator i = infoMap.values().iterator();
            object o;
            while (i.hasNext()) {
                o = i.next();
                if (o is ClassInfo)
                    result.add(o);
                }
            return ((AbstractList) result).iterator();
        }

        /// <summary>
        /// Uses the string keys, which belong to class entries, and resolves each through the
        /// project; classes the project no longer finds are left out. The set holds MdClass
        /// objects, not entries.
        /// </summary>
        public virtual java.util.Set getClasses() {
            HashSet result = new HashSet();
            Iterator i = infoMap.keySet().iterator();
            object o;
            MdClass mdClass;
            while (i.hasNext()) {
                o = i.next();
                if (o is string) {
                    mdClass = project.findClass((string) o);
                    if (mdClass != null)
                        result.add(mdClass);
                }
            }
            return result;
        }

        private void  makeDirty() {
            dirty = true;
        }

        public virtual void  clearDirty() {
            dirty = false;
        }

        public override string ToString() {
            // Identity string followed by the diagram name from settings.
            return ObjectImpl.jloToString(this) + " " + this.getName();
        }

        public virtual ClassDiagram.Settings getSettings() {
            return settings;
        }

        /// <summary>
        /// Prints the diagram, then either the raw pending lines (when finishLoad has not run) or
        /// each class entry as name and position, and a closing "---" line.
        /// </summary>
        public virtual void  dump() {
            java.lang.System.@out.println(this);
            if (linesFromLoad != null) {
                java.lang.System.@out.println("finishLoad not called yet");
                for (int i = 0, cnt = linesFromLoad.size(); i < cnt; i++) {
                    java.lang.System.@out.println(linesFromLoad.get(i));
                }
            }
            else {
                Iterator it = this.getClassInfos();
                while (it.hasNext()) {
                    java.lang.System.@out.println(it.next());
                }
            }
            java.lang.System.@out.println("---");
        }

        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [JavaFlags(4227076)]
        public virtual object MemberwiseClone() {
            ObjectImpl.clone(this);
            // Shallow copy: the clone shares infoMap, settings, project and any pending lines with
            // this diagram. This differs from the copy constructor, which gives the copy its own
            // map and settings.
            Object copy = base.MemberwiseClone();
            return copy;}
        
    }
}
