/*
 * Parses object-query text into an ANTLR syntax tree and turns that tree into the query model. The
 * static parseOQL drives the path: a lexer over the filter string feeds this LL(3)
 * recursive-descent parser, whose rules build OQLAST nodes. Three tree walkers then run in turn
 * over the same tree: one collects imports, variables and extents, one works out types and
 * parameters, and one produces filter, projection, grouping and orderings. Every stage adds its
 * problems to the shared errors list rather than throwing, and parseOQL checks that list between
 * stages and converts it into one exception. Helpers that take an antlr.TreeParser do type checks
 * and report through that parser.
 */
using System;
using System.Text;
using System.Windows.Forms;
using antlr;
using antlr.collections;
using antlr.collections.impl;
using antlr.debug.misc;

namespace OpenAccess.RT.OQL{
/// <summary>
/// Keeps one mutable errors list per instance, shared by every parse rule and by the later stages
/// run through parseOQL; nothing here clears it. Rules hand their subtree to the caller through the
/// inherited returnAST field. Each rule clears that field on entry and sets it just before
/// returning, so a caller must read it straight after the call and before invoking another rule.
/// The public constructors use three tokens of lookahead.
/// </summary>
public class OQLParser : antlr.LLkParser {		
	/// <summary>
	/// Token type numbers shared with the lexer and the tree walkers, so a value here must match
	/// the numbering they use. tokenNames_ is indexed by the same numbers, so renumbering one side
	/// alone breaks lookahead tests, tree matching and error text. Values 1 and 3 are ANTLR's
	/// end-of-file and null-tree-lookahead types.
	/// </summary>
	public const int EOF=1;
	public const int NULL_TREE_LOOKAHEAD=3;
	public const int TOK_TIMESTAMP_LITERAL=4;
	public const int TOK_ORDER_BY=5;
	public const int NameFirstCharacter=6;
	public const int NameCharacter=7;
	public const int TOK_RPAREN=8;
	public const int TOK_LPAREN=9;
	public const int TOK_COMMA=10;
	public const int TOK_SEMIC=11;
	public const int TOK_DOTDOT=12;
	public const int TOK_COLON=13;
	public const int TOK_INDIRECT=14;
	public const int TOK_EQ=15;
	public const int TOK_PLUS=16;
	public const int TOK_MINUS=17;
	public const int TOK_SLASH=18;
	public const int TOK_STAR=19;
	public const int TOK_LE=20;
	public const int TOK_GE=21;
	public const int TOK_NE=22;
	public const int TOK_NE_2=23;
	public const int TOK_LT=24;
	public const int TOK_GT=25;
	public const int TOK_LBRACK=26;
	public const int TOK_RBRACK=27;
	public const int TOK_DOLLAR=28;
	public const int TOK_AND=29;
	public const int TOK_AND_2=30;
	public const int TOK_OR=31;
	public const int TOK_OR_2=32;
	public const int TOK_NOT=33;
	public const int TOK_ABS=34;
	public const int TOK_UNSIGNED_INTEGER=35;
	public const int TOK_APPROXIMATE_NUMERIC_LITERAL=36;
	public const int TOK_EXACT_NUMERIC_LITERAL=37;
	/// <summary>
	/// ITERATOR_DEFINITION through COMPARISON_MODIFICATOR are imaginary node types: iteratorDef,
	/// expr, quantifierExpr and comparisonModificator create nodes of these types through
	/// astFactory.create instead of matching them. This gives those constructs a fixed tree shape
	/// no matter how they were spelled.
	/// </summary>
	public const int TOK_DATE_LITERAL=38;
	public const int TOK_TIME_LITERAL=39;
	public const int CharLiteral=40;
	public const int StringLiteral=41;
	public const int Identifier=42;
	public const int DereferenceIdentifier=43;
	public const int WhiteSpace=44;
	public const int NewLine=45;
	public const int CommentLine=46;
	public const int MultiLineComment=47;
	public const int ITERATOR_DEFINITION=48;
	public const int TYPE_CAST=49;
	public const int FOR_ALL=50;
	public const int EXISTS=51;
	public const int COMPARISON_MODIFICATOR=52;
	public const int GROUP_BY=53;
	/// <summary>
	/// LITERAL_ constants are keyword token types, and tokenNames_ holds each keyword's spelling at
	/// the same index; for example, entry 62 is "select".
	/// </summary>
	public const int LITERAL_import=54;
	public const int LITERAL_define=55;
	public const int LITERAL_extent=56;
	public const int LITERAL_for=57;
	public const int TOK_DOT=58;
	public const int LITERAL_as=59;
	public const int LITERAL_query=60;
	public const int LITERAL_undefine=61;
	public const int LITERAL_select=62;
	public const int LITERAL_distinct=63;
	public const int LITERAL_from=64;
	public const int LITERAL_in=65;
	public const int LITERAL_where=66;
	public const int LITERAL_group=67;
	public const int LITERAL_by=68;
	public const int LITERAL_having=69;
	public const int LITERAL_asc=70;
	public const int LITERAL_desc=71;
	public const int TOK_ORELSE=72;
	public const int LITERAL_all=73;
	public const int LITERAL_forall=74;
	public const int LITERAL_exists=75;
	public const int TOK_ANDTHEN=76;
	public const int LITERAL_any=77;
	public const int LITERAL_some=78;
	public const int LITERAL_like=79;
	public const int LITERAL_union=81;
	public const int LITERAL_except=82;
	public const int LITERAL_mod=83;
	public const int LITERAL_intersect=84;
	public const int LITERAL_listtoset=85;
	public const int LITERAL_element=86;
	public const int LITERAL_flatten=87;
	public const int LITERAL_first=88;
	public const int LITERAL_last=89;
	public const int LITERAL_unique=90;
	public const int LITERAL_sum=91;
	public const int LITERAL_min=92;
	public const int LITERAL_max=93;
	public const int LITERAL_avg=94;
	public const int LITERAL_count=95;
	public const int LITERAL_is_undefined=96;
	public const int LITERAL_is_defined=97;
	public const int LITERAL_struct=98;
	public const int LITERAL_array=99;
	public const int LITERAL_set=100;
	public const int LITERAL_bag=101;
	public const int LITERAL_list=102;
	public const int LITERAL_unsigned=103;
	public const int LITERAL_short=104;
	public const int LITERAL_long=105;
	public const int LITERAL_float=106;
	public const int LITERAL_double=107;
	public const int LITERAL_char=108;
	public const int LITERAL_string=109;
	public const int LITERAL_boolean=110;
	public const int LITERAL_octet=111;
	public const int LITERAL_enum=112;
	public const int LITERAL_date=113;
	public const int LITERAL_time=114;
	public const int LITERAL_interval=115;
	public const int LITERAL_timestamp=116;
	public const int LITERAL_dictionary=117;
	public const int LITERAL_nil=118;
	public const int LITERAL_undefined=119;
	public const int LITERAL_true=120;
	public const int LITERAL_false=121;
	/// <summary>
	/// LITERAL_not_like takes number 80, between like and union, and is private. equalityExpr
	/// matches the two-word operator as this single token, and its display name in tokenNames_ is
	/// "not like".
	/// </summary>
	private const int LITERAL_not_like=80;

	/// <summary>
	/// Overrides the default reporting so that recognition errors are collected instead of printed.
	/// Each rule's catch block calls this and then resynchronises, so one parse can gather several
	/// errors. parseOQL turns the list into an exception afterwards and also appends exceptions
	/// escaping the walkers to it.
	/// </summary>
	public override void reportError(RecognitionException ex) {
		errors.add(ex);
	}
	
	/// <summary>
	/// Plain string messages go into the same list as exceptions, which is why
	/// makeOneQueryException accepts a string as an error.
	/// </summary>
	public override void reportError(string s) {
		errors.add(s);
	}
	
	/// <summary>
	/// Warnings are dropped and nothing is recorded, so they never affect the error checks in
	/// parseOQL.
	/// </summary>
	public override void reportWarning(string s) {
	}
	
	/// <summary>
	/// Rewrites user wildcards in a literal node's value: '*' becomes '%' and '?' becomes '_', so
	/// "A*B?" turns into "A%B_". Any other node, including null (the as-cast then yields null), is
	/// left untouched. The new value replaces the old one on the node itself.
	/// </summary>
	public void washWildcards(com.valvirel.core.jdo.query.Node node) {
		com.valvirel.core.jdo.query.LiteralNode literalNode = node as com.valvirel.core.jdo.query.LiteralNode;
		if (literalNode != null) {
			StringBuilder value = new StringBuilder(literalNode.value);
			value.Replace('*', '%');
			value.Replace('?', '_');
			literalNode.value = value.ToString();
		}
	}
	
	/// <summary>
	/// Type tests used by parseOQL and the helpers below. Each is a plain is check, so null gives
	/// false and subclasses count as matches.
	/// </summary>
	public bool isPrimaryExprNode(object o) {
		return o is com.valvirel.core.jdo.query.PrimaryExprNode;
	}
	
	public bool isCastNode(object o) {
		return o is com.valvirel.core.jdo.query.CastNode;
	}
	
	public bool isReservedFieldNode(object o) {
		return o is com.valvirel.core.jdo.query.ReservedFieldNode;
	}
	
	public bool isOQLExtentDefinition(object o) {
		return o is OQLExtentDefinition;
	}
	
	public bool isOQLParameterDefinition(object o) {
		return o is OQLParameterDefinition;
	}
	
	public bool isClassMetaData(object o) {
		return o is com.valvirel.core.metadata.ClassMetaData;
	}
	
	public bool isClass(object o) {
		return o is OpenAccess.Reflect.Class;
	}
	
	/// <summary>
	/// Uses the instance string.Equals, which is ordinal and case-sensitive. first must not be null
	/// or the call throws, while a null second simply gives false. Callers pass a constant, a type
	/// name or the iterator name as first.
	/// </summary>
	public bool Equals(string first, string second) {
		return first.Equals(second);
	}
	
	/// <summary>
	/// Lower-cases only the first argument, so second must already be lower case: ("Select",
	/// "select") is true but ("select", "Select") is false. ToLower uses the current culture.
	/// </summary>
	public bool EqualsLowerCase(string first, string second) {
		return first.ToLower().Equals(second);
	}
	
	/// <summary>
	/// Thin wrappers over the string members of the same names; each throws NullReferenceException
	/// when text is null. LastIndexOf returns -1 when part does not occur.
	/// </summary>
	public bool EndsWith(string text, string suffix) {
		return text.EndsWith(suffix);
	}
	
	public int LastIndexOf(string text, string part) {
		return text.LastIndexOf(part);
	}
	
	/// <summary>
	/// Returns text without count characters starting at startIndex. getClassMetaDataForExtent uses
	/// it to cut a trailing suffix: ("PersonExtent", 6, 6) gives "Person".
	/// </summary>
	public string Remove(string text, int startIndex, int count) {
		return text.Remove(startIndex, count);
	}
	
	public int Length(string text) {
		return text.Length;
	}
	
	/// <summary>
	/// Exact, case-sensitive membership test that scans from the last candidate backwards; the
	/// order does not change the result. An empty candidates array gives false, and a null name
	/// throws on the first comparison.
	/// </summary>
	private static bool Matches(string name, string[] candidates) {
		for (int i = candidates.Length - 1; i >= 0; i--) {
			if (name.Equals(candidates[i]))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Turns a one-character string into its character code as decimal text, so "A" gives "65".
	/// char.Parse throws FormatException unless the string has exactly one character, so callers
	/// check the length first, as handleParameterDefinition does.
	/// </summary>
	private static string CharParseToString(string s) {
		return ((long)char.Parse(s)).ToString();
	}
	
	/// <summary>
	/// Array-length overload that parseOQL uses for the key and value arrays taken from its maps.
	/// </summary>
	private int Length(object[] items) {
		return items.Length;
	}
	
	/// <summary>
	/// Runs int.Parse with the current culture and throws on text that is not an integer or is out
	/// of Int32 range. parseOQL uses it to turn a parameter's number text into an array slot.
	/// </summary>
	private int ParseInt(string text) {
		return int.Parse(text);
	}
	
	/// <summary>
	/// Checks that two compared operands have compatible types and records query parameters as a
	/// side effect. When one side is a parameter definition, the first occurrence of its number
	/// takes its type from the other side and is stored in parameters. Later occurrences are
	/// swapped for that stored definition and then checked like any other operand. Problems go to
	/// parser.reportError, and a type clash never throws. leftName and rightName appear in
	/// messages, and a null name enables the widenings further down.
	/// </summary>
	internal void handleParameterDefinition(OQLAST left, OQLAST right, string leftName, string rightName, antlr.TreeParser parser, OQLMap parameters, bool washWild) {
		// There is nothing to compare when either side has no type yet, and no parameter is
		// recorded in that case either.
		if (left.OqlType == null || right.OqlType == null)
			return;
		object leftType = null;
		object rightType = null;
		OQLParameterDefinition param = null;
		bool known = false;
		// The right side is tested first, so when both sides are parameter definitions only the
		// right one is registered or resolved here.
		if (isOQLParameterDefinition(right.OqlType)) {
			param = (OQLParameterDefinition)right.OqlType;
			// parameters is keyed by the parameter's number, so a repeated number finds the
			// definition made at its first use.
			OQLParameterDefinition previous = (OQLParameterDefinition)parameters.get(param.number);
			if (previous != null) {
				// A known parameter's effective type is its Class when that is set, otherwise its
				// class metadata.
				if (previous.clazz != null)
					rightType = previous.clazz;
				else
					rightType = previous.cmd;
				// Pointing the node at the shared definition makes every use of this number work
				// on one object, including its wash flag and its type.
				right.OqlType = previous;
				known = true;
				// XOR is true when exactly one of the two usages wants wildcards washed, for
				// example a parameter first used with washWild false and now with true. One
				// definition cannot carry both treatments, so the clash is reported.
				if (washWild ^ previous.getWashRequired())
					parser.reportError(new RecognitionException("The parameter used for " + leftName + " was used before with a different treatment of wildcards; please split the two usages."));
			}
			else {
				if (washWild)
					param.setWashRequired(true);
				// On first use the parameter takes the opposite operand's type. A type that is
				// neither a Class nor class metadata is reported, and the definition is still
				// stored at the end with neither type set.
				if (isClass(left.OqlType))
					param.clazz = (OpenAccess.Reflect.Class)left.OqlType;
				else if (isClassMetaData(left.OqlType))
					param.cmd = (com.valvirel.core.metadata.ClassMetaData)left.OqlType;
				else
					parser.reportError(new RecognitionException("The type \"" + left.OqlType + "\" can not be compared to a parameter."));
			}
		}
		else if (isOQLParameterDefinition(left.OqlType)) {
			// Mirror image of the branch above with the sides swapped: here the left operand is
			// the parameter and the right one supplies its type.
			param = (OQLParameterDefinition)left.OqlType;
			OQLParameterDefinition previous = (OQLParameterDefinition)parameters.get(param.number);
			if (previous != null) {
				if (previous.clazz != null)
					leftType = previous.clazz;
				else
					leftType = previous.cmd;
				left.OqlType = previous;
				known = true;
				if (washWild ^ previous.getWashRequired())
					parser.reportError(new RecognitionException("The parameter used for " + rightName + " was used before with a different treatment of wildcards; please split the two usages."));
			}
			else {
				if (washWild)
					param.setWashRequired(true);
				if (isClass(right.OqlType))
					param.clazz = (OpenAccess.Reflect.Class)right.OqlType;
				else if (isClassMetaData(right.OqlType))
					param.cmd = (com.valvirel.core.metadata.ClassMetaData)right.OqlType;
				else
					parser.reportError(new RecognitionException("The type \"" + right.OqlType + "\" can not be compared to a parameter."));
			}
		}
		// A side not resolved from an earlier parameter keeps its node type; for a first-use
		// parameter that type is the OQLParameterDefinition itself.
		if (leftType == null)
			leftType = left.OqlType;
		if (rightType == null)
			rightType = right.OqlType;
		// Builds comparable names. A Class is named by its runtime Type's ToString and anything
		// else by its own ToString, so a Class wrapping int gives System.Int32.
		string leftTypeName = null;
		string rightTypeName = null;
		if (isClass(leftType))
			leftTypeName = ((OpenAccess.Reflect.Class)leftType).ToType().ToString();
		else
			leftTypeName = leftType.ToString();
		if (isClass(rightType))
			rightTypeName = ((OpenAccess.Reflect.Class)rightType).ToType().ToString();
		else
			rightTypeName = rightType.ToString();
		// Strips a leading "class " prefix so such names compare on the bare type name; "class
		// Foo" becomes "Foo".
		if (rightTypeName.StartsWith("class "))
			rightTypeName = rightTypeName.Substring(6);
		if (leftTypeName.StartsWith("class "))
			leftTypeName = leftTypeName.Substring(6);
		// Compatibility is checked only when no parameter is involved or the parameter was already
		// known. A first-use parameter has just taken the other side's type, so there is nothing
		// to compare.
		if (param == null || known) {
			// The same object or the same name is always compatible. Otherwise the families below
			// are tried in turn, and any match returns before the final error.
			if (leftType != rightType && !Equals(leftTypeName, rightTypeName)) {
				// A side of type object matches anything. The test is by reference against the
				// Class that objectType() returns.
				if (object.ReferenceEquals(leftType, objectType()) || object.ReferenceEquals(rightType, objectType()))
					return;
				// Floating family: any two names from this list match, such as System.Single
				// against System.Double. Each family array is rebuilt on every call that reaches
				// it.
				string[] floatTypes = new string[] { "System.Single", "System.Double", "java.lang.Double", "java.lang.Float", "float", "double" };
				if (Matches(leftTypeName, floatTypes) && Matches(rightTypeName, floatTypes))
					return;
				// Date family: System.DateTime and the other listed date name match each other.
				string[] dateTypes = new string[] { "System.DateTime", "java.util.Date" };
				if (Matches(leftTypeName, dateTypes) && Matches(rightTypeName, dateTypes))
					return;
				// Text family, which includes the char names, so System.Char against System.String
				// passes here.
				string[] stringTypes = new string[] { "System.String", "System.Char", "java.lang.String", "java.lang.Char", "string", "String", "char" };
				if (Matches(leftTypeName, stringTypes) && Matches(rightTypeName, stringTypes))
					return;
				// System.String also matches System.Guid, so a string operand can be compared with
				// a Guid-typed one.
				string[] guidTypes = new string[] { "System.String", "System.Guid" };
				if (Matches(leftTypeName, guidTypes) && Matches(rightTypeName, guidTypes))
					return;
				// Integer family, which includes System.Decimal and the unsigned types. Decimal
				// against Int32 passes here, while Decimal against Double matches no family.
				string[] integerTypes = new string[] {
					"System.SByte", "System.Byte", "System.Int16", "System.UInt16", "System.Int32", "System.UInt32",
					"System.Int64", "System.UInt64", "System.Decimal", "java.lang.Integer", "java.lang.Short",
					"java.lang.Byte", "java.lang.Long", "int", "long", "short", "byte" };
				if (Matches(leftTypeName, integerTypes) && Matches(rightTypeName, integerTypes))
					return;
				// Widenings for an unnamed left side, skipped for known parameters: an integer on
				// the left may meet a floating type on the right. For example, an unnamed Int64
				// left against a Double right passes. A named long on the left against an unnamed
				// double on the right fails, because the right-side rule below needs the unnamed
				// side to be the integer.
				if (!known && leftName == null) {
					if (Matches(leftTypeName, integerTypes) && Matches(rightTypeName, floatTypes))
						return;
					// A one-character System.Char on the left that is compared with an integer is
					// rewritten in the tree to its character code, so 'A' against an Int32
					// continues as the text "65". Longer labels fall through to the error.
					if (Equals(leftTypeName, "System.Char") && Length(left.getLabel()) == 1 && Matches(rightTypeName, integerTypes)) {
						left.setText(CharParseToString(left.getLabel()));
						return;
					}
				}
				// The same two widenings with the roles swapped; they apply when the right side is
				// unnamed.
				if (!known && rightName == null) {
					if (Matches(rightTypeName, integerTypes) && Matches(leftTypeName, floatTypes))
						return;
					if (Equals(rightTypeName, "System.Char") && Length(right.getLabel()) == 1 && Matches(leftTypeName, integerTypes)) {
						right.setText(CharParseToString(right.getLabel()));
						return;
					}
				}
				// The suffix is built only for named sides, giving messages such as "The types
				// System.Int32 of age and System.String are not compatible."
				string leftSuffix = "";
				if (leftName != null)
					leftSuffix = " of " + leftName;
				string rightSuffix = "";
				if (rightName != null)
					rightSuffix = " of " + rightName;
				parser.reportError(new RecognitionException("The types " + leftTypeName + leftSuffix + " and " + rightTypeName + rightSuffix + " are not compatible."));
			}
		}
		// Only a first-use parameter is stored; a known one is already in the map under the same
		// number.
		if (param != null && !known)
			parameters.put(param.number, param);
	}
	
	/// <summary>
	/// Finds the class metadata for the query's extent. With an explicit class name it looks that
	/// name up in full and then as an alias. Otherwise the extent name must end in "Extent", which
	/// is cut off to give an alias: for "PersonExtent", LastIndexOf gives 6 and Remove(6, 12 - 6)
	/// leaves "Person". The alias is tried through imports, then the model's alias table, then as a
	/// plain class name. Returns null when nothing matches.
	/// </summary>
	internal com.valvirel.core.metadata.ClassMetaData getClassMetaDataForExtent(com.valvirel.core.metadata.ModelMetaData jmd, OQLMap imports, string extentName, string extentClassName) {
		com.valvirel.core.metadata.ClassMetaData cmd = null;
		int suffixIndex = -1;
		string className = null;
		// An explicit class name wins, and the extent name is only inspected when none is given. A
		// null extent name leaves suffixIndex at -1.
		if (extentClassName != null)
			className = extentClassName;
		else if (extentName != null && EndsWith(extentName, "Extent"))
			suffixIndex = LastIndexOf(extentName, "Extent");
		string alias = null;
		// With no class name and no Extent suffix the extent cannot be resolved, so this throws.
		// The message suggests the name with Extent appended.
		if (className == null) {
			if (suffixIndex < 0)
				throw queryEx("Invalid syntax: Did you mean '... FROM " + extentName + "Extent ...' ?", null);
			alias = Remove(extentName, suffixIndex, Length(extentName) - suffixIndex);
		}
		// Imports map an alias to a full class name, so an import can decide which class the alias
		// means.
		if (className == null)
			className = (string)imports.get(alias);
		if (className == null) {
			// Not imported: the model's alias table is tried next. A hit is recorded in imports,
			// so later lookups and the ImportNode list built in parseOQL include this class.
			cmd = jmd.getClassMetaDataByAlias(alias);
			if (cmd != null) {
				className = cmd.qname;
				imports.put(alias, className);
			}
			else {
				// Otherwise the alias itself is tried as a class name, and cmd stays null if that
				// also fails.
				className = alias;
				cmd = jmd.getClassMetaData(className);
			}
		}
		else {
			// className came from extentClassName or from imports, so it is tried as a full name
			// first and then as an alias.
			cmd = jmd.getClassMetaData(className);
			if (cmd == null)
				cmd = jmd.getClassMetaDataByAlias(className);
		}
		return cmd;
	}
	
	/// <summary>
	/// Works out the type reached by following fieldNode from baseNode, such as the type of
	/// p.address given p's class. Returns the target metadata for a field with typeMetaData, a
	/// simple Class for a positive typeCode, and fmd.type for category 6. Returns null when the
	/// base has no type yet or an error was reported. baseName appears only in the message for a
	/// base that is not class metadata.
	/// </summary>
	internal object getTypeForPathDereference(string baseName, string fieldName, OQLAST baseNode, OQLAST fieldNode, antlr.TreeParser parser) {
		object result = null;
		// A base without a type yields null with no report.
		if (baseNode.OqlType != null) {
			// Only class metadata has fields to follow, so any other base type is reported.
			if (!isClassMetaData(baseNode.OqlType)) {
				parser.reportError(new RecognitionException("Field \"" + baseName + "\"is not a reference field."));
			}
			else {
				com.valvirel.core.metadata.ClassMetaData cmd = (com.valvirel.core.metadata.ClassMetaData)baseNode.OqlType;
				// The field is looked up by the node's label, so the written name must match the
				// field name the metadata holds.
				com.valvirel.core.metadata.FieldMetaData fmd = cmd.getFieldMetaData(fieldNode.getLabel());
				if (fmd == null) {
					parser.reportError(new RecognitionException("Field \"" + fieldNode.getLabel() + "\" not found in " + cmd + ". {" + fieldNode + "}"));
				}
				else {
					// When typeMetaData is set it becomes the result, so further dots continue
					// from that class's metadata.
					com.valvirel.core.metadata.ClassMetaData target = fmd.typeMetaData;
					if (target == null) {
						// Without target metadata, a positive typeCode is mapped through its
						// simple name to a Class, and otherwise category 6 uses fmd.type directly.
						// Anything else cannot be followed and is reported.
						if (fmd.typeCode > 0)
							result = com.valvirel.core.metadata.MDStaticUtils.toSimpleClass(com.valvirel.core.metadata.MDStaticUtils.toSimpleName(fmd.typeCode));
						else if (fmd.category == 6)
							result = fmd.type;
						else
							parser.reportError(new RecognitionException("Field \"" + fieldNode.getLabel() + "\" is not a reference or simple type. {" + fieldNode + "}"));
					}
					else {
						result = target;
					}
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Class wrappers for primitive and common types, each obtained from ClassHelper.FromType.
	/// objectType is what handleParameterDefinition compares against by reference, and unit64Type
	/// wraps ulong.
	/// </summary>
	public OpenAccess.Reflect.Class booleanType() {
		return ClassHelper.FromType(typeof(bool));
	}
	
	public OpenAccess.Reflect.Class int64Type() {
		return ClassHelper.FromType(typeof(long));
	}
	
	public OpenAccess.Reflect.Class doubleType() {
		return ClassHelper.FromType(typeof(double));
	}
	
	public OpenAccess.Reflect.Class floatType() {
		return ClassHelper.FromType(typeof(float));
	}
	
	public OpenAccess.Reflect.Class charType() {
		return ClassHelper.FromType(typeof(char));
	}
	
	public OpenAccess.Reflect.Class stringType() {
		return ClassHelper.FromType(typeof(string));
	}
	
	public OpenAccess.Reflect.Class dateTimeType() {
		return ClassHelper.FromType(typeof(DateTime));
	}
	
	public OpenAccess.Reflect.Class objectType() {
		return ClassHelper.FromType(typeof(object));
	}
	
	public OpenAccess.Reflect.Class sbyteType() {
		return ClassHelper.FromType(typeof(sbyte));
	}
	
	public OpenAccess.Reflect.Class byteType() {
		return ClassHelper.FromType(typeof(byte));
	}
	
	public OpenAccess.Reflect.Class int16Type() {
		return ClassHelper.FromType(typeof(short));
	}
	
	public OpenAccess.Reflect.Class uint16Type() {
		return ClassHelper.FromType(typeof(ushort));
	}
	
	public OpenAccess.Reflect.Class int32Type() {
		return ClassHelper.FromType(typeof(int));
	}
	
	public OpenAccess.Reflect.Class uint32Type() {
		return ClassHelper.FromType(typeof(uint));
	}
	
	public OpenAccess.Reflect.Class unit64Type() {
		return ClassHelper.FromType(typeof(ulong));
	}
	
	public OpenAccess.Reflect.Class decimalType() {
		return ClassHelper.FromType(typeof(decimal));
	}
	
	/// <summary>
	/// Entry point: parses query's filter text and fills queryParser with imports, variables,
	/// parameters, filter, result, grouping and orderings, and may mark query unique. The stages
	/// run in a fixed order because each needs the previous one's output: parse, collect
	/// declarations, resolve the class, type the tree, build variable and parameter nodes, then
	/// build the filter. After each stage a non-empty errors list becomes one exception, which is
	/// thrown, so later stages only see a tree that passed the earlier ones.
	/// </summary>
	public static void parseOQL(com.valvirel.core.jdo.query.QueryParser queryParser, com.valvirel.core.jdo.QueryDetails query) {
		// The whole filter string is lexed, and nothing outside query.getFilter() is read.
		OQLLexer lexer = new OQLLexer(new CharBuffer(new System.IO.StringReader(query.getFilter())));
		OQLParser parser = new OQLParser(lexer);
		// Nodes are created as OQLAST so each can carry an OqlType; the casts to OQLAST further
		// down depend on this.
		parser.setASTNodeClass("OpenAccess.RT.OQLAST");
		parser.setIgnoreInvalidDebugCalls(true);
		bool debug = query.getDebug();
		// Rules recover from RecognitionException themselves, so what reaches this catch is some
		// other ANTLRException, such as a token stream failure. It joins the same list.
		try {
			parser.queryProgram();
		}
		catch (ANTLRException ex) {
			parser.errors.add(ex);
		}
		// Stops before any walker runs if parsing reported anything, even when recovery still
		// produced a tree.
		if (parser.errors.size() > 0)
			throw parser.makeQueryException(parser.errors);
		// One tree serves all three walkers; each gets the same object.
		CommonAST tree = (CommonAST)parser.getAST();
		// The walker is given this parser instance, and its results are read from its fields once
		// its errors are checked.
		OQLVariablesWalker variablesWalker = new OQLVariablesWalker(parser);
		try {
			variablesWalker.queryProgram(tree);
		}
		catch (ANTLRException ex) {
			parser.errors.add(ex);
		}
		if (parser.errors.size() > 0)
			throw parser.makeQueryException(parser.errors);
		// Debug mode shows the tree in an ANTLR AST window before going on. Application.Run blocks
		// until the window closes, and if it throws, the frame is shown as a modal dialog instead.
		if (debug) {
			ASTFrame frame = new ASTFrame("OQL: " + query.getFilter(), tree);
			try {
				Application.Run(frame);
			}
			catch (Exception) {
				frame.ShowDialog();
			}
		}
		// Reads the first walker's results: imports map aliases to class names, variables map
		// names to their OQLAST nodes, and extentIterator names the variable that ranges over the
		// extent.
		com.valvirel.core.metadata.ModelMetaData jmd = queryParser.getModelMetaData();
		OQLMap imports = variablesWalker.imports;
		OQLMap variables = variablesWalker.variables;
		OQLMap extents = variablesWalker.extents;
		string extentIterator = variablesWalker.extentIterator;
		// Without a candidate class, the extent in the from clause decides the class, and a miss
		// is fatal with the extent name in the message.
		if (query.getCandidateClass() == null) {
			queryParser.setCmd(parser.getClassMetaDataForExtent(jmd, imports, variablesWalker.extentName, variablesWalker.extentClassName));
			if (queryParser.getCmd() == null)
				throw parser.queryEx("No class found for extent \"" + variablesWalker.extentName + "\".", null);
		}
		else {
			// With a candidate class the iterator is fixed to "this", and a new node is put under
			// that name so the lookup below finds one.
			queryParser.setCmd(jmd.getClassMetaData(query.getCandidateClass()));
			extentIterator = "this";
			variables.put("this", new OQLAST("this"));
		}
		// Imports become ImportNodes in value order, each naming a full class and with all set to
		// false.
		object[] importNames = imports.getValues();
		int importCount = parser.Length(importNames);
		com.valvirel.core.jdo.query.ImportNode[] importNodes = new com.valvirel.core.jdo.query.ImportNode[importCount];
		for (int i = 0; i < importCount; i++) {
			importNodes[i] = new com.valvirel.core.jdo.query.ImportNode();
			importNodes[i].name = (string)importNames[i];
			importNodes[i].all = false;
		}
		queryParser.setImports(importNodes);
		// The iterator variable is typed with the resolved class before typing starts, so paths
		// beginning at the iterator resolve against that class. This requires extentIterator to
		// name an entry in variables.
		OQLAST iterator = (OQLAST)variables.get(extentIterator);
		iterator.OqlType = queryParser.getCmd();
		// The types walker gets every map from the first walker plus the model metadata, and it
		// collects the parameters while typing the tree.
		OQLTypesWalker typesWalker = new OQLTypesWalker(parser);
		typesWalker.imports = imports;
		typesWalker.variables = variables;
		typesWalker.extents = extents;
		typesWalker.extentIterator = extentIterator;
		typesWalker.jmd = jmd;
		try {
			typesWalker.queryProgram(tree);
		}
		catch (ANTLRException ex) {
			parser.errors.add(ex);
		}
		if (parser.errors.size() > 0)
			throw parser.makeQueryException(parser.errors);
		OQLMap parameters = typesWalker.parameters;
		object[] variableNames = variables.getKeys();
		int variableCount = parser.Length(variableNames);
		// Variable nodes cover every variable except the iterator, so the array has one slot fewer
		// than there are keys; this requires the iterator name to be among the keys.
		com.valvirel.core.jdo.query.VarNode[] varNodes = new com.valvirel.core.jdo.query.VarNode[variableCount - 1];
		int varIndex = 0;
		for (int i = 0; i < variableCount; i++) {
			string name = (string)variableNames[i];
			if (!parser.Equals(extentIterator, name)) {
				varNodes[varIndex] = new com.valvirel.core.jdo.query.VarNode();
				OQLAST variable = (OQLAST)variables.get(name);
				// A variable's type is the metadata's qualified name when it is typed by class
				// metadata. Any other type is cast to Class, so every variable must end typing
				// with one of the two.
				if (parser.isClassMetaData(variable.OqlType))
					varNodes[varIndex].setType(((com.valvirel.core.metadata.ClassMetaData)variable.OqlType).qname);
				else
					varNodes[varIndex].setType(((OpenAccess.Reflect.Class)variable.OqlType).getName());
				varNodes[varIndex].setIdentifier(name);
				varIndex++;
			}
		}
		queryParser.setVars(varNodes);
		// Parameters come back keyed by number. Each one is reported to the query and placed in
		// the array by its number.
		object[] paramDefinitions = parameters.getValues();
		int paramCount = parser.Length(paramDefinitions);
		com.valvirel.core.jdo.query.ParamNode[] paramNodes = new com.valvirel.core.jdo.query.ParamNode[paramCount];
		for (int i = 0; i < paramCount; i++) {
			OQLParameterDefinition definition = (OQLParameterDefinition)paramDefinitions[i];
			string name = definition.getName();
			string className = definition.getClassName();
			bool washRequired = definition.getWashRequired();
			// -1 is passed as the first argument for every parameter; the class name, name and
			// wash flag come from the definition.
			query.parameterParsed(-1, className, name, washRequired);
			// Numbers are one-based text, so "1" lands in slot 0. The numbers must run from 1 to
			// the parameter count for every slot to be filled.
			int index = parser.ParseInt(definition.number) - 1;
			paramNodes[index] = new com.valvirel.core.jdo.query.ParamNode(washRequired);
			paramNodes[index].setType(className);
			paramNodes[index].setIdentifier(name);
		}
		queryParser.setParams(paramNodes);
		// The last walker returns the filter and leaves projection, grouping, orderings and the
		// unique flag in its fields, which are read only after its errors are checked.
		OQLFilterWalker filterWalker = new OQLFilterWalker(parser);
		filterWalker.extentIterator = extentIterator;
		try {
			queryParser.setFilter(filterWalker.queryProgram(tree));
		}
		catch (ANTLRException ex) {
			parser.errors.add(ex);
		}
		if (parser.errors.size() > 0)
			throw parser.makeQueryException(parser.errors);
		// A unique result is passed on as setUnique(1); otherwise the query's flag is left as it
		// was.
		if (filterWalker.isUnique)
			query.setUnique(1);
		queryParser.setResult(filterWalker.projection);
		queryParser.setGrouping(filterWalker.groupby);
		queryParser.setOrders(filterWalker.orderings);
	}
	
	/// <summary>
	/// Builds the exception for a query problem without throwing it. message must be a string, and
	/// helper carries further errors when there are several.
	/// </summary>
	private Exception queryEx(object message, OpenAccess.SPI.Util.QueryExceptionHelper helper) {
		return BindingSupportImpl.Instance.query((string)message, helper);
	}
	
	/// <summary>
	/// Error classifiers for makeOneQueryException; each is a plain is test.
	/// </summary>
	private static bool isNoViableAltException(object o) {
		return o is NoViableAltException;
	}
	
	private static bool isMismatchedTokenException(object o) {
		return o is MismatchedTokenException;
	}
	
	private static bool isANTLRException(object o) {
		return o is ANTLRException;
	}
	
	private static bool isString(object o) {
		return o is string;
	}
	
	/// <summary>
	/// Converts one collected error into an exception with helper attached. Branches are tried in
	/// order. A string becomes the message. An exception from walking a tree (fileName
	/// "&lt;AST&gt;") gives a not-implemented message for NoViableAlt, or its own message for a
	/// mismatch. A token-stream mismatch with token text longer than one character gets a
	/// reserved-word hint. Any other ANTLRException uses its ToString, and anything else gives
	/// null.
	/// </summary>
	private Exception makeOneQueryException(object error, OpenAccess.SPI.Util.QueryExceptionHelper helper) {
		Exception result = null;
		if (isString(error)) {
			result = queryEx(error, helper);
		}
		else if (isNoViableAltException(error) && Equals("<AST>", ((RecognitionException)error).fileName)) {
			string message = "Keyword \"" + ((NoViableAltException)error).node.getText() + "\" is not implemented yet.";
			result = queryEx(message, helper);
		}
		else if (isMismatchedTokenException(error) && Equals("<AST>", ((RecognitionException)error).fileName)) {
			result = queryEx(((RecognitionException)error).Message, helper);
		}
		else if (error is MismatchedTokenException && ((MismatchedTokenException)error).tokenText != null && ((MismatchedTokenException)error).tokenText.Length > 1) {
			// For example, a keyword such as select where a name is expected yields the usual
			// mismatch text followed by ("select" is a reserved word.). One-character tokens such
			// as a comma skip this branch.
			string message = error.ToString() + " (\"" + ((MismatchedTokenException)error).tokenText + "\" is a reserved word.)";
			result = queryEx(message, helper);
		}
		else if (error is ANTLRException) {
			result = queryEx(error.ToString(), helper);
		}
		return result;
	}
	
	/// <summary>
	/// Turns the whole error list into one exception, with the first error becoming the exception
	/// returned. When there are more, slots 0 to count-2 of the array are overwritten with
	/// converted forms of errors 1 to count-1, and the array goes into a QueryExceptionHelper
	/// attached to the first. With three errors e0, e1 and e2, slots 0 and 1 hold exceptions made
	/// from e1 and e2, and e0 carries the helper. An empty list gives null.
	/// </summary>
	private Exception makeQueryException(OQLList errorList) {
		int count = errorList.size();
		if (count == 0)
			return null;
		OpenAccess.SPI.Util.QueryExceptionHelper helper = null;
		// The list is copied into an array first, so the slots can be overwritten below without
		// touching errors itself.
		Exception[] exceptions = (Exception[])errorList.toArray(new Exception[count]);
		object first = exceptions[0];
		if (count > 1) {
			for (int i = 0; i < count - 1; i++) {
				if (first == null)
					first = exceptions[i];
				else
					exceptions[i] = makeOneQueryException(exceptions[i + 1], null);
			}
			helper = new OpenAccess.SPI.Util.QueryExceptionHelper(exceptions);
		}
		return makeOneQueryException(first, helper);
	}

	/// <summary>
	/// Shared error list for the parse and every later stage run by parseOQL. It holds exceptions
	/// and strings in the order they were reported.
	/// </summary>
	internal OQLList  errors = new OQLList();
			
	/// <summary>
	/// Every constructor calls this. It installs the token names used in error messages and
	/// prepares the AST factory.
	/// </summary>
	protected void initialize() {
		tokenNames = tokenNames_;
		initializeFactory();
	}
	
	
	/// <summary>
	/// The constructors taking k are protected and allow another lookahead depth. The public ones
	/// fix it at 3, which the rules' LA(1) to LA(3) tests need.
	/// </summary>
	protected OQLParser(TokenBuffer tokenBuf, int k) : base(tokenBuf,k) {
		initialize();
	}
	
	public OQLParser(TokenBuffer tokenBuf) : this(tokenBuf,3) {
	}
	
	protected OQLParser(TokenStream lexer, int k) : base(lexer,k) {
		initialize();
	}
	
	public OQLParser(TokenStream lexer) : this(lexer,3) {
	}
	
	/// <summary>
	/// Shares input state with another parser; lookahead is 3 here too.
	/// </summary>
	public OQLParser(ParserSharedInputState state) : base(state,3) {
		initialize();
	}

	/// <summary>
	/// Start rule: any number of declarations, each closed by a semicolon, then one query, an
	/// optional trailing semicolon and end of input. Each semicolon becomes the root over
	/// everything built so far. One declaration therefore gives SEMIC(declaration, query), and with
	/// none the result is just the query tree.
	/// </summary>
	public void queryProgram() //throws RecognitionException, TokenStreamException
{
		// Every rule below follows this layout: clear returnAST, build into a local ASTPair, and
		// publish the result in returnAST at the end. Tree building sits behind guessing checks,
		// so nothing is attached while expr tests a syntactic predicate.
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST queryProgram_AST = null;
		
		try {      // for error handling
			{
				// A declaration is recognised by its first keyword alone: import, define or
				// undefine.
				while (LA(1)==LITERAL_import||LA(1)==LITERAL_define||LA(1)==LITERAL_undefine) {
					declaration();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					antlr.collections.AST tmp1_AST = null;
					tmp1_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp1_AST);
					match(TOK_SEMIC);
				}
				query();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				{
				// After the query only one semicolon or end of input (type 1) may follow; anything
				// else is a syntax error.
				switch ( LA(1) )
				{
				case TOK_SEMIC:	 
					{
					match(TOK_SEMIC);
					break; 
					}
				case 1:	 
					{
					break; 
					}
				default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
				 }
				}
				match(Token.EOF_TYPE);
			}
			queryProgram_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			// Recovery used by every rule. Outside guessing, the error is recorded, the offending
			// token is skipped, and tokens are consumed until one in the rule's recovery set (here
			// tokenSet_0_), so parsing can go on and collect more errors. Inside a syntactic
			// predicate the exception is rethrown, so the predicate simply fails.
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_0_);
			}
			else
			{
				throw;
			}
		}
		returnAST = queryProgram_AST;
	}
	
	/// <summary>
	/// One declaration. define is split by its second token: an identifier or query gives a named
	/// query definition, extent gives an extent definition, and any other second token is an error.
	/// </summary>
	public void declaration() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST declaration_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_define:	 
				{
				{
				if ((LA(1)==LITERAL_define) && ((LA(2)==Identifier) || (LA(2)==LITERAL_query))) {
					defineQuery();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					declaration_AST = (antlr.collections.AST)currentAST.root;
				}
				else if ((LA(1)==LITERAL_define) && (LA(2)==LITERAL_extent)) {
					extentDefinition();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					declaration_AST = (antlr.collections.AST)currentAST.root;
				}
				else {
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				break; 
				}
			case LITERAL_import:	 
				{
				importQuery();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				declaration_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_undefine:	 
				{
				undefineQuery();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				declaration_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_1_);
			}
			else
			{
				throw;
			}
		}
		returnAST = declaration_AST;
	}
	
	/// <summary>
	/// The query proper: an expression, a select statement or a bare where clause. The first token
	/// alone decides, so select and where at this point are never parsed as expressions.
	/// </summary>
	public void query() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST query_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case TOK_TIMESTAMP_LITERAL:
			case TOK_LPAREN:
			case TOK_PLUS:
			case TOK_MINUS:
			case TOK_DOLLAR:
			case TOK_NOT:
			case TOK_ABS:
			case TOK_UNSIGNED_INTEGER:
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			case TOK_EXACT_NUMERIC_LITERAL:
			case TOK_DATE_LITERAL:
			case TOK_TIME_LITERAL:
			case CharLiteral:
			case StringLiteral:
			case Identifier:
			case LITERAL_for:
			case LITERAL_distinct:
			case LITERAL_forall:
			case LITERAL_exists:
			case LITERAL_listtoset:
			case LITERAL_element:
			case LITERAL_flatten:
			case LITERAL_first:
			case LITERAL_last:
			case LITERAL_unique:
			case LITERAL_sum:
			case LITERAL_min:
			case LITERAL_max:
			case LITERAL_avg:
			case LITERAL_count:
			case LITERAL_is_undefined:
			case LITERAL_is_defined:
			case LITERAL_struct:
			case LITERAL_array:
			case LITERAL_set:
			case LITERAL_bag:
			case LITERAL_list:
			case LITERAL_nil:
			case LITERAL_undefined:
			case LITERAL_true:
			case LITERAL_false:
				{
				expr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				query_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_select:
				{
				selectExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				query_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_where:
				{
				whereClause();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				query_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_2_);
			}
			else
			{
				throw;
			}
		}
		returnAST = query_AST;
	}
	
	/// <summary>
	/// define [query] name [(type name, ...)] as query. The define node is the root. The optional
	/// query keyword, the name, each parameter's type and name, and the body query follow as flat
	/// children, because parentheses, commas and as are not kept. So define q(long n) as select ...
	/// gives define(q, long, n, select(...)).
	/// </summary>
	public void defineQuery() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST defineQuery_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp2_AST = null;
			tmp2_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp2_AST);
			match(LITERAL_define);
			{
			switch ( LA(1) )
			{
			case LITERAL_query:	 
				{
				antlr.collections.AST tmp3_AST = null;
				tmp3_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp3_AST);
				match(LITERAL_query);
				break; 
				}
			case Identifier:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			labelIdentifier();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{
			// Without a parameter list the next token must be as.
			switch ( LA(1) )
			{
			case TOK_LPAREN:	 
				{
				match(TOK_LPAREN);
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				{    // ( ... )*
				for (;;)
				{
					if ((LA(1)==TOK_COMMA))
					{
						match(TOK_COMMA);
						type();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
						labelIdentifier();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else
					{
						break;
					}
					
				}
				} // ( ... )*
				match(TOK_RPAREN);
				break; 
				}
			case LITERAL_as:	 
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			match(LITERAL_as);
			query();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			defineQuery_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_1_);
			}
			else
			{
				throw;
			}
		}
		returnAST = defineQuery_AST;
	}
	
	/// <summary>
	/// import path [as alias]. A dotted path goes through importIdentifier and a single name
	/// through labelIdentifier. The alias subtree, if any, follows the path, as in import(DOT(a,
	/// b), as(c)).
	/// </summary>
	public void importQuery() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST importQuery_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp6_AST = null;
			tmp6_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp6_AST);
			match(LITERAL_import);
			{
			switch ( LA(1) )
			{
			case Identifier:
				{
				// The second token decides the form: a dot means a dotted path, while a semicolon
				// or as means the path is a single name.
				switch ( LA(2) )
				{
				case TOK_DOT:
					{
					importIdentifier();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					break; 
					}
				case TOK_SEMIC:
				case LITERAL_as:
					{
					labelIdentifier();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					break; 
					}
				default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
				 }
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			{
			switch ( LA(1) )
			{
			case LITERAL_as:	 
				{
				importAs();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break; 
				}
			case TOK_SEMIC:	 
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			importQuery_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_1_);
			}
			else
			{
				throw;
			}
		}
		returnAST = importQuery_AST;
	}
	
	/// <summary>
	/// undefine [query] name, giving undefine with the optional query keyword and the name as its
	/// children.
	/// </summary>
	public void undefineQuery() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST undefineQuery_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp8_AST = null;
			tmp8_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp8_AST);
			match(LITERAL_undefine);
			{
			switch ( LA(1) )
			{
			case LITERAL_query:	 
				{
				antlr.collections.AST tmp9_AST = null;
				tmp9_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp9_AST);
				match(LITERAL_query);
				break; 
				}
			case Identifier:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			labelIdentifier();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			undefineQuery_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_1_);
			}
			else
			{
				throw;
			}
		}
		returnAST = undefineQuery_AST;
	}
	
	/// <summary>
	/// define extent name for class. Only extent is kept, as root, and define and for are matched
	/// but dropped, giving extent(name, class).
	/// </summary>
	public void extentDefinition() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST extentDefinition_AST = null;
		
		try {      // for error handling
			match(LITERAL_define);
			antlr.collections.AST tmp11_AST = null;
			tmp11_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp11_AST);
			match(LITERAL_extent);
			labelIdentifier();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			match(LITERAL_for);
			{
			// Two tokens decide: an identifier followed by a dot is a dotted class name, and an
			// identifier followed by a semicolon is a single name. A single name followed by
			// anything else is an error.
			if ((LA(1)==Identifier) && (LA(2)==TOK_DOT)) {
				importIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
			}
			else if ((LA(1)==Identifier) && (LA(2)==TOK_SEMIC)) {
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			extentDefinition_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_1_);
			}
			else
			{
				throw;
			}
		}
		returnAST = extentDefinition_AST;
	}
	
	/// <summary>
	/// A dotted name of at least two parts. Each dot becomes the root over what came before, so
	/// a.b.c gives DOT(DOT(a, b), c).
	/// </summary>
	public void importIdentifier() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST importIdentifier_AST = null;
		
		try {      // for error handling
			labelIdentifier();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )+
			int _cnt362=0;
			for (;;)
			{
				if ((LA(1)==TOK_DOT))
				{
					{
					antlr.collections.AST tmp13_AST = null;
					tmp13_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp13_AST);
					match(TOK_DOT);
					labelIdentifier();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					}
				}
				else
				{
					// _cnt362 counts the dots matched. Leaving the loop with zero dots is an
					// error, so a single name without a dot is rejected by this rule.
					if (_cnt362 >= 1) { break; } else { throw new NoViableAltException(LT(1), getFilename()); }
				}
				
				_cnt362++;
			}
			}    // ( ... )+
			importIdentifier_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_3_);
			}
			else
			{
				throw;
			}
		}
		returnAST = importIdentifier_AST;
	}
	
	/// <summary>
	/// One identifier as a leaf node. It is used for every name in the grammar, with recovery set
	/// tokenSet_4_.
	/// </summary>
	public void labelIdentifier() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST labelIdentifier_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp15_AST = null;
			tmp15_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp15_AST);
			match(Identifier);
			labelIdentifier_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_4_);
			}
			else
			{
				throw;
			}
		}
		returnAST = labelIdentifier_AST;
	}
	
	/// <summary>
	/// as alias, giving as(alias).
	/// </summary>
	public void importAs() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST importAs_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp16_AST = null;
			tmp16_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp16_AST);
			match(LITERAL_as);
			labelIdentifier();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			importAs_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_1_);
			}
			else
			{
				throw;
			}
		}
		returnAST = importAs_AST;
	}
	
	/// <summary>
	/// A type name. Integral types are an optional unsigned followed by short, long or long long.
	/// Collection types keep their angle brackets as nodes, and enum accepts an optional qualifier
	/// with its dot. The result is a flat run of sibling nodes without a common root; unsigned
	/// long, for example, gives two siblings.
	/// </summary>
	public void type() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST type_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_unsigned:
			case LITERAL_short:
			case LITERAL_long:
				{
				{
				switch ( LA(1) )
				{
				case LITERAL_unsigned:	 
					{
					antlr.collections.AST tmp17_AST = null;
					tmp17_AST = astFactory.create(LT(1));
					astFactory.addASTChild(currentAST, tmp17_AST);
					match(LITERAL_unsigned);
					break; 
					}
				case LITERAL_short:
				case LITERAL_long:
					{
					break; 
					}
				default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
				 }
				}
				{
				switch ( LA(1) )
				{
				case LITERAL_short:	 
					{
					antlr.collections.AST tmp18_AST = null;
					tmp18_AST = astFactory.create(LT(1));
					astFactory.addASTChild(currentAST, tmp18_AST);
					match(LITERAL_short);
					break; 
					}
				case LITERAL_long:	 
					{
					{
					// Two long tokens in a row make one long long type. A single long must be
					// followed by a token in tokenSet_5_, the same set used to resynchronise after
					// a type.
					if ((LA(1)==LITERAL_long) && (LA(2)==LITERAL_long)) {
						antlr.collections.AST tmp19_AST = null;
						tmp19_AST = astFactory.create(LT(1));
						astFactory.addASTChild(currentAST, tmp19_AST);
						match(LITERAL_long);
						antlr.collections.AST tmp20_AST = null;
						tmp20_AST = astFactory.create(LT(1));
						astFactory.addASTChild(currentAST, tmp20_AST);
						match(LITERAL_long);
					}
					else if ((LA(1)==LITERAL_long) && (tokenSet_5_.member(LA(2)))) {
						antlr.collections.AST tmp21_AST = null;
						tmp21_AST = astFactory.create(LT(1));
						astFactory.addASTChild(currentAST, tmp21_AST);
						match(LITERAL_long);
					}
					else {
						throw new NoViableAltException(LT(1), getFilename());
					}
					
					}
					break; 
					}
				default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
				 }
				}
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_float:
				{
				antlr.collections.AST tmp22_AST = null;
				tmp22_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp22_AST);
				match(LITERAL_float);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_double:
				{
				antlr.collections.AST tmp23_AST = null;
				tmp23_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp23_AST);
				match(LITERAL_double);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_char:
				{
				antlr.collections.AST tmp24_AST = null;
				tmp24_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp24_AST);
				match(LITERAL_char);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_string:
				{
				antlr.collections.AST tmp25_AST = null;
				tmp25_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp25_AST);
				match(LITERAL_string);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_boolean:
				{
				antlr.collections.AST tmp26_AST = null;
				tmp26_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp26_AST);
				match(LITERAL_boolean);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_octet:
				{
				antlr.collections.AST tmp27_AST = null;
				tmp27_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp27_AST);
				match(LITERAL_octet);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_enum:
				{
				antlr.collections.AST tmp28_AST = null;
				tmp28_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp28_AST);
				match(LITERAL_enum);
				{
				// enum T.x form: the qualifier, the dot and the name are all kept as siblings
				// after enum.
				if ((LA(1)==Identifier) && (LA(2)==TOK_DOT))
				{
					typeIdentifier();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					antlr.collections.AST tmp29_AST = null;
					tmp29_AST = astFactory.create(LT(1));
					astFactory.addASTChild(currentAST, tmp29_AST);
					match(TOK_DOT);
				}
				else if ((LA(1)==Identifier) && (tokenSet_5_.member(LA(2)))) {
				}
				else {
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_date:
				{
				antlr.collections.AST tmp31_AST = null;
				tmp31_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp31_AST);
				match(LITERAL_date);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_time:
				{
				antlr.collections.AST tmp32_AST = null;
				tmp32_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp32_AST);
				match(LITERAL_time);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_interval:
				{
				antlr.collections.AST tmp33_AST = null;
				tmp33_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp33_AST);
				match(LITERAL_interval);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_timestamp:
				{
				antlr.collections.AST tmp34_AST = null;
				tmp34_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp34_AST);
				match(LITERAL_timestamp);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			// set<T> keeps both angle brackets, so set<long> gives the siblings set, <, long and
			// >; bag, list and array follow the same pattern.
			case LITERAL_set:
				{
				antlr.collections.AST tmp35_AST = null;
				tmp35_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp35_AST);
				match(LITERAL_set);
				antlr.collections.AST tmp36_AST = null;
				tmp36_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp36_AST);
				match(TOK_LT);
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp37_AST = null;
				tmp37_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp37_AST);
				match(TOK_GT);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_bag:
				{
				antlr.collections.AST tmp38_AST = null;
				tmp38_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp38_AST);
				match(LITERAL_bag);
				antlr.collections.AST tmp39_AST = null;
				tmp39_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp39_AST);
				match(TOK_LT);
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp40_AST = null;
				tmp40_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp40_AST);
				match(TOK_GT);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_list:
				{
				antlr.collections.AST tmp41_AST = null;
				tmp41_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp41_AST);
				match(LITERAL_list);
				antlr.collections.AST tmp42_AST = null;
				tmp42_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp42_AST);
				match(TOK_LT);
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp43_AST = null;
				tmp43_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp43_AST);
				match(TOK_GT);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_array:
				{
				antlr.collections.AST tmp44_AST = null;
				tmp44_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp44_AST);
				match(LITERAL_array);
				antlr.collections.AST tmp45_AST = null;
				tmp45_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp45_AST);
				match(TOK_LT);
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp46_AST = null;
				tmp46_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp46_AST);
				match(TOK_GT);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			// dictionary<K, V> keeps both brackets and the comma as well as both type subtrees.
			case LITERAL_dictionary:
				{
				antlr.collections.AST tmp47_AST = null;
				tmp47_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp47_AST);
				match(LITERAL_dictionary);
				antlr.collections.AST tmp48_AST = null;
				tmp48_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp48_AST);
				match(TOK_LT);
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp49_AST = null;
				tmp49_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp49_AST);
				match(TOK_COMMA);
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp50_AST = null;
				tmp50_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp50_AST);
				match(TOK_GT);
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			// Any other identifier is taken as a user type name.
			case Identifier:
				{
				typeIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				type_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_5_);
			}
			else
			{
				throw;
			}
		}
		returnAST = type_AST;
	}
	
	/// <summary>
	/// select [distinct] projections from iterators [where] [group by] [order by]. select is the
	/// root, and the clauses present follow as children in that order, each as its own subtree.
	/// </summary>
	public void selectExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST selectExpr_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp52_AST = null;
			tmp52_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp52_AST);
			match(LITERAL_select);
			{
			// distinct is also the start of the conversion distinct(...), so three tokens decide.
			// The first branch takes it as the select modifier when the tokens after it fit a
			// projection. The second branch leaves it for the projection when the same pattern
			// fits one position earlier.
			if ((LA(1)==LITERAL_distinct) && (tokenSet_6_.member(LA(2))) && (tokenSet_7_.member(LA(3))))
			{
				antlr.collections.AST tmp53_AST = null;
				tmp53_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp53_AST);
				match(LITERAL_distinct);
			}
			else if ((tokenSet_6_.member(LA(1))) && (tokenSet_7_.member(LA(2))) && (tokenSet_8_.member(LA(3)))) {
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			
			}
			projectionAttributes();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			fromClause();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{
			// Each optional clause is checked against the tokens that may legally follow it, so a
			// misspelled keyword is reported where it appears.
			switch ( LA(1) )
			{
			case LITERAL_where:	 
				{
				whereClause();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break; 
				}
			case LITERAL_group:
			case TOK_ORDER_BY:
			case TOK_SEMIC:
			case TOK_RPAREN:
			case EOF:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			{
			switch ( LA(1) )
			{
			case LITERAL_group:	 
				{
				groupClause();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break; 
				}
			case TOK_ORDER_BY:
			case TOK_SEMIC:
			case TOK_RPAREN:
			case EOF:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			{
			switch ( LA(1) )
			{
			case TOK_ORDER_BY:	 
				{
				orderClause();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break; 
				}
			case 1:
			case TOK_RPAREN:
			case TOK_SEMIC:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			selectExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_2_);
			}
			else
			{
				throw;
			}
		}
		returnAST = selectExpr_AST;
	}
	
	/// <summary>
	/// An expression, optionally preceded by a cast written as (type). A syntactic predicate
	/// decides whether ( type-or-dotted-name ) can be matched here. If it can, the cast is parsed
	/// and the rest becomes one or-expression, giving TYPE_CAST(type, expr). So (long) a + b gives
	/// TYPE_CAST(long, +(a, b)), with the cast covering the whole sum. Otherwise the text is an
	/// ordinary or-expression.
	/// </summary>
	public void expr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST expr_AST = null;
		antlr.Token  LPAREN1 = null;
		antlr.collections.AST LPAREN1_AST = null;
		antlr.collections.AST u_AST = null;
		antlr.collections.AST orExpr_AST = null;
		
		try {      // for error handling
			bool synPredMatched333 = false;
			if ((LA(1)==TOK_LPAREN) && (tokenSet_11_.member(LA(2))) && (tokenSet_12_.member(LA(3)))) {
				// Predicate: remember the position, enter guessing so no nodes are built and
				// errors are rethrown, and try the cast prefix. Then rewind and leave guessing,
				// whether or not it matched.
				int _m333 = mark();
				synPredMatched333 = true;
				inputState.guessing++;
				try {
					{
					match(TOK_LPAREN);
					typeOrImportIdentifier();
					match(TOK_RPAREN);
					}
				}
				catch (RecognitionException)
				{
					synPredMatched333 = false;
				}
				rewind(_m333);
				inputState.guessing--;
			}
			if ( synPredMatched333 ) {
				{ // ( ... )+
				int _cnt336=0;
				// Cast prefixes are consumed in a loop that reuses the predicate's three-token
				// entry test, and at least one must match.
				for (;;)
				{
					if ((LA(1)==TOK_LPAREN) && (tokenSet_11_.member(LA(2))) && (tokenSet_12_.member(LA(3))))
					{
						LPAREN1 = LT(1);
						LPAREN1_AST = astFactory.create(LPAREN1);
						match(TOK_LPAREN);
						typeOrImportIdentifier();
						if (0 == inputState.guessing)
						{
							u_AST = (antlr.collections.AST)returnAST;
						}
						match(TOK_RPAREN);
					}
					else
					{
						if (_cnt336 >= 1) { break; } else { throw new NoViableAltException(LT(1), getFilename()); }
					}
					
					_cnt336++;
				}
				}    // ( ... )+
				orExpr();
				if (0 == inputState.guessing)
				{
					orExpr_AST = (antlr.collections.AST)returnAST;
				}
				if ( inputState.guessing==0 ) {
					expr_AST = (antlr.collections.AST)currentAST.root;
					// The cast node's children are the type subtree and the or-expression. The
					// node is built with make rather than through currentAST.
					expr_AST = (AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(TYPE_CAST,"TYPE_CAST")).add(u_AST).add(orExpr_AST));
					currentAST.root = expr_AST;
					if ( (null != expr_AST) && (null != expr_AST.getFirstChild()) )
						currentAST.child = expr_AST.getFirstChild();
					else
						currentAST.child = expr_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else if ((tokenSet_13_.member(LA(1))) && (tokenSet_14_.member(LA(2))) && (tokenSet_15_.member(LA(3)))) {
				// No cast: the or-expression's tree is used as it is.
				orExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				expr_AST = (antlr.collections.AST)currentAST.root;
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_16_);
			}
			else
			{
				throw;
			}
		}
		returnAST = expr_AST;
	}
	
	/// <summary>
	/// where expr, giving where(expr); query() also accepts this as a whole query.
	/// </summary>
	public void whereClause() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST whereClause_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp62_AST = null;
			tmp62_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp62_AST);
			match(LITERAL_where);
			expr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			whereClause_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_9_);
			}
			else
			{
				throw;
			}
		}
		returnAST = whereClause_AST;
	}
	
	/// <summary>
	/// Either * alone, or one or more projections separated by commas. Each comma becomes the root
	/// over everything before it, so p1, p2, p3 gives COMMA(COMMA(p1, p2), p3).
	/// </summary>
	public void projectionAttributes() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST projectionAttributes_AST = null;
		
		try {      // for error handling
			if ((LA(1)==TOK_STAR))
			{
				antlr.collections.AST tmp63_AST = null;
				tmp63_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp63_AST);
				match(TOK_STAR);
				projectionAttributes_AST = (antlr.collections.AST)currentAST.root;
			}
			else if ((tokenSet_13_.member(LA(1))))
			{
				projection();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				{    // ( ... )*
				for (;;)
				{
					if ((LA(1)==TOK_COMMA))
					{
						{
						antlr.collections.AST tmp64_AST = null;
						tmp64_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp64_AST);
						match(TOK_COMMA);
						projection();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
						}
					}
					else
					{
						break;
					}
					
				}
				}    // ( ... )*
				projectionAttributes_AST = (antlr.collections.AST)currentAST.root;
			}
			else
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_17_);
			}
			else
			{
				throw;
			}
		}
		returnAST = projectionAttributes_AST;
	}
	
	/// <summary>
	/// from followed by iterator definitions. Commas are dropped, so every ITERATOR_DEFINITION is a
	/// direct child of from.
	/// </summary>
	public void fromClause() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST fromClause_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp66_AST = null;
			tmp66_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp66_AST);
			match(LITERAL_from);
			iteratorDef();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_COMMA))
				{
					match(TOK_COMMA);
					iteratorDef();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			fromClause_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_18_);
			}
			else
			{
				throw;
			}
		}
		returnAST = fromClause_AST;
	}
	
	/// <summary>
	/// group by columns [having expr]. by and having are dropped, so a having condition is simply
	/// the next child after the column list: group(columns, condition).
	/// </summary>
	public void groupClause() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST groupClause_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp68_AST = null;
			tmp68_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp68_AST);
			match(LITERAL_group);
			match(LITERAL_by);
			groupColumn();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{
			switch ( LA(1) )
			{
			case LITERAL_having:	 
				{
				// having is matched without a node, and its expression is appended directly under
				// group.
				match(LITERAL_having);
				expr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break; 
				}
			case TOK_ORDER_BY:
			case TOK_SEMIC:
			case TOK_RPAREN:
			case EOF:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			groupClause_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_10_);
			}
			else
			{
				throw;
			}
		}
		returnAST = groupClause_AST;
	}
	
	/// <summary>
	/// TOK_ORDER_BY is matched as one token and becomes the root, with the sort criteria as direct
	/// children; commas are dropped.
	/// </summary>
	public void orderClause() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST orderClause_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp73_AST = null;
			tmp73_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp73_AST);
			match(TOK_ORDER_BY);
			sortCriterion();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_COMMA))
				{
					match(TOK_COMMA);
					sortCriterion();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			orderClause_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_2_);
			}
			else
			{
				throw;
			}
		}
		returnAST = orderClause_AST;
	}
	
	/// <summary>
	/// One entry of a from clause, always built as ITERATOR_DEFINITION(name, collection). Two
	/// spellings are accepted: x in expr, chosen when the second token is in, and expr [as] x. When
	/// the second form has no name, an Identifier node with text this is made, so from PersonExtent
	/// gives ITERATOR_DEFINITION(this, PersonExtent). This is the same name parseOQL uses when a
	/// candidate class is given.
	/// </summary>
	public void iteratorDef() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST iteratorDef_AST = null;
		antlr.collections.AST a_AST = null;
		antlr.collections.AST e_AST = null;
		antlr.collections.AST label_AST = null;
		
		try {      // for error handling
			if ((LA(1)==Identifier) && (LA(2)==LITERAL_in) && (tokenSet_13_.member(LA(3)))) {
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					a_AST = (antlr.collections.AST)returnAST;
				}
				match(LITERAL_in);
				expr();
				if (0 == inputState.guessing)
				{
					e_AST = (antlr.collections.AST)returnAST;
				}
				if ( inputState.guessing==0 ) {
					iteratorDef_AST = (antlr.collections.AST)currentAST.root;
					iteratorDef_AST = (AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(ITERATOR_DEFINITION,"ITERATOR_DEFINITION")).add(a_AST).add(e_AST));
					currentAST.root = iteratorDef_AST;
					if ( (null != iteratorDef_AST) && (null != iteratorDef_AST.getFirstChild()) )
						currentAST.child = iteratorDef_AST.getFirstChild();
					else
						currentAST.child = iteratorDef_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else if ((tokenSet_13_.member(LA(1))) && (tokenSet_19_.member(LA(2))) && (tokenSet_15_.member(LA(3)))) {
				expr();
				if (0 == inputState.guessing)
				{
					e_AST = (antlr.collections.AST)returnAST;
				}
				{
				// After the collection, an identifier or as starts the name. Otherwise the next
				// token must be in tokenSet_20_, the set this rule also recovers to.
				if ((LA(1)==Identifier) || (LA(1)==LITERAL_as))
				{
					{
					switch ( LA(1) )
					{
					case LITERAL_as:	 
						{
						match(LITERAL_as);
						break; 
						}
					case Identifier:
						{
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
					}
					labelIdentifier();
					if (0 == inputState.guessing)
					{
						label_AST = (antlr.collections.AST)returnAST;
					}
				}
				else if (!tokenSet_20_.member(LA(1)))
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				}
				if ( inputState.guessing==0 ) {
					iteratorDef_AST = (antlr.collections.AST)currentAST.root;
					
					if (null == label_AST) // no label stated in query we just use THIS
						label_AST = astFactory.create(Identifier,"this");
					
					iteratorDef_AST = (AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(ITERATOR_DEFINITION,"ITERATOR_DEFINITION")).add(label_AST).add(e_AST));
					currentAST.root = iteratorDef_AST;
					if ( (null != iteratorDef_AST) && (null != iteratorDef_AST.getFirstChild()) )
						currentAST.child = iteratorDef_AST.getFirstChild();
					else
						currentAST.child = iteratorDef_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_20_);
			}
			else
			{
				throw;
			}
		}
		returnAST = iteratorDef_AST;
	}
	
	/// <summary>
	/// An expression with an optional as alias. The as node is kept, and the expression, as and
	/// name are flat siblings without a common root.
	/// </summary>
	public void projection() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST projection_AST = null;
		
		try {      // for error handling
			expr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{
			switch ( LA(1) )
			{
			case LITERAL_as:	 
				{
				antlr.collections.AST tmp90_AST = null;
				tmp90_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp90_AST);
				match(LITERAL_as);
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break; 
				}
			case TOK_COMMA:
			case LITERAL_from:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			projection_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_21_);
			}
			else
			{
				throw;
			}
		}
		returnAST = projection_AST;
	}
	
	/// <summary>
	/// Group columns are a field list; this rule wraps it with the recovery set tokenSet_22_.
	/// </summary>
	public void groupColumn() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST groupColumn_AST = null;
		
		try {      // for error handling
			fieldList();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			groupColumn_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_22_);
			}
			else
			{
				throw;
			}
		}
		returnAST = groupColumn_AST;
	}
	
	/// <summary>
	/// Comma-separated expressions, each optionally labelled name:. For one labelled entry the
	/// colon is the root, so a: x gives COLON(a, x). Every later comma or colon becomes the root
	/// over everything built so far, so with several entries the tree nests to the left instead of
	/// holding one node per entry.
	/// </summary>
	public void fieldList() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST fieldList_AST = null;
		
		try {      // for error handling
			{
			// A label is recognised as an identifier followed by a colon. Otherwise the two tokens
			// are tested against tokenSet_13_ and tokenSet_23_, the same sets that guard an
			// unlabelled expression.
			if ((LA(1)==Identifier) && (LA(2)==TOK_COLON))
			{
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				antlr.collections.AST tmp91_AST = null;
				tmp91_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp91_AST);
				match(TOK_COLON);
			}
			else if (!(tokenSet_13_.member(LA(1)) && tokenSet_23_.member(LA(2))))
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			expr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_COMMA))
				{
					antlr.collections.AST tmp92_AST = null;
					tmp92_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp92_AST);
					match(TOK_COMMA);
					{
					if ((LA(1)==Identifier) && (LA(2)==TOK_COLON))
					{
						labelIdentifier();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
						antlr.collections.AST tmp93_AST = null;
						tmp93_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp93_AST);
						match(TOK_COLON);
					}
					else if (!(tokenSet_13_.member(LA(1)) && tokenSet_23_.member(LA(2))))
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					expr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			fieldList_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_22_);
			}
			else
			{
				throw;
			}
		}
		returnAST = fieldList_AST;
	}
	
	/// <summary>
	/// An expression optionally followed by asc or desc, kept as a sibling node after it. The
	/// criterion must then be followed by end of input, a closing parenthesis, a comma or a
	/// semicolon.
	/// </summary>
	public void sortCriterion() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST sortCriterion_AST = null;
		
		try {      // for error handling
			expr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{
			switch ( LA(1) )
			{
			case LITERAL_asc:	 
				{
				antlr.collections.AST tmp94_AST = null;
				tmp94_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp94_AST);
				match(LITERAL_asc);
				break; 
				}
			case LITERAL_desc:	 
				{
				antlr.collections.AST tmp95_AST = null;
				tmp95_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp95_AST);
				match(LITERAL_desc);
				break; 
				}
			case 1:
			case TOK_RPAREN:
			case TOK_COMMA:
			case TOK_SEMIC:
				{
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			sortCriterion_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_24_);
			}
			else
			{
				throw;
			}
		}
		returnAST = sortCriterion_AST;
	}
	
	/// <summary>
	/// Used inside a cast: an identifier followed by a dot is a dotted class name, and anything
	/// else is a type. Both expr's predicate and its cast loop call this rule.
	/// </summary>
	public void typeOrImportIdentifier() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST typeOrImportIdentifier_AST = null;
		
		try {      // for error handling
			if ((LA(1)==Identifier) && (LA(2)==TOK_DOT))
			{
				importIdentifier();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				typeOrImportIdentifier_AST = (antlr.collections.AST)currentAST.root;
			}
			else if ((tokenSet_11_.member(LA(1))) && (tokenSet_25_.member(LA(2)))) {
				type();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				typeOrImportIdentifier_AST = (antlr.collections.AST)currentAST.root;
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_26_);
			}
			else
			{
				throw;
			}
		}
		returnAST = typeOrImportIdentifier_AST;
	}
	
	/// <summary>
	/// Lowest precedence level: orelse-expressions joined by TOK_OR, left-associative, so a or b or
	/// c gives OR(OR(a, b), c). Precedence then rises through orelse, and, quantifiers, andthen,
	/// equality, relational, additive, multiplicative, in, unary, postfix and primary.
	/// </summary>
	public void orExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST orExpr_AST = null;
		
		try {      // for error handling
			orelseExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_OR))
				{
					{
					antlr.collections.AST tmp96_AST = null;
					tmp96_AST = astFactory.create(LT(1));
					// makeASTRoot puts the operator above the tree built so far, and the next
					// operand becomes its second child. This is what makes every binary level
					// below left-associative.
					astFactory.makeASTRoot(currentAST, tmp96_AST);
					match(TOK_OR);
					orelseExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			orExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_16_);
			}
			else
			{
				throw;
			}
		}
		returnAST = orExpr_AST;
	}
	
	/// <summary>
	/// andExpr operands joined by TOK_ORELSE, left-associative, binding tighter than TOK_OR.
	/// </summary>
	public void orelseExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST orelseExpr_AST = null;
		
		try {      // for error handling
			andExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_ORELSE))
				{
					{
					antlr.collections.AST tmp97_AST = null;
					tmp97_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp97_AST);
					match(TOK_ORELSE);
					andExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			orelseExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_27_);
			}
			else
			{
				throw;
			}
		}
		returnAST = orelseExpr_AST;
	}
	
	/// <summary>
	/// Quantifier-level operands joined by TOK_AND, left-associative.
	/// </summary>
	public void andExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST andExpr_AST = null;
		
		try {      // for error handling
			quantifierExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_AND))
				{
					{
					antlr.collections.AST tmp98_AST = null;
					tmp98_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp98_AST);
					match(TOK_AND);
					quantifierExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			andExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_28_);
			}
			else
			{
				throw;
			}
		}
		returnAST = andExpr_AST;
	}
	
	/// <summary>
	/// Quantifiers: for all x in c: p, forall x in c: p and exists x in c: p. Each builds FOR_ALL
	/// or EXISTS over ITERATOR_DEFINITION(x, c) and the predicate, and the colon is matched but not
	/// kept. The predicate is only an andthen-expression, so forall x in c: p and q parses as
	/// AND(FOR_ALL(..., p), q). Anything else falls through to a plain andthen-expression.
	/// </summary>
	public void quantifierExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST quantifierExpr_AST = null;
		antlr.collections.AST x_AST = null;
		antlr.collections.AST sc_AST = null;
		antlr.collections.AST andthenExpr1_AST = null;
		antlr.collections.AST y_AST = null;
		antlr.collections.AST sc2_AST = null;
		antlr.collections.AST andthenExpr2_AST = null;
		antlr.collections.AST z_AST = null;
		antlr.collections.AST sc3_AST = null;
		antlr.collections.AST andthenExpr3_AST = null;
		
		try {      // for error handling
			// for is matched and all is then required; any other token after for is a mismatch
			// error.
			if ((LA(1)==LITERAL_for)){
				match(LITERAL_for);
				match(LITERAL_all);
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					x_AST = (antlr.collections.AST)returnAST;
				}
				match(LITERAL_in);
				expr();
				if (0 == inputState.guessing)
				{
					sc_AST = (antlr.collections.AST)returnAST;
				}
				antlr.collections.AST tmp105_AST = null;
				tmp105_AST = astFactory.create(LT(1));
				match(TOK_COLON);
				andthenExpr();
				if (0 == inputState.guessing)
				{
					andthenExpr1_AST = (antlr.collections.AST)returnAST;
				}
				if ( inputState.guessing==0 ) {
					quantifierExpr_AST = (antlr.collections.AST)currentAST.root;
					quantifierExpr_AST = (AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(FOR_ALL,"forall")).add((AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(ITERATOR_DEFINITION,"ITERATOR_DEFINITION")).add(x_AST).add(sc_AST))).add(andthenExpr1_AST));
					currentAST.root = quantifierExpr_AST;
					if ( (null != quantifierExpr_AST) && (null != quantifierExpr_AST.getFirstChild()) )
						currentAST.child = quantifierExpr_AST.getFirstChild();
					else
						currentAST.child = quantifierExpr_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else if ((LA(1)==LITERAL_forall)){
				match(LITERAL_forall);
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					y_AST = (antlr.collections.AST)returnAST;
				}
				match(LITERAL_in);
				expr();
				if (0 == inputState.guessing)
				{
					sc2_AST = (antlr.collections.AST)returnAST;
				}
				antlr.collections.AST tmp111_AST = null;
				tmp111_AST = astFactory.create(LT(1));
				match(TOK_COLON);
				andthenExpr();
				if (0 == inputState.guessing)
				{
					andthenExpr2_AST = (antlr.collections.AST)returnAST;
				}
				if ( inputState.guessing==0 ) {
					quantifierExpr_AST = (antlr.collections.AST)currentAST.root;
					quantifierExpr_AST = (AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(FOR_ALL,"forall")).add((AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(ITERATOR_DEFINITION,"ITERATOR_DEFINITION")).add(y_AST).add(sc2_AST))).add(andthenExpr2_AST));
					currentAST.root = quantifierExpr_AST;
					if ( (null != quantifierExpr_AST) && (null != quantifierExpr_AST.getFirstChild()) )
						currentAST.child = quantifierExpr_AST.getFirstChild();
					else
						currentAST.child = quantifierExpr_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else if ((LA(1)==LITERAL_exists) && (LA(2)==Identifier) && (LA(3)==LITERAL_in)){
				// exists is a quantifier only when followed by a name and in. exists(query) is
				// left to collectionExpr further down through the last branch.
				match(LITERAL_exists);
				labelIdentifier();
				if (0 == inputState.guessing)
				{
					z_AST = (antlr.collections.AST)returnAST;
				}
				match(LITERAL_in);
				expr();
				if (0 == inputState.guessing)
				{
					sc3_AST = (antlr.collections.AST)returnAST;
				}
				antlr.collections.AST tmp117_AST = null;
				tmp117_AST = astFactory.create(LT(1));
				match(TOK_COLON);
				andthenExpr();
				if (0 == inputState.guessing)
				{
					andthenExpr3_AST = (antlr.collections.AST)returnAST;
				}
				if ( inputState.guessing==0 ) {
					quantifierExpr_AST = (antlr.collections.AST)currentAST.root;
					quantifierExpr_AST = (AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(EXISTS,"exists")).add((AST)astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(ITERATOR_DEFINITION,"ITERATOR_DEFINITION")).add(z_AST).add(sc3_AST))).add(andthenExpr3_AST));
					currentAST.root = quantifierExpr_AST;
					if ( (null != quantifierExpr_AST) && (null != quantifierExpr_AST.getFirstChild()) )
						currentAST.child = quantifierExpr_AST.getFirstChild();
					else
						currentAST.child = quantifierExpr_AST;
					currentAST.advanceChildToEnd();
				}
			}
			else if ((tokenSet_29_.member(LA(1))) && (tokenSet_30_.member(LA(2))) && (tokenSet_15_.member(LA(3)))) {
				andthenExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			quantifierExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_31_);
			}
			else
			{
				throw;
			}
		}
		returnAST = quantifierExpr_AST;
	}
	
	/// <summary>
	/// Equality expressions joined by TOK_ANDTHEN, left-associative.
	/// </summary>
	public void andthenExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST andthenExpr_AST = null;
		
		try {      // for error handling
			equalityExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_ANDTHEN))
				{
					{
					antlr.collections.AST tmp118_AST = null;
					tmp118_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp118_AST);
					match(TOK_ANDTHEN);
					equalityExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			andthenExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_31_);
			}
			else
			{
				throw;
			}
		}
		returnAST = andthenExpr_AST;
	}
	
	/// <summary>
	/// Comparisons by TOK_EQ and TOK_NE, like and not like, applied from left to right. An optional
	/// &lt;...&gt; modificator may follow the operator. The finished comparison is then appended
	/// under it, so name like &lt;m&gt; 'A*' gives COMPARISON_MODIFICATOR(m, like(name, 'A*')).
	/// After TOK_EQ or TOK_NE the right side may instead be all, any or some plus an operand, which
	/// wraps the comparison: a = any c gives any(=(a), c).
	/// </summary>
	public void equalityExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST equalityExpr_AST = null;
		antlr.collections.AST comparisonModificator4_AST = null;
		antlr.collections.AST comparisonModificator6_AST = null;
		antlr.collections.AST comparisonModificator7_AST = null;
		
		try {      // for error handling
			relationalExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_EQ) || (LA(1)==TOK_NE))
				{
					{
					switch ( LA(1) )
					{
					case TOK_EQ:	 
						{
						antlr.collections.AST tmp122_AST = null;
						tmp122_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp122_AST);
						match(TOK_EQ);
						break; 
						}
					case TOK_NE:	 
						{
						antlr.collections.AST tmp123_AST = null;
						tmp123_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp123_AST);
						match(TOK_NE);
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
					}
					{
					// A TOK_LT right after the operator always opens a modificator and is never
					// read as less-than.
					if ((LA(1)==TOK_LT))
					{
						comparisonModificator();
						if (0 == inputState.guessing)
						{
							comparisonModificator4_AST = (antlr.collections.AST)returnAST;
						}
					}
					else if (!tokenSet_32_.member(LA(1)))
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					{
					if ((tokenSet_29_.member(LA(1))))
					{
						relationalExpr();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
						if ( inputState.guessing==0 ) {
							equalityExpr_AST = (antlr.collections.AST)currentAST.root;
							
							// The modificator node is changed in place: the comparison becomes its
							// last child, and the modificator replaces it as the root of what has
							// been built.
							if (null != comparisonModificator4_AST) {
								comparisonModificator4_AST.addChild(equalityExpr_AST);
								equalityExpr_AST = comparisonModificator4_AST;
							}
							
							currentAST.root = equalityExpr_AST;
							if ( (null != equalityExpr_AST) && (null != equalityExpr_AST.getFirstChild()) )
								currentAST.child = equalityExpr_AST.getFirstChild();
							else
								currentAST.child = equalityExpr_AST;
							currentAST.advanceChildToEnd();
						}
					}
					else if ((LA(1)==LITERAL_all) || (LA(1)==LITERAL_any) || (LA(1)==LITERAL_some))
					{
						{
						switch ( LA(1) )
						{
						case LITERAL_all:	 
							{
							antlr.collections.AST tmp127_AST = null;
							tmp127_AST = astFactory.create(LT(1));
							astFactory.makeASTRoot(currentAST, tmp127_AST);
							match(LITERAL_all);
							break; 
							}
						case LITERAL_any:	 
							{
							antlr.collections.AST tmp128_AST = null;
							tmp128_AST = astFactory.create(LT(1));
							astFactory.makeASTRoot(currentAST, tmp128_AST);
							match(LITERAL_any);
							break; 
							}
						case LITERAL_some:	 
							{
							antlr.collections.AST tmp129_AST = null;
							tmp129_AST = astFactory.create(LT(1));
							astFactory.makeASTRoot(currentAST, tmp129_AST);
							match(LITERAL_some);
							break; 
							}
						default:
							{
								throw new NoViableAltException(LT(1), getFilename());
							}
						 }
						}
						relationalExpr();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
				}
				else if ((LA(1)==LITERAL_like))
				{
					antlr.collections.AST tmp130_AST = null;
					tmp130_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp130_AST);
					// like never offers all, any or some, so its right operand must be able to
					// start a relational expression.
					match(LITERAL_like);
					{
					if ((LA(1)==TOK_LT))
					{
						comparisonModificator();
						if (0 == inputState.guessing)
						{
							comparisonModificator6_AST = (antlr.collections.AST)returnAST;
							// In like and not like, the modificator is kept aside and later moved
							// on top of the comparison.
						}
					}
					else if (!tokenSet_29_.member(LA(1)))
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					relationalExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					if ( inputState.guessing==0 ) {
						equalityExpr_AST = (antlr.collections.AST)currentAST.root;
						
						if (null != comparisonModificator6_AST) {
							comparisonModificator6_AST.addChild(equalityExpr_AST);
							equalityExpr_AST = comparisonModificator6_AST;
						}
						
						currentAST.root = equalityExpr_AST;
						if ( (null != equalityExpr_AST) && (null != equalityExpr_AST.getFirstChild()) )
							currentAST.child = equalityExpr_AST.getFirstChild();
						else
							currentAST.child = equalityExpr_AST;
						currentAST.advanceChildToEnd();
					}
				}
				else if ((LA(1)==LITERAL_not_like))
				{
					antlr.collections.AST tmp132_AST = null;
					tmp132_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp132_AST);
					// LITERAL_not_like is one token and takes the same optional modificator as
					// like.
					match(LITERAL_not_like);
					{
					if ((LA(1)==TOK_LT))
					{
						comparisonModificator();
						if (0 == inputState.guessing)
						{
							comparisonModificator7_AST = (antlr.collections.AST)returnAST;
						}
					}
					else if (!tokenSet_29_.member(LA(1)))
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					relationalExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					if ( inputState.guessing==0 ) {
						equalityExpr_AST = (antlr.collections.AST)currentAST.root;
						
						if (null != comparisonModificator7_AST) {
							comparisonModificator7_AST.addChild(equalityExpr_AST);
							equalityExpr_AST = comparisonModificator7_AST;
						}
						
						currentAST.root = equalityExpr_AST;
						if ( (null != equalityExpr_AST) && (null != equalityExpr_AST.getFirstChild()) )
							currentAST.child = equalityExpr_AST.getFirstChild();
						else
							currentAST.child = equalityExpr_AST;
						currentAST.advanceChildToEnd();
					}
				}
				else
				{
					break;
				}
			}
			}    // ( ... )*
			equalityExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_33_);
			}
			else
			{
				throw;
			}
		}
		returnAST = equalityExpr_AST;
	}
	
	/// <summary>
	/// Comparisons by TOK_LT, TOK_GT, TOK_LE and TOK_GE over additive expressions, with the same
	/// optional modificator and all, any or some forms as equalityExpr. In a &lt; &lt;m&gt; b, the
	/// second TOK_LT starts the modificator.
	/// </summary>
	public void relationalExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST relationalExpr_AST = null;
		antlr.collections.AST comparisonModificator9_AST = null;
		
		try {      // for error handling
			additiveExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((tokenSet_34_.member(LA(1))))
				{
					{
					switch ( LA(1) )
					{
					case TOK_LT:	 
						{
						antlr.collections.AST tmp133_AST = null;
						tmp133_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp133_AST);
						match(TOK_LT);
						break; 
						}
					case TOK_GT:	 
						{
						antlr.collections.AST tmp134_AST = null;
						tmp134_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp134_AST);
						match(TOK_GT);
						break; 
						}
					case TOK_LE:	 
						{
						antlr.collections.AST tmp135_AST = null;
						tmp135_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp135_AST);
						match(TOK_LE);
						break; 
						}
					case TOK_GE:	 
						{
						antlr.collections.AST tmp136_AST = null;
						tmp136_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp136_AST);
						match(TOK_GE);
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
					}
					{
					if ((LA(1)==TOK_LT))
					{
						comparisonModificator();
						if (0 == inputState.guessing)
						{
							comparisonModificator9_AST = (antlr.collections.AST)returnAST;
						}
					}
					else if (!tokenSet_32_.member(LA(1)))
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					{
					if ((tokenSet_29_.member(LA(1))))
					{
						additiveExpr();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
						if ( inputState.guessing==0 ) {
							relationalExpr_AST = (antlr.collections.AST)currentAST.root;
							
							if (null != comparisonModificator9_AST) {
								comparisonModificator9_AST.addChild(relationalExpr_AST);
								relationalExpr_AST = comparisonModificator9_AST;
							}
							
							currentAST.root = relationalExpr_AST;
							if ( (null != relationalExpr_AST) && (null != relationalExpr_AST.getFirstChild()) )
								currentAST.child = relationalExpr_AST.getFirstChild();
							else
								currentAST.child = relationalExpr_AST;
							currentAST.advanceChildToEnd();
						}
					}
					else if ((LA(1)==LITERAL_all) || (LA(1)==LITERAL_any) || (LA(1)==LITERAL_some))
					{
						{
						switch ( LA(1) )
						{
						case LITERAL_all:	 
							{
							antlr.collections.AST tmp138_AST = null;
							tmp138_AST = astFactory.create(LT(1));
							astFactory.makeASTRoot(currentAST, tmp138_AST);
							match(LITERAL_all);
							break; 
							}
						case LITERAL_any:	 
							{
							antlr.collections.AST tmp139_AST = null;
							tmp139_AST = astFactory.create(LT(1));
							astFactory.makeASTRoot(currentAST, tmp139_AST);
							match(LITERAL_any);
							break; 
							}
						case LITERAL_some:	 
							{
							antlr.collections.AST tmp140_AST = null;
							tmp140_AST = astFactory.create(LT(1));
							astFactory.makeASTRoot(currentAST, tmp140_AST);
							match(LITERAL_some);
							break; 
							}
						default:
							{
								throw new NoViableAltException(LT(1), getFilename());
							}
						 }
						}
						additiveExpr();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			relationalExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_35_);
			}
			else
			{
				throw;
			}
		}
		returnAST = relationalExpr_AST;
	}
	
	/// <summary>
	/// &lt; identifiers &gt;, giving a COMPARISON_MODIFICATOR node with the identifier list as its
	/// child; the brackets are not kept.
	/// </summary>
	public void comparisonModificator() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST comparisonModificator_AST = null;
		antlr.Token  LT10 = null;
		antlr.collections.AST LT10_AST = null;
		antlr.collections.AST comparisonModificatorList_AST = null;
		antlr.Token  GT11 = null;
		antlr.collections.AST GT11_AST = null;
		
		try {      // for error handling
			LT10 = LT(1);
			LT10_AST = astFactory.create(LT10);
			match(TOK_LT);
			comparisonModificatorList();
			if (0 == inputState.guessing)
			{
				comparisonModificatorList_AST = returnAST;
			}
			GT11 = LT(1);
			GT11_AST = astFactory.create(GT11);
			match(TOK_GT);
			if ( inputState.guessing==0 ) {
				comparisonModificator_AST = (antlr.collections.AST)currentAST.root;
				// The new node is built with make outside currentAST, and currentAST is then
				// pointed at it.
				comparisonModificator_AST = (AST)astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(COMPARISON_MODIFICATOR,"COMPARISON_MODIFICATOR")).add(comparisonModificatorList_AST));
				currentAST.root = comparisonModificator_AST;
				if ( (null != comparisonModificator_AST) && (null != comparisonModificator_AST.getFirstChild()) )
					currentAST.child = comparisonModificator_AST.getFirstChild();
				else
					currentAST.child = comparisonModificator_AST;
				currentAST.advanceChildToEnd();
			}
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_32_);
			}
			else
			{
				throw;
			}
		}
		returnAST = comparisonModificator_AST;
	}
	
	/// <summary>
	/// Operands joined by TOK_PLUS, TOK_MINUS, union and except, all at one level and
	/// left-associative: a - b + c gives PLUS(MINUS(a, b), c).
	/// </summary>
	public void additiveExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST additiveExpr_AST = null;
		
		try {      // for error handling
			multiplicativeExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((tokenSet_36_.member(LA(1))))
				{
					{
					switch ( LA(1) )
					{
					case TOK_PLUS:	 
						{
						antlr.collections.AST tmp142_AST = null;
						tmp142_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp142_AST);
						match(TOK_PLUS);
						break; 
						}
					case TOK_MINUS:	 
						{
						antlr.collections.AST tmp143_AST = null;
						tmp143_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp143_AST);
						match(TOK_MINUS);
						break; 
						}
					case LITERAL_union:	 
						{
						antlr.collections.AST tmp144_AST = null;
						tmp144_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp144_AST);
						match(LITERAL_union);
						break; 
						}
					case LITERAL_except:	 
						{
						antlr.collections.AST tmp145_AST = null;
						tmp145_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp145_AST);
						match(LITERAL_except);
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
					}
					multiplicativeExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			additiveExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_37_);
			}
			else
			{
				throw;
			}
		}
		returnAST = additiveExpr_AST;
	}
	
	/// <summary>
	/// Zero or more identifiers, each new one becoming root over the previous one, so &lt;a b&gt;
	/// gives b(a).
	/// </summary>
	public void comparisonModificatorList() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST comparisonModificatorList_AST = null;
		
		try {      // for error handling
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==Identifier))
				{
					{
					antlr.collections.AST tmp146_AST = null;
					tmp146_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp146_AST);
					match(Identifier);
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			comparisonModificatorList_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_38_);
			}
			else
			{
				throw;
			}
		}
		returnAST = comparisonModificatorList_AST;
	}
	
	/// <summary>
	/// TOK_STAR, TOK_SLASH, mod and intersect at one level above additive, left-associative.
	/// </summary>
	public void multiplicativeExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST multiplicativeExpr_AST = null;
		
		try {      // for error handling
			inExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((tokenSet_39_.member(LA(1))))
				{
					{
					switch ( LA(1) )
					{
					case TOK_STAR:	 
						{
						antlr.collections.AST tmp147_AST = null;
						tmp147_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp147_AST);
						match(TOK_STAR);
						break; 
						}
					case TOK_SLASH:	 
						{
						antlr.collections.AST tmp148_AST = null;
						tmp148_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp148_AST);
						match(TOK_SLASH);
						break; 
						}
					case LITERAL_mod:	 
						{
						antlr.collections.AST tmp149_AST = null;
						tmp149_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp149_AST);
						match(LITERAL_mod);
						break; 
						}
					case LITERAL_intersect:	 
						{
						antlr.collections.AST tmp150_AST = null;
						tmp150_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp150_AST);
						match(LITERAL_intersect);
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
					}
					inExpr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			multiplicativeExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_40_);
			}
			else
			{
				throw;
			}
		}
		returnAST = multiplicativeExpr_AST;
	}
	
	/// <summary>
	/// An in test over unary expressions: x in s gives in(x, s).
	/// </summary>
	public void inExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST inExpr_AST = null;
		
		try {      // for error handling
			unaryExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{
			// This is not a loop, so at most one in is taken at this level. Without in, the next
			// token must be in the follow set tokenSet_41_.
			if ((LA(1)==LITERAL_in))
			{
				antlr.collections.AST tmp151_AST = null;
				tmp151_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp151_AST);
				match(LITERAL_in);
				unaryExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
			}
			else if (!tokenSet_41_.member(LA(1)))
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			inExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_41_);
			}
			else
			{
				throw;
			}
		}
		returnAST = inExpr_AST;
	}
	
	/// <summary>
	/// Any number of prefix operators among TOK_PLUS, TOK_MINUS, TOK_ABS and TOK_NOT, then a
	/// postfix expression. With one prefix the operator is the root over the operand, so -x gives
	/// MINUS(x).
	/// </summary>
	public void unaryExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST unaryExpr_AST = null;
		
		try {      // for error handling
			{    // ( ... )*
			for (;;)
			{
				if ((tokenSet_42_.member(LA(1))))
				{
					switch ( LA(1) )
					{
					case TOK_PLUS:
						{
						antlr.collections.AST tmp152_AST = null;
						tmp152_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp152_AST);
						match(TOK_PLUS);
						break; 
						}
					case TOK_MINUS:
						{
						antlr.collections.AST tmp153_AST = null;
						tmp153_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp153_AST);
						match(TOK_MINUS);
						break; 
						}
					case TOK_ABS:
						{
						antlr.collections.AST tmp154_AST = null;
						tmp154_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp154_AST);
						match(TOK_ABS);
						break; 
						}
					case TOK_NOT:
						{
						antlr.collections.AST tmp155_AST = null;
						tmp155_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp155_AST);
						match(TOK_NOT);
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
				}
				else
				{
					break;
				}
			}
			}    // ( ... )*
			postfixExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			unaryExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_43_);
			}
			else
			{
				throw;
			}
		}
		returnAST = unaryExpr_AST;
	}
	
	/// <summary>
	/// A primary followed by any number of [index] selectors and field steps. A step by TOK_DOT or
	/// TOK_INDIRECT becomes the root over what came before, with the name and any argument list as
	/// further children. So a.f(x) gives DOT(a, f, x) and a.b.c gives DOT(DOT(a, b), c). The square
	/// brackets are dropped, and the index tree is appended after what was built.
	/// </summary>
	public void postfixExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST postfixExpr_AST = null;
		
		try {      // for error handling
			primaryExpr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{    // ( ... )*
			for (;;)
			{
				if ((LA(1)==TOK_LBRACK))
				{
					match(TOK_LBRACK);
					index();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					match(TOK_RBRACK);
				}
				else if ((LA(1)==TOK_INDIRECT||LA(1)==TOK_DOT)) {
					{
					switch ( LA(1) )
					{
					case TOK_DOT:
						{
						antlr.collections.AST tmp156_AST = null;
						tmp156_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp156_AST);
						match(TOK_DOT);
						break; 
						}
					case TOK_INDIRECT:
						{
						antlr.collections.AST tmp157_AST = null;
						tmp157_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp157_AST);
						match(TOK_INDIRECT);
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
					}
					labelIdentifier();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					{
					if ((LA(1)==TOK_LPAREN))
					{
						argList();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else if (!tokenSet_44_.member(LA(1)))
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
				}
				else
				{
					break;
				}
				
			}
			}    // ( ... )*
			postfixExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_43_);
			}
			else
			{
				throw;
			}
		}
		returnAST = postfixExpr_AST;
	}
	
	/// <summary>
	/// Leaves and bracketed forms: $n, literals, a parenthesised query, keyword functions, struct
	/// and collection construction, and names. The default branch handles names by looking further
	/// ahead.
	/// </summary>
	public void primaryExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST primaryExpr_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			// $ must be followed by an unsigned integer, giving TOK_DOLLAR(n).
			case TOK_DOLLAR:
				{
				antlr.collections.AST tmp158_AST = null;
				tmp158_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp158_AST);
				match(TOK_DOLLAR);
				antlr.collections.AST tmp159_AST = null;
				tmp159_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp159_AST);
				match(TOK_UNSIGNED_INTEGER);
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case CharLiteral:
			case StringLiteral:
			case TOK_TIMESTAMP_LITERAL:
			case TOK_TIME_LITERAL:
			case TOK_DATE_LITERAL:
			case TOK_EXACT_NUMERIC_LITERAL:
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			case TOK_UNSIGNED_INTEGER:
			case LITERAL_nil:
			case LITERAL_undefined:
			case LITERAL_true:
			case LITERAL_false:
				{
				literal();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case TOK_LPAREN:
				{
				// The parentheses are dropped, and the inner query's tree takes their place.
				match(TOK_LPAREN);
				query();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				match(TOK_RPAREN);
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_distinct:
			case LITERAL_listtoset:
			case LITERAL_element:
			case LITERAL_flatten:
				{
				conversionExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_exists:
			case LITERAL_first:
			case LITERAL_last:
			case LITERAL_unique:
				{
				collectionExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_sum:
			case LITERAL_min:
			case LITERAL_max:
			case LITERAL_avg:
			case LITERAL_count:
				{
				aggregateExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_is_undefined:
			case LITERAL_is_defined:
				{
				undefinedExpr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_struct:
				{
				structConstruction();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_array:
			case LITERAL_set:
			case LITERAL_bag:
			case LITERAL_list:
				{
				collectionConstruction();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			default:
				// A name followed by ( and a token that can start an expression is parsed as
				// object construction, so f(x) takes this path. A name followed by () or by any
				// other token is a plain name with an optional argument list.
				if ((LA(1)==Identifier) && (LA(2)==TOK_LPAREN) && (tokenSet_13_.member(LA(3))))
				{
					objectConstruction();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				}
				else if ((LA(1)==Identifier) && (tokenSet_45_.member(LA(2))) && (tokenSet_46_.member(LA(3)))) {
					labelIdentifier();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					{
					if ((LA(1)==TOK_LPAREN))
					{
						argList();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else if (!tokenSet_44_.member(LA(1)))
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					}
					primaryExpr_AST = (antlr.collections.AST)currentAST.root;
				}
				else {
					throw new NoViableAltException(LT(1), getFilename());
				}
				break;
			}
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = primaryExpr_AST;
	}
	
	/// <summary>
	/// Inside brackets: one expression, a comma list giving COMMA roots, or a range i:j giving
	/// COLON(i, j).
	/// </summary>
	public void index() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST index_AST = null;
		
		try {      // for error handling
			expr();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			{
			switch ( LA(1) )
			{
			case TOK_COMMA:
				{
				{    // ( ... )+
				int _cnt460=0;
				for (;;)
				{
					if ((LA(1)==TOK_COMMA))
					{
						antlr.collections.AST tmp161_AST = null;
						tmp161_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp161_AST);
						match(TOK_COMMA);
						expr();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else
					{
						if (_cnt460 >= 1) { break; } else { throw new NoViableAltException(LT(1), getFilename()); }
					}
					
					_cnt460++;
				}
				}    // ( ... )+
				break; 
				}
			case TOK_RBRACK:
				{
				break; 
				}
			case TOK_COLON:
				{
				antlr.collections.AST tmp162_AST = null;
				tmp162_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp162_AST);
				match(TOK_COLON);
				expr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			}
			index_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_47_);
			}
			else
			{
				throw;
			}
		}
		returnAST = index_AST;
	}
	
	/// <summary>
	/// ( [expr {, expr}] ). The parentheses are dropped and commas become roots, so (x, y) gives
	/// COMMA(x, y), while () adds nothing.
	/// </summary>
	public void argList() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST argList_AST = null;
		
		try {      // for error handling
			match(TOK_LPAREN);
			{
			if ((tokenSet_13_.member(LA(1))))
			{
				expr();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				{    // ( ... )*
				for (;;)
				{
					if ((LA(1)==TOK_COMMA))
					{
						antlr.collections.AST tmp163_AST = null;
						tmp163_AST = astFactory.create(LT(1));
						astFactory.makeASTRoot(currentAST, tmp163_AST);
						match(TOK_COMMA);
						expr();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
					}
					else
					{
						break;
					}
					
				}
				}    // ( ... )*
			}
			else if ((LA(1)==TOK_RPAREN)) {
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			
			}
			match(TOK_RPAREN);
			argList_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = argList_AST;
	}
	
	/// <summary>
	/// listtoset, element, distinct or flatten applied to a parenthesised query, giving
	/// keyword(query); the parentheses are dropped.
	/// </summary>
	public void conversionExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST conversionExpr_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_listtoset:
				{
				antlr.collections.AST tmp167_AST = null;
				tmp167_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp167_AST);
				match(LITERAL_listtoset);
				break; 
				}
			case LITERAL_element:
				{
				antlr.collections.AST tmp168_AST = null;
				tmp168_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp168_AST);
				match(LITERAL_element);
				break; 
				}
			case LITERAL_distinct:
				{
				antlr.collections.AST tmp169_AST = null;
				tmp169_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp169_AST);
				match(LITERAL_distinct);
				break; 
				}
			case LITERAL_flatten:
				{
				antlr.collections.AST tmp170_AST = null;
				tmp170_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp170_AST);
				match(LITERAL_flatten);
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			match(TOK_LPAREN);
			query();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			match(TOK_RPAREN);
			conversionExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = conversionExpr_AST;
	}
	
	/// <summary>
	/// first, last, unique or exists applied to a parenthesised query, giving keyword(query).
	/// </summary>
	public void collectionExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST collectionExpr_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_first:
				{
				antlr.collections.AST tmp171_AST = null;
				tmp171_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp171_AST);
				match(LITERAL_first);
				break; 
				}
			case LITERAL_last:
				{
				antlr.collections.AST tmp172_AST = null;
				tmp172_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp172_AST);
				match(LITERAL_last);
				break; 
				}
			case LITERAL_unique:
				{
				antlr.collections.AST tmp173_AST = null;
				tmp173_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp173_AST);
				match(LITERAL_unique);
				break; 
				}
			case LITERAL_exists:
				{
				antlr.collections.AST tmp174_AST = null;
				tmp174_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp174_AST);
				match(LITERAL_exists);
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			match(TOK_LPAREN);
			query();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			match(TOK_RPAREN);
			collectionExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = collectionExpr_AST;
	}
	
	/// <summary>
	/// sum, min, max or avg of a parenthesised query, or count of a query or of *, giving
	/// keyword(query).
	/// </summary>
	public void aggregateExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST aggregateExpr_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_sum:
			case LITERAL_min:
			case LITERAL_max:
			case LITERAL_avg:
				{
				{
				switch ( LA(1) )
				{
				case LITERAL_sum:	 
					{
					antlr.collections.AST tmp175_AST = null;
					tmp175_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp175_AST);
					match(LITERAL_sum);
					break; 
					}
				case LITERAL_min:	 
					{
					antlr.collections.AST tmp176_AST = null;
					tmp176_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp176_AST);
					match(LITERAL_min);
					break; 
					}
				case LITERAL_max:	 
					{
					antlr.collections.AST tmp177_AST = null;
					tmp177_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp177_AST);
					match(LITERAL_max);
					break; 
					}
				case LITERAL_avg:	 
					{
					antlr.collections.AST tmp178_AST = null;
					tmp178_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp178_AST);
					match(LITERAL_avg);
					break; 
					}
				default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
				 }
				}
				match(TOK_LPAREN);
				query();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				match(TOK_RPAREN);
				break; 
				}
			case LITERAL_count:
				{
				antlr.collections.AST tmp180_AST = null;
				tmp180_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp180_AST);
				match(LITERAL_count);
				match(TOK_LPAREN);
				{
				// count's operand is either a query, when the token can start one (tokenSet_48_),
				// or a lone star kept as a node.
				if ((tokenSet_48_.member(LA(1))))
				{
					query();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else if ((LA(1)==TOK_STAR)) {
					antlr.collections.AST tmp183_AST = null;
					tmp183_AST = astFactory.create(LT(1));
					astFactory.addASTChild(currentAST, tmp183_AST);
					match(TOK_STAR);
				}
				else {
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				match(TOK_RPAREN);
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			aggregateExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = aggregateExpr_AST;
	}
	
	/// <summary>
	/// is_undefined or is_defined of a parenthesised query, giving keyword(query).
	/// </summary>
	public void undefinedExpr() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST undefinedExpr_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_is_undefined:
				{
				antlr.collections.AST tmp184_AST = null;
				tmp184_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp184_AST);
				match(LITERAL_is_undefined);
				break; 
				}
			case LITERAL_is_defined:
				{
				antlr.collections.AST tmp185_AST = null;
				tmp185_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp185_AST);
				match(LITERAL_is_defined);
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			match(TOK_LPAREN);
			query();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			match(TOK_RPAREN);
			undefinedExpr_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = undefinedExpr_AST;
	}
	
	/// <summary>
	/// A type name followed by a parenthesised field list. Person(name: n) gives the type node
	/// followed by the field-list tree as siblings, and the parentheses are dropped.
	/// </summary>
	public void objectConstruction() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST objectConstruction_AST = null;
		
		try {      // for error handling
			typeIdentifier();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			match(TOK_LPAREN);
			fieldList();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			match(TOK_RPAREN);
			objectConstruction_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = objectConstruction_AST;
	}
	
	/// <summary>
	/// struct(fields), giving struct over the field list.
	/// </summary>
	public void structConstruction() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST structConstruction_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp187_AST = null;
			tmp187_AST = astFactory.create(LT(1));
			astFactory.makeASTRoot(currentAST, tmp187_AST);
			match(LITERAL_struct);
			match(TOK_LPAREN);
			fieldList();
			if (0 == inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			match(TOK_RPAREN);
			structConstruction_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = structConstruction_AST;
	}
	
	/// <summary>
	/// Collection literals. For array, set and bag the parentheses and commas are kept as child
	/// nodes, so set(a, b) gives set(LPAREN, a, COMMA, b, RPAREN). For list the parentheses are
	/// dropped but the separators stay. list also accepts a range, so list(1..5) gives list(1,
	/// DOTDOT, 5).
	/// </summary>
	public void collectionConstruction() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST collectionConstruction_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_array:
			case LITERAL_set:
			case LITERAL_bag:
				{
				{
				switch ( LA(1) )
				{
				case LITERAL_array:	 
					{
					antlr.collections.AST tmp188_AST = null;
					tmp188_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp188_AST);
					match(LITERAL_array);
					break; 
					}
				case LITERAL_set:	 
					{
					antlr.collections.AST tmp189_AST = null;
					tmp189_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp189_AST);
					match(LITERAL_set);
					break; 
					}
				case LITERAL_bag:	 
					{
					antlr.collections.AST tmp190_AST = null;
					tmp190_AST = astFactory.create(LT(1));
					astFactory.makeASTRoot(currentAST, tmp190_AST);
					match(LITERAL_bag);
					break; 
					}
				default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
				 }
				}
				antlr.collections.AST tmp191_AST = null;
				tmp191_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp191_AST);
				match(TOK_LPAREN);
				{
				if ((tokenSet_13_.member(LA(1))))
				{
					expr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					{    // ( ... )*
					for (;;)
					{
						if ((LA(1)==TOK_COMMA))
						{
							antlr.collections.AST tmp192_AST = null;
							tmp192_AST = astFactory.create(LT(1));
							astFactory.addASTChild(currentAST, tmp192_AST);
							match(TOK_COMMA);
							expr();
							if (0 == inputState.guessing)
							{
								astFactory.addASTChild(currentAST, returnAST);
							}
						}
						else
						{
							break;
						}
						
					}
					}    // ( ... )*
				}
				else if ((LA(1)==TOK_RPAREN)) {
				}
				else {
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				antlr.collections.AST tmp193_AST = null;
				tmp193_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp193_AST);
				match(TOK_RPAREN);
				break; 
				}
			case LITERAL_list:
				{
				antlr.collections.AST tmp194_AST = null;
				tmp194_AST = astFactory.create(LT(1));
				astFactory.makeASTRoot(currentAST, tmp194_AST);
				match(LITERAL_list);
				match(TOK_LPAREN);
				{
				if ((tokenSet_13_.member(LA(1))))
				{
					expr();
					if (0 == inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
					{
					switch ( LA(1) )
					{
					// A range takes exactly two bounds, so after a..b only the closing parenthesis
					// may follow.
					case TOK_DOTDOT:	 
						{
						antlr.collections.AST tmp195_AST = null;
						tmp195_AST = astFactory.create(LT(1));
						astFactory.addASTChild(currentAST, tmp195_AST);
						match(TOK_DOTDOT);
						expr();
						if (0 == inputState.guessing)
						{
							astFactory.addASTChild(currentAST, returnAST);
						}
						break; 
						}
					case TOK_RPAREN:
					case TOK_COMMA:
						{
						{    // ( ... )*
						for (;;)
						{
							if ((LA(1)==TOK_COMMA))
							{
								antlr.collections.AST tmp196_AST = null;
								tmp196_AST = astFactory.create(LT(1));
								astFactory.addASTChild(currentAST, tmp196_AST);
								match(TOK_COMMA);
								expr();
								if (0 == inputState.guessing)
								{
									astFactory.addASTChild(currentAST, returnAST);
								}
							}
							else
							{
								break;
							}
							
						}
						}    // ( ... )*
						break; 
						}
					default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
					 }
					}
				}
				else if ((LA(1)==TOK_RPAREN)) {
				}
				else {
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				}
				match(TOK_RPAREN);
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			collectionConstruction_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = collectionConstruction_AST;
	}
	
	/// <summary>
	/// Dispatches on the literal token. Each literal rule contributes one leaf, and nil and
	/// undefined are leaves made here directly. TOK_UNSIGNED_INTEGER goes to longLiteral, and both
	/// numeric literal kinds go to doubleLiteral.
	/// </summary>
	public void literal() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST literal_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_true:
			case LITERAL_false:
				{
				booleanLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case TOK_UNSIGNED_INTEGER:
				{
				longLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			case TOK_EXACT_NUMERIC_LITERAL:
				{
				doubleLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case CharLiteral:
				{
				charLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case StringLiteral:
				{
				stringLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case TOK_DATE_LITERAL:
				{
				dateLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case TOK_TIME_LITERAL:
				{
				timeLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case TOK_TIMESTAMP_LITERAL:
				{
				timestampLiteral();
				if (0 == inputState.guessing)
				{
					astFactory.addASTChild(currentAST, returnAST);
				}
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_nil:
				{
				antlr.collections.AST tmp198_AST = null;
				tmp198_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp198_AST);
				match(LITERAL_nil);
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			case LITERAL_undefined:
				{
				antlr.collections.AST tmp199_AST = null;
				tmp199_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp199_AST);
				match(LITERAL_undefined);
				literal_AST = (antlr.collections.AST)currentAST.root;
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = literal_AST;
	}
	
	/// <summary>
	/// One identifier as a type-name leaf, with its own recovery set, tokenSet_49_.
	/// </summary>
	public void typeIdentifier() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST typeIdentifier_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp200_AST = null;
			tmp200_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp200_AST);
			match(Identifier);
			typeIdentifier_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_49_);
			}
			else
			{
				throw;
			}
		}
		returnAST = typeIdentifier_AST;
	}
	
	/// <summary>
	/// true or false as a single leaf.
	/// </summary>
	public void booleanLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST booleanLiteral_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case LITERAL_true:
				{
				antlr.collections.AST tmp201_AST = null;
				tmp201_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp201_AST);
				match(LITERAL_true);
				break; 
				}
			case LITERAL_false:
				{
				antlr.collections.AST tmp202_AST = null;
				tmp202_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp202_AST);
				match(LITERAL_false);
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			booleanLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = booleanLiteral_AST;
	}
	
	/// <summary>
	/// An unsigned integer token as a single leaf.
	/// </summary>
	public void longLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST longLiteral_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp203_AST = null;
			tmp203_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp203_AST);
			match(TOK_UNSIGNED_INTEGER);
			longLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = longLiteral_AST;
	}
	
	/// <summary>
	/// Exact and approximate numeric tokens, one leaf either way.
	/// </summary>
	public void doubleLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST doubleLiteral_AST = null;
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
				{
				antlr.collections.AST tmp204_AST = null;
				tmp204_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp204_AST);
				match(TOK_APPROXIMATE_NUMERIC_LITERAL);
				break; 
				}
			case TOK_EXACT_NUMERIC_LITERAL:
				{
				antlr.collections.AST tmp205_AST = null;
				tmp205_AST = astFactory.create(LT(1));
				astFactory.addASTChild(currentAST, tmp205_AST);
				match(TOK_EXACT_NUMERIC_LITERAL);
				break; 
				}
			default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
			 }
			doubleLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = doubleLiteral_AST;
	}
	
	/// <summary>
	/// Single-token leaf rules for character, string, date, time and timestamp literals, all
	/// recovering to tokenSet_44_.
	/// </summary>
	public void charLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST charLiteral_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp206_AST = null;
			tmp206_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp206_AST);
			match(CharLiteral);
			charLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = charLiteral_AST;
	}
	
	public void stringLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST stringLiteral_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp207_AST = null;
			tmp207_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp207_AST);
			match(StringLiteral);
			stringLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = stringLiteral_AST;
	}
	
	public void dateLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST dateLiteral_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp208_AST = null;
			tmp208_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp208_AST);
			match(TOK_DATE_LITERAL);
			dateLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = dateLiteral_AST;
	}
	
	public void timeLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST timeLiteral_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp209_AST = null;
			tmp209_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp209_AST);
			match(TOK_TIME_LITERAL);
			timeLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = timeLiteral_AST;
	}
	
	public void timestampLiteral() //throws RecognitionException, TokenStreamException
{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST timestampLiteral_AST = null;
		
		try {      // for error handling
			antlr.collections.AST tmp210_AST = null;
			tmp210_AST = astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp210_AST);
			match(TOK_TIMESTAMP_LITERAL);
			timestampLiteral_AST = (antlr.collections.AST)currentAST.root;
		}
		catch (RecognitionException ex) {
			if (0 == inputState.guessing)
			{
				reportError(ex);
				consume();
				consumeUntil(tokenSet_44_);
			}
			else
			{
				throw;
			}
		}
		returnAST = timestampLiteral_AST;
	}
	
	/// <summary>
	/// Creates a default factory only when none was set, then sizes it for node types up to the
	/// highest constant.
	/// </summary>
	private void initializeFactory()
	{
		if (astFactory == null)
		{
			astFactory = new ASTFactory();
		}
		initializeASTFactory( astFactory );
	}
	
	/// <summary>
	/// LITERAL_false (121) is the largest token type declared here, so every node type fits the
	/// factory's range.
	/// </summary>
	public static void initializeASTFactory( ASTFactory factory )
	{
		factory.setMaxNodeType(LITERAL_false);
	}
	
	/// <summary>
	/// Display names used in error messages, indexed by token type; entry 15 belongs to TOK_EQ.
	/// Each name carries its own double quotes as part of the string, and several types share a
	/// name.
	/// </summary>
	public static readonly string[] tokenNames_ = new string[] {
		@"""<0>""",
		@"""EOF""",
		@"""<2>""",
		@"""NULL_TREE_LOOKAHEAD""",
		@"""TOK_TIMESTAMP_LITERAL""",
		@"""TOK_ORDER_BY""",
		@"""NameFirstCharacter""",
		@"""NameCharacter""",
		@"""right parenthesis""",
		@"""left parenthesis""",
		@"""comma""",
		@"""semicolon""",
		@"""TOK_DOTDOT""",
		@"""TOK_COLON""",
		@"""dot""",
		@"""equality operator""",
		@"""operator plus""",
		@"""operator minus""",
		@"""operator divide""",
		@"""operator multiply""",
		@"""comparison operator less or equal""",
		@"""comparison operator greater or equal""",
		@"""comparison operator not equal""",
		@"""comparison operator not equal""",
		@"""comparison operator less then""",
		@"""comparison operator greater then""",
		@"""left bracket""",
		@"""right bracket""",
		@"""TOK_DOLLAR""",
		@"""and operator""",
		@"""and operator""",
		@"""or operator""",
		@"""or operator""",
		@"""not operator""",
		@"""abs operator""",
		@"""TOK_UNSIGNED_INTEGER""",
		@"""TOK_APPROXIMATE_NUMERIC_LITERAL""",
		@"""TOK_EXACT_NUMERIC_LITERAL""",
		@"""date literal""",
		@"""time literal""",
		@"""character string""",
		@"""character string""",
		@"""Identifier""",
		@"""DereferenceIdentifier""",
		@"""WhiteSpace""",
		@"""NewLine""",
		@"""CommentLine""",
		@"""MultiLineComment""",
		@"""ITERATOR_DEFINITION""",
		@"""TYPE_CAST""",
		@"""FOR_ALL""",
		@"""EXISTS""",
		@"""COMPARISON_MODIFICATOR""",
		@"""GROUP_BY""",
		@"""import""",
		@"""define""",
		@"""extent""",
		@"""for""",
		@"""TOK_DOT""",
		@"""as""",
		@"""query""",
		@"""undefine""",
		@"""select""",
		@"""distinct""",
		@"""from""",
		@"""in""",
		@"""where""",
		@"""group""",
		@"""by""",
		@"""having""",
		@"""asc""",
		@"""desc""",
		@"""TOK_ORELSE""",
		@"""all""",
		@"""forall""",
		@"""exists""",
		@"""TOK_ANDTHEN""",
		@"""any""",
		@"""some""",
		@"""like""",
		@"""not like""",
		@"""union""",
		@"""except""",
		@"""mod""",
		@"""intersect""",
		@"""listtoset""",
		@"""element""",
		@"""flatten""",
		@"""first""",
		@"""last""",
		@"""unique""",
		@"""sum""",
		@"""min""",
		@"""max""",
		@"""avg""",
		@"""count""",
		@"""is_undefined""",
		@"""is_defined""",
		@"""struct""",
		@"""array""",
		@"""set""",
		@"""bag""",
		@"""list""",
		@"""unsigned""",
		@"""short""",
		@"""long""",
		@"""float""",
		@"""double""",
		@"""char""",
		@"""string""",
		@"""boolean""",
		@"""octet""",
		@"""enum""",
		@"""date""",
		@"""time""",
		@"""interval""",
		@"""timestamp""",
		@"""dictionary""",
		@"""nil""",
		@"""undefined""",
		@"""true""",
		@"""false"""
	};
	
	/// <summary>
	/// Lookahead and recovery sets. Each mk_ method returns the words of an ANTLR BitSet, in which
	/// token type t is a member when bit t mod 64 of word t div 64 is set. Rule decisions test
	/// these sets with member(LA(n)), and recovery passes them to consumeUntil. A set must change
	/// together with the grammar decision that uses it.
	/// </summary>
	private static long[] mk_tokenSet_0_() {
		long[] data = { 2L, 0L};
		return data;
	}
	/// <summary>
	/// Built once at class initialisation and shared by all parser instances; nothing in this class
	/// modifies them.
	/// </summary>
	public static readonly BitSet tokenSet_0_ = new BitSet(mk_tokenSet_0_());
	private static long[] mk_tokenSet_1_() {
		long[] data = { 2048L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_1_ = new BitSet(mk_tokenSet_1_());
	private static long[] mk_tokenSet_2_() {
		long[] data = { 2306L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_2_ = new BitSet(mk_tokenSet_2_());
	private static long[] mk_tokenSet_3_() {
		long[] data = { 576460752303425792L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_3_ = new BitSet(mk_tokenSet_3_());
	/// <summary>
	/// Trailing zero words add no members and only lengthen the set, so two-word and four-word sets
	/// behave alike for the token types declared here.
	/// </summary>
	private static long[] mk_tokenSet_4_() {
		long[] data = { 1008810717521903394L, 2068975L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_4_ = new BitSet(mk_tokenSet_4_());
	private static long[] mk_tokenSet_5_() {
		long[] data = { 4398080066816L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_5_ = new BitSet(mk_tokenSet_5_());
	private static long[] mk_tokenSet_6_() {
		long[] data = { -9079248061006675440L, 270216527395949568L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_6_ = new BitSet(mk_tokenSet_6_());
	private static long[] mk_tokenSet_7_() {
		long[] data = { -3602870911314704880L , 288230376151686919L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_7_ = new BitSet(mk_tokenSet_7_());
	private static long[] mk_tokenSet_8_() {
		long[] data = { -3602870911314704624L , 288230376151711495L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_8_ = new BitSet(mk_tokenSet_8_());
	private static long[] mk_tokenSet_9_() {
		long[] data = { 2338L, 8L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_9_ = new BitSet(mk_tokenSet_9_());
	private static long[] mk_tokenSet_10_() {
		long[] data = { 2338L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_10_ = new BitSet(mk_tokenSet_10_());
	private static long[] mk_tokenSet_11_() {
		long[] data = { 4398046511104L, 18014364149743616L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_11_ = new BitSet(mk_tokenSet_11_());
	private static long[] mk_tokenSet_12_() {
		long[] data = { 288234774215000320L , 3298534883328L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_12_ = new BitSet(mk_tokenSet_12_());
	private static long[] mk_tokenSet_13_() {
		long[] data = { -9079248061007199728L , 270216527395949568L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_13_ = new BitSet(mk_tokenSet_13_());
	private static long[] mk_tokenSet_14_() {
		long[] data = { -3602870911180472526L , 270216527398019055L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_14_ = new BitSet(mk_tokenSet_14_());
	private static long[] mk_tokenSet_15_() {
		long[] data = { -1242984706438332622L , 288230376151711743L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_15_ = new BitSet(mk_tokenSet_15_());
	private static long[] mk_tokenSet_16_() {
		long[] data = { 576465150484167970L, 237L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_16_ = new BitSet(mk_tokenSet_16_());
	private static long[] mk_tokenSet_17_() {
		long[] data = { 0L, 1L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_17_ = new BitSet(mk_tokenSet_17_());
	private static long[] mk_tokenSet_18_() {
		long[] data = { 2338L, 12L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_18_ = new BitSet(mk_tokenSet_18_());
	private static long[] mk_tokenSet_19_() {
		long[] data = { -3602870911314702542L , 288230376151686926L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_19_ = new BitSet(mk_tokenSet_19_());
	private static long[] mk_tokenSet_20_() {
		long[] data = { 3362L, 12L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_20_ = new BitSet(mk_tokenSet_20_());
	private static long[] mk_tokenSet_21_() {
		long[] data = { 1024L, 1L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_21_ = new BitSet(mk_tokenSet_21_());
	private static long[] mk_tokenSet_22_() {
		long[] data = { 2338L, 32L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_22_ = new BitSet(mk_tokenSet_22_());
	private static long[] mk_tokenSet_23_() {
		long[] data = { -4179331663618126030L , 288230376151686950L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_23_ = new BitSet(mk_tokenSet_23_());
	private static long[] mk_tokenSet_24_() {
		long[] data = { 3330L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_24_ = new BitSet(mk_tokenSet_24_());
	private static long[] mk_tokenSet_25_() {
		long[] data = { 4398063288576L, 3298534883328L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_25_ = new BitSet(mk_tokenSet_25_());
	private static long[] mk_tokenSet_26_() {
		long[] data = { 256L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_26_ = new BitSet(mk_tokenSet_26_());
	private static long[] mk_tokenSet_27_() {
		long[] data = { 576465152631651618L, 237L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_27_ = new BitSet(mk_tokenSet_27_());
	private static long[] mk_tokenSet_28_() {
		long[] data = { 576465152631651618L, 493L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_28_ = new BitSet(mk_tokenSet_28_());
	private static long[] mk_tokenSet_29_() {
		long[] data = { -9223363249083055600L , 270216527395948544L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_29_ = new BitSet(mk_tokenSet_29_());
	private static long[] mk_tokenSet_30_() {
		long[] data = { -3602870911180472526L , 270216527398018543L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_30_ = new BitSet(mk_tokenSet_30_());
	private static long[] mk_tokenSet_31_() {
		long[] data = { 576465153168522530L, 493L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_31_ = new BitSet(mk_tokenSet_31_());
	private static long[] mk_tokenSet_32_() {
		long[] data = { -9223363249083055600L , 270216527395973632L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_32_ = new BitSet(mk_tokenSet_32_());
	private static long[] mk_tokenSet_33_() {
		long[] data = { 576465153168522530L, 4589L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_33_ = new BitSet(mk_tokenSet_33_());
	private static long[] mk_tokenSet_34_() {
		long[] data = { 53477376L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_34_ = new BitSet(mk_tokenSet_34_());
	private static long[] mk_tokenSet_35_() {
		long[] data = { 576465153172749602L, 102893L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_35_ = new BitSet(mk_tokenSet_35_());
	private static long[] mk_tokenSet_36_() {
		long[] data = { 196608L, 393216L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_36_ = new BitSet(mk_tokenSet_36_());
	private static long[] mk_tokenSet_37_() {
		long[] data = { 576465153226226978L, 102893L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_37_ = new BitSet(mk_tokenSet_37_());
	private static long[] mk_tokenSet_38_() {
		long[] data = { 33554432L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_38_ = new BitSet(mk_tokenSet_38_());
	private static long[] mk_tokenSet_39_() {
		long[] data = { 786432L, 1572864L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_39_ = new BitSet(mk_tokenSet_39_());
	private static long[] mk_tokenSet_40_() {
		long[] data = { 576465153226423586L, 496109L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_40_ = new BitSet(mk_tokenSet_40_());
	private static long[] mk_tokenSet_41_() {
		long[] data = { 576465153227210018L, 2068973L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_41_ = new BitSet(mk_tokenSet_41_());
	private static long[] mk_tokenSet_42_() {
		long[] data = { 25770000384L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_42_ = new BitSet(mk_tokenSet_42_());
	private static long[] mk_tokenSet_43_() {
		long[] data = { 576465153227210018L, 2068975L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_43_ = new BitSet(mk_tokenSet_43_());
	private static long[] mk_tokenSet_44_() {
		long[] data = { 864695529446047010L, 2068975L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_44_ = new BitSet(mk_tokenSet_44_());
	private static long[] mk_tokenSet_45_() {
		long[] data = { 864695529446047522L, 2068975L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_45_ = new BitSet(mk_tokenSet_45_());
	private static long[] mk_tokenSet_46_() {
		long[] data = { -1242984706438332622L , 270216527398043647L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_46_ = new BitSet(mk_tokenSet_46_());
	private static long[] mk_tokenSet_47_() {
		long[] data = { 134217728L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_47_ = new BitSet(mk_tokenSet_47_());
	private static long[] mk_tokenSet_48_() {
		long[] data = { -4467562042579811824L , 270216527395949572L, 0L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_48_ = new BitSet(mk_tokenSet_48_());
	private static long[] mk_tokenSet_49_() {
		long[] data = { 288234774231779072L, 0L};
		return data;
	}
	public static readonly BitSet tokenSet_49_ = new BitSet(mk_tokenSet_49_());
	
	}
}
