/*
 * Walks the tree that OQLParser built a second time and attaches types to its nodes. Iterator
 * variables and paths get class metadata, collections get extent definitions, $n placeholders get
 * parameter definitions and literals get simple types. queryProgram is the entry point and
 * descends through the select, from, where, group and order clauses. Each rule leaves the next
 * unvisited node in retTree_ for its caller. Types travel on each node's OqlType, so a rule often
 * reads a type that a child rule has just written. Errors are forwarded to the parser, and
 * imports, variables, extents, extentIterator and jmd must be set before a walk because the rules
 * dereference them directly.
 */
namespace OpenAccess.RT.OQL {

using System;
using com.valvirel.core.metadata;


        /// <summary>
        /// Every rule takes the current node, treats null as ASTNULL, dispatches on Type and,
        /// before returning, stores the following node in retTree_. Semantic actions run only while
        /// inputState.guessing is zero, so a trial walk inside a syntactic predicate changes no
        /// types.
        /// </summary>
        public class OQLTypesWalker : antlr.TreeParser
 {
		/// <summary>
		/// Token type numbers. They must equal the numbers the parser gave the nodes, because every
		/// switch and match compares Type against them. No constant is declared for 80, which the
		/// code uses as a bare number; tokenNames_ names it "not like".
		/// </summary>
		public const int EOF = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
		public const int TOK_TIMESTAMP_LITERAL = 4;
		public const int TOK_ORDER_BY = 5;
		public const int NameFirstCharacter = 6;
		public const int NameCharacter = 7;
		public const int TOK_RPAREN = 8;
		public const int TOK_LPAREN = 9;
		public const int TOK_COMMA = 10;
		public const int TOK_SEMIC = 11;
		public const int TOK_DOTDOT = 12;
		public const int TOK_COLON = 13;
		public const int TOK_INDIRECT = 14;
		public const int TOK_EQ = 15;
		public const int TOK_PLUS = 16;
		public const int TOK_MINUS = 17;
		public const int TOK_SLASH = 18;
		public const int TOK_STAR = 19;
		public const int TOK_LE = 20;
		public const int TOK_GE = 21;
		public const int TOK_NE = 22;
		public const int TOK_NE_2 = 23;
		public const int TOK_LT = 24;
		public const int TOK_GT = 25;
		public const int TOK_LBRACK = 26;
		public const int TOK_RBRACK = 27;
		public const int TOK_DOLLAR = 28;
		public const int TOK_AND = 29;
		public const int TOK_AND_2 = 30;
		public const int TOK_OR = 31;
		public const int TOK_OR_2 = 32;
		public const int TOK_NOT = 33;
		public const int TOK_ABS = 34;
		public const int TOK_UNSIGNED_INTEGER = 35;
		public const int TOK_APPROXIMATE_NUMERIC_LITERAL = 36;
		public const int TOK_EXACT_NUMERIC_LITERAL = 37;
		public const int TOK_DATE_LITERAL = 38;
		public const int TOK_TIME_LITERAL = 39;
		public const int CharLiteral = 40;
		public const int StringLiteral = 41;
		public const int Identifier = 42;
		public const int DereferenceIdentifier = 43;
		public const int WhiteSpace = 44;
		public const int NewLine = 45;
		public const int CommentLine = 46;
		public const int MultiLineComment = 47;
		public const int ITERATOR_DEFINITION = 48;
		public const int TYPE_CAST = 49;
		public const int FOR_ALL = 50;
		public const int EXISTS = 51;
		public const int COMPARISON_MODIFICATOR = 52;
		public const int GROUP_BY = 53;
		public const int LITERAL_import = 54;
		public const int LITERAL_define = 55;
		public const int LITERAL_extent = 56;
		public const int LITERAL_for = 57;
		public const int TOK_DOT = 58;
		public const int LITERAL_as = 59;
		public const int LITERAL_query = 60;
		public const int LITERAL_undefine = 61;
		public const int LITERAL_select = 62;
		public const int LITERAL_distinct = 63;
		public const int LITERAL_from = 64;
		public const int LITERAL_in = 65;
		public const int LITERAL_where = 66;
		public const int LITERAL_group = 67;
		public const int LITERAL_by = 68;
		public const int LITERAL_having = 69;
		public const int LITERAL_asc = 70;
		public const int LITERAL_desc = 71;
		public const int TOK_ORELSE = 72;
		public const int LITERAL_all = 73;
		public const int LITERAL_forall = 74;
		public const int LITERAL_exists = 75;
		public const int TOK_ANDTHEN = 76;
		public const int LITERAL_any = 77;
		public const int LITERAL_some = 78;
		public const int LITERAL_like = 79;
		public const int LITERAL_union = 81;
		public const int LITERAL_except = 82;
		public const int LITERAL_mod = 83;
		public const int LITERAL_intersect = 84;
		public const int LITERAL_listtoset = 85;
		public const int LITERAL_element = 86;
		public const int LITERAL_flatten = 87;
		public const int LITERAL_first = 88;
		public const int LITERAL_last = 89;
		public const int LITERAL_unique = 90;
		public const int LITERAL_sum = 91;
		public const int LITERAL_min = 92;
		public const int LITERAL_max = 93;
		public const int LITERAL_avg = 94;
		public const int LITERAL_count = 95;
		public const int LITERAL_is_undefined = 96;
		public const int LITERAL_is_defined = 97;
		public const int LITERAL_struct = 98;
		public const int LITERAL_array = 99;
		public const int LITERAL_set = 100;
		public const int LITERAL_bag = 101;
		public const int LITERAL_list = 102;
		public const int LITERAL_unsigned = 103;
		public const int LITERAL_short = 104;
		public const int LITERAL_long = 105;
		public const int LITERAL_float = 106;
		public const int LITERAL_double = 107;
		public const int LITERAL_char = 108;
		public const int LITERAL_string = 109;
		public const int LITERAL_boolean = 110;
		public const int LITERAL_octet = 111;
		public const int LITERAL_enum = 112;
		public const int LITERAL_date = 113;
		public const int LITERAL_time = 114;
		public const int LITERAL_interval = 115;
		public const int LITERAL_timestamp = 116;
		public const int LITERAL_dictionary = 117;
		public const int LITERAL_nil = 118;
		public const int LITERAL_undefined = 119;
		public const int LITERAL_true = 120;
		public const int LITERAL_false = 121;

		/// <summary>
		/// Receives reported errors and supplies the error list, the metadata lookups and the basic
		/// types such as booleanType and stringType. The parameterless constructor leaves it null.
		/// </summary>
		private OQLParser parser;

		/// <summary>
		/// The only map created here. relationExpr hands it to parser.handleParameterDefinition for
		/// every comparison it types.
		/// </summary>
		internal OQLMap parameters =  new OQLMap();
		/// <summary>
		/// Maps an alias to a class name. iteratorDefinition and extentOrPathDereference pass it to
		/// getClassMetaDataForExtent. The simple-name cast branch of pathDereference reads it and
		/// also writes to it, caching aliases that it resolved from metadata.
		/// </summary>
		internal OQLMap imports = null;
		/// <summary>
		/// Looked up by identifier label in pathDereference. Each value is cast to OQLAST, and its
		/// OqlType is copied onto the identifier node.
		/// </summary>
		internal OQLMap variables = null;
		/// <summary>
		/// Maps an extent name to an implementation class name. A missing entry passes null on to
		/// getClassMetaDataForExtent.
		/// </summary>
		internal OQLMap extents = null;
		/// <summary>
		/// A key into variables. It names the iterator whose class supplies fields for bare
		/// identifiers that are not variables themselves.
		/// </summary>
		internal string extentIterator = null;
		/// <summary>
		/// Model metadata, searched by full class name and by alias in the cast branches of
		/// pathDereference.
		/// </summary>
		internal ModelMetaData jmd = null;

		/// <summary>
		/// Keeps the parser, which is needed for error reporting, metadata lookups and basic types.
		/// </summary>
		public OQLTypesWalker(OQLParser p)
		{
			parser = p;
		}

		/// <summary>
		/// Forwarding keeps parse errors and type errors in one list. This matters because
		/// iteratorDefinition checks parser.errors before it looks up an extent, and relationExpr
		/// inserts into that list directly.
		/// </summary>
		public override void reportError (antlr.RecognitionException ex) 
		{
			parser.reportError(ex);
		}

		/// <summary>
		/// Plain message errors take the same route to the parser.
		/// </summary>
		public override void reportError (string s)
		{
			parser.reportError(s);
		}

		/// <summary>
		/// Warnings are discarded.
		/// </summary>
		public override void reportWarning (string s) 
		{
		}
		/// <summary>
		/// Sets the names ANTLR uses when it formats token mismatch messages.
		/// </summary>
		public OQLTypesWalker()
		{
			tokenNames = tokenNames_;
		}

	/// <summary>
	/// Entry rule. A semicolon node holds two programs, walked in order. Import and extent nodes
	/// only have their children skipped. Select runs the full clause walk, and a bare where checks
	/// one condition. Count, sum, min, max, avg and element each wrap a nested program. Any other
	/// node type throws NoViableAltException, which the handler below catches.
	/// </summary>
	public void queryProgram(antlr.collections.AST _t) {
		
		OQLAST queryProgram_AST_in = (OQLAST)_t;
		OQLAST selectList_AST_in = null;

		try {      // for error handling
			// An empty tree becomes ASTNULL, whose type is NULL_TREE_LOOKAHEAD. That type falls to
			// the default and is reported as an error rather than raising a
			// NullReferenceException.
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case TOK_SEMIC:
			{
				// __t9 saves the semicolon node. After both children are walked, the walk resumes
				// at that node's next sibling instead of staying inside its children.
				antlr.collections.AST __t9 = _t;
				OQLAST tmp1_AST = null;
				if (_t != ASTNULL) {
					tmp1_AST = (OQLAST) _t;
				}
				match(_t,TOK_SEMIC);
				// The two child programs are walked left first, then right, each from the retTree_
				// left by the previous call.
				_t = _t.getFirstChild();
				queryProgram(_t);
				_t = retTree_;
				queryProgram(_t);
				_t = retTree_;
				_t = __t9;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_import:
			{
				antlr.collections.AST __t16 = _t;
				OQLAST tmp2_AST = null;
				if (_t != ASTNULL) {
					tmp2_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_import);
				_t = _t.getFirstChild();
				{ // ( ... )*
				// Skips every child whose type lies between TOK_TIMESTAMP_LITERAL and
				// LITERAL_false, that is 4 to 121. The first child outside that range ends the
				// loop, and so does the end marker, type 3. Nothing about the import is recorded
				// in this pass.
				for (;;) {
					if (_t==null) _t=ASTNULL;
					if (_t.Type < TOK_TIMESTAMP_LITERAL || _t.Type > LITERAL_false) {
						break;
					}
					OQLAST tmp3_AST = null;
					if (_t != ASTNULL) {
						tmp3_AST = (OQLAST) _t;
					}
					if (null == _t)
						throw new antlr.MismatchedTokenException();
					_t = _t.getNextSibling();
				}
				} // ( ... )*
				_t = __t16;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_extent:
			{
				antlr.collections.AST __t19 = _t;
				OQLAST tmp4_AST = null;
				if (_t != ASTNULL) {
					tmp4_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_extent);
				_t = _t.getFirstChild();
				{ // ( ... )*
				// The same skip as for import, so extent declarations contribute nothing to this
				// walk.
				for (;;) {
					if (_t==null) _t=ASTNULL;
					if (_t.Type < TOK_TIMESTAMP_LITERAL || _t.Type > LITERAL_false) {
						break;
					}
					OQLAST tmp5_AST = null;
					if (_t != ASTNULL) {
						tmp5_AST = (OQLAST) _t;
					}
					if (null == _t)
						throw new antlr.MismatchedTokenException();
					_t = _t.getNextSibling();
				}
				} // ( ... )*
				_t = __t19;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_select:
			{
				antlr.collections.AST __t13 = _t;
				OQLAST tmp6_AST = null;
				if (_t != ASTNULL) {
					tmp6_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_select);
				_t = _t.getFirstChild();
				// An optional distinct comes first. If it is absent, the first child must still
				// have a type within 4..121, or no alternative fits.
				if (_t == null) _t = ASTNULL;
				if (_t.Type == LITERAL_distinct) {
					OQLAST tmp7_AST = null;
					if (_t != ASTNULL) {
						tmp7_AST = (OQLAST) _t;
					}
					match(_t,LITERAL_distinct);
					_t = _t.getNextSibling();
				}
				else if (_t.Type < TOK_TIMESTAMP_LITERAL || _t.Type > LITERAL_false) {
					throw new antlr.NoViableAltException(_t);
				}
				// The select list node is saved now and typed only after the whole select has been
				// walked. By then, types set on iterator nodes in from and on nodes in where are
				// already present when the select paths are resolved.
				selectList_AST_in = (_t == ASTNULL) ? null : (OQLAST)_t;
				// selectList1 steps over a single node without checking it, so the list is skipped
				// at this point.
				selectList1(_t);
				_t = retTree_;
				{ // ( ... )*
				// Nodes whose types belong to tokenSet_0_ are stepped over one by one until a node
				// outside the set, expected to be from, is reached.
				for (;;) {
					if (_t==null) _t=ASTNULL;
					if (!tokenSet_0_.member(_t.Type)) {
						break;
					}
					OQLAST tmp8_AST = null;
					if (_t != ASTNULL) {
						tmp8_AST = (OQLAST) _t;
					}
					match(_t,tokenSet_0_);
					_t = _t.getNextSibling();
				}
				} // ( ... )*
				antlr.collections.AST __t17 = _t;
				OQLAST tmp9_AST = null;
				if (_t != ASTNULL) {
					tmp9_AST = (OQLAST) _t;
				}
				// The from clause is mandatory. match throws MismatchedTokenException if the node
				// after the select list is anything else.
				match(_t,LITERAL_from);
				_t = _t.getFirstChild();
				{ // ( ... )+
				// _cnt17 enforces one or more iterator definitions. An empty from fails with
				// NoViableAltException on the first pass; after at least one definition, the loop
				// stops at the first child that is not one.
				int _cnt17=0;
				for (;;) {
					if (_t==null) _t=ASTNULL;
					if (_t.Type == ITERATOR_DEFINITION) {
						iteratorDefinition(_t);
						_t = retTree_;
					}
					else if (_cnt17 >= 1) {
						break;
					}
					else {
						throw new antlr.NoViableAltException(_t);
					}
					_cnt17++;
				}
				}  // ( ... )+
				_t = __t17;
				_t = _t.getNextSibling();
				if (_t == null) _t = ASTNULL;
				// Each optional clause accepts only what may follow it. After from: where, group,
				// order by or the end. After where: group, order by or the end. After group: order
				// by or the end. After order by: only the end. For example, a where placed after
				// order by reaches a default and throws.
				switch ( _t.Type ) {
				case LITERAL_where:
				{
					antlr.collections.AST __t31 = _t;
					OQLAST tmp10_AST = null;
					if (_t != ASTNULL) {
						tmp10_AST = (OQLAST) _t;
					}
					match(_t,LITERAL_where);
					_t = _t.getFirstChild();
					whereClause(_t);
					_t = retTree_;
					_t = __t31;
					_t = _t.getNextSibling();
					break;
				}
				case NULL_TREE_LOOKAHEAD:
				case TOK_ORDER_BY:
				case LITERAL_group:
				{
					break;
				}
				default:
				{
					throw new antlr.NoViableAltException(_t);
				}
				}
				if (_t == null) _t = ASTNULL;
				switch ( _t.Type ) {
				case LITERAL_group:
				{
					antlr.collections.AST __t33 = _t;
					OQLAST tmp11_AST = null;
					if (_t != ASTNULL) {
						tmp11_AST = (OQLAST) _t;
					}
					match(_t,LITERAL_group);
					_t = _t.getFirstChild();
					groupBy(_t);
					_t = retTree_;
					_t = __t33;
					_t = _t.getNextSibling();
					break;
				}
				case NULL_TREE_LOOKAHEAD:
				case TOK_ORDER_BY:
				{
					break;
				}
				default:
				{
					throw new antlr.NoViableAltException(_t);
				}
				}
				if (_t == null) _t = ASTNULL;
				switch ( _t.Type ) {
				case TOK_ORDER_BY:
				{
					antlr.collections.AST __t35 = _t;
					OQLAST tmp12_AST = null;
					if (_t != ASTNULL) {
						tmp12_AST = (OQLAST) _t;
					}
					match(_t,TOK_ORDER_BY);
					_t = _t.getFirstChild();
					sortCriteria(_t);
					_t = retTree_;
					_t = __t35;
					_t = _t.getNextSibling();
					break;
				}
				case NULL_TREE_LOOKAHEAD:
				{
					break;
				}
				default:
				{
					throw new antlr.NoViableAltException(_t);
				}
				}
				_t = __t13;
				_t = _t.getNextSibling();
				// Runs only outside a predicate trial. If the select had no list node,
				// selectList_AST_in is null, selectList treats it as ASTNULL, and the resulting
				// NoViableAltException is reported.
				if (inputState.guessing == 0) {
					selectList(selectList_AST_in);
				}
				break;
			}
			// A bare where at program level. It is typed without a from, so its identifiers depend
			// on the variables and extentIterator the caller has set.
			case LITERAL_where:
			{
				antlr.collections.AST __t38 = _t;
				OQLAST tmp17_AST = null;
				if (_t != ASTNULL) {
					tmp17_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_where);
				_t = _t.getFirstChild();
				whereClause(_t);
				_t = retTree_;
				_t = __t38;
				_t = _t.getNextSibling();
				break;
			}
			// An aggregate over a nested program. Unlike aggregateFunction, this sets no type on
			// the aggregate node.
			case LITERAL_count:
			{
				antlr.collections.AST __t39 = _t;
				OQLAST tmp18_AST = null;
				if (_t != ASTNULL) {
					tmp18_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_count);
				_t = _t.getFirstChild();
				queryProgram(_t);
				_t = retTree_;
				_t = __t39;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_sum:
			{
				antlr.collections.AST __t40 = _t;
				OQLAST tmp19_AST = null;
				if (_t != ASTNULL) {
					tmp19_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_sum);
				_t = _t.getFirstChild();
				queryProgram(_t);
				_t = retTree_;
				_t = __t40;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_min:
			{
				antlr.collections.AST __t41 = _t;
				OQLAST tmp20_AST = null;
				if (_t != ASTNULL) {
					tmp20_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_min);
				_t = _t.getFirstChild();
				queryProgram(_t);
				_t = retTree_;
				_t = __t41;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_max:
			{
				antlr.collections.AST __t42 = _t;
				OQLAST tmp21_AST = null;
				if (_t != ASTNULL) {
					tmp21_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_max);
				_t = _t.getFirstChild();
				queryProgram(_t);
				_t = retTree_;
				_t = __t42;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_avg:
			{
				antlr.collections.AST __t43 = _t;
				OQLAST tmp22_AST = null;
				if (_t != ASTNULL) {
					tmp22_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_avg);
				_t = _t.getFirstChild();
				queryProgram(_t);
				_t = retTree_;
				_t = __t43;
				_t = _t.getNextSibling();
				break;
			}
			// element wraps a nested program in the same way as the aggregates above.
			case LITERAL_element:
			{
				antlr.collections.AST __t44 = _t;
				OQLAST tmp23_AST = null;
				if (_t != ASTNULL) {
					tmp23_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_element);
				_t = _t.getFirstChild();
				queryProgram(_t);
				_t = retTree_;
				_t = __t44;
				_t = _t.getNextSibling();
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			// Inside a syntactic predicate (guessing above zero) the exception is rethrown so that
			// the trial fails. Otherwise it is reported to the parser and the walk skips the
			// faulty node by moving to its next sibling, so one bad subtree does not stop the
			// rest. Every rule below recovers in this way.
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		// retTree_ is how a rule returns its position; callers read it immediately after the call.
		retTree_ = _t;
	}
	
	/// <summary>
	/// Consumes exactly one node of any type without examining it.
	/// </summary>
	public void selectList1(antlr.collections.AST _t) {
		
		OQLAST selectList1_AST_in = (OQLAST)_t;
		
		try {      // for error handling
			{
			OQLAST tmp24_AST = null;
			if (_t != ASTNULL) {
				tmp24_AST = (OQLAST) _t;
			}
			if (null == _t)
				throw new antlr.MismatchedTokenException();
			_t = _t.getNextSibling();
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Walks ITERATOR_DEFINITION(Identifier, collection). The identifier, p31, is the iterator
	/// variable. The collection node, p21, is walked by setReference, which sets p21's type to the
	/// element class when the collection is a dotted path. The action below then links the two
	/// types.
	/// </summary>
	public void iteratorDefinition(antlr.collections.AST _t) {
		
		OQLAST iteratorDefinition_AST_in = (OQLAST)_t;
		OQLAST p31_AST = null;
		OQLAST p21_AST = null;
		
		try {      // for error handling
			antlr.collections.AST __t52 = _t;
			OQLAST tmp28_AST = null;
			if (_t != ASTNULL) {
				tmp28_AST = (OQLAST) _t;
			}
			match(_t,ITERATOR_DEFINITION);
			_t = _t.getFirstChild();
			p31_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
			match(_t,Identifier);
			_t = _t.getNextSibling();
			p21_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
			// setReference types p21 only in the dotted form. A bare identifier is left for the
			// action below, which treats it as an extent name.
			setReference(_t);
			_t = retTree_;
			_t = __t52;
			_t = _t.getNextSibling();
			if ( inputState.guessing==0 ) {
				// cname is the collection's label, such as an extent name. The extents map may
				// redirect it to an implementation class name; otherwise null is passed on.
				string cname = p21_AST.getLabel();
				string impClassName = null;
				object o = extents.get(cname);
				if (o != null) {
					impClassName = (string)o;
				}
				// Three cases. If both nodes are untyped, the extent is resolved and both are
				// typed. If the iterator is untyped but the collection was typed by setReference,
				// the element type is copied to the iterator. If the iterator is already typed,
				// its class is wrapped as the collection's extent definition.
				if (p31_AST.OqlType == null) {
					// Once the parser holds any error, this lookup is skipped and both nodes stay
					// untyped.
					if (p21_AST.OqlType == null && parser.errors.size()==0) {
						ClassMetaData clmd = 
							parser.getClassMetaDataForExtent(jmd, imports, cname, impClassName);
						if (clmd  == null) {
							reportError(new antlr.RecognitionException("No class found for extent \"" + cname + "\"."));
						}
						else {
							// The collection gets an extent definition and the iterator gets the
							// class itself, so later paths through this variable resolve to fields
							// of that class.
							p21_AST.OqlType = new OQLExtentDefinition(cname, clmd);
							p31_AST.OqlType = clmd;
						}
					}
					else {
						p31_AST.OqlType = p21_AST.OqlType;
					}
				}
				else {
					// An existing iterator type is cast to ClassMetaData. Any other type throws
					// InvalidCastException, which the RecognitionException handler does not catch.
					p21_AST.OqlType = new OQLExtentDefinition(cname, (ClassMetaData) p31_AST.OqlType);	
				}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// A where condition is a single boolean expression. As its own rule, it reports and skips
	/// errors at this level.
	/// </summary>
	public void whereClause(antlr.collections.AST _t) {
		
		OQLAST whereClause_AST_in = (OQLAST)_t;
		
		try {      // for error handling
			booleanExpr(_t);
			_t = retTree_;
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Steps over only the first child of the group node, without type checks. The caller then
	/// resumes after the group node, so any further children are never visited.
	/// </summary>
	public void groupBy(antlr.collections.AST _t) {
		
		OQLAST groupBy_AST_in = (OQLAST)_t;
		
		try {      // for error handling
			OQLAST tmp25_AST = null;
			if (_t != ASTNULL) {
				tmp25_AST = (OQLAST) _t;
			}
			if (null == _t)
				throw new antlr.MismatchedTokenException();
			_t = _t.getNextSibling();
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Like groupBy: one child of the order by node is stepped over unchecked, and the caller
	/// resumes after the order node.
	/// </summary>
	public void sortCriteria(antlr.collections.AST _t) {
		
		OQLAST sortCriteria_AST_in = (OQLAST)_t;
		
		try {      // for error handling
			OQLAST tmp26_AST = null;
			if (_t != ASTNULL) {
				tmp26_AST = (OQLAST) _t;
			}
			if (null == _t)
				throw new antlr.MismatchedTokenException();
			_t = _t.getNextSibling();
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Types a select list. A * needs nothing. A comma node recurses on its two children. Path
	/// forms in tokenSet_1_ go to pathDereference, and types 91 to 95 (LITERAL_sum to
	/// LITERAL_count) go to aggregateFunction. A tree such as COMMA(a, COMMA(b, c)) visits a, then
	/// b, then c.
	/// </summary>
	public void selectList(antlr.collections.AST _t) {
		
		OQLAST selectList_AST_in = (OQLAST)_t;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			if (_t.Type == TOK_STAR) {
				OQLAST tmp27_AST = null;
				if (_t != ASTNULL) {
					tmp27_AST = (OQLAST) _t;
				}
				match(_t,TOK_STAR);
				_t = _t.getNextSibling();
			}
			else if (_t.Type == TOK_COMMA) {
				antlr.collections.AST __t57 = _t;
				OQLAST tmp28_AST = null;
				if (_t != ASTNULL) {
					tmp28_AST = (OQLAST) _t;
				}
				match(_t,TOK_COMMA);
				_t = _t.getFirstChild();
				selectList(_t);
				_t = retTree_;
				selectList(_t);
				_t = retTree_;
				_t = __t57;
				_t = _t.getNextSibling();
			}
			else if (tokenSet_1_.member(_t.Type)) {
				pathDereference(_t);
				_t = retTree_;
			}
			else if (_t.Type >= LITERAL_sum && _t.Type <= LITERAL_count) {
				aggregateFunction(_t);
				_t = retTree_;
			}
			else {
				throw new antlr.NoViableAltException(_t);
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Types one path or operand and writes the result onto the node passed in, or onto the
	/// identifier node. It returns dotted text for the identifier and dot forms. Other forms, and
	/// any call made while guessing, return null.
	/// </summary>
	public string  pathDereference(antlr.collections.AST _t) {
		string  st;
		
		OQLAST pathDereference_AST_in = (OQLAST)_t;
		OQLAST p1_AST = null;
		OQLAST p3_AST = null;
		OQLAST p4_AST = null;
		OQLAST q1_AST = null;
		OQLAST q2_AST = null;
		
		st = null;
		string tmp_st = null;
		string tmp1_st = null;
		string tmp2_st = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			// A $n parameter. The node gets an OQLParameterDefinition holding the text of the
			// number, so $2 gives number "2". relationExpr later reads its clazz.
			case TOK_DOLLAR:
			{
				antlr.collections.AST __t70 = _t;
				OQLAST tmp29_AST = null;
				if (_t != ASTNULL) {
					tmp29_AST = (OQLAST) _t;
				}
				match(_t,TOK_DOLLAR);
				_t = _t.getFirstChild();
				p1_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
				match(_t,TOK_UNSIGNED_INTEGER);
				_t = _t.getNextSibling();
				_t = __t70;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					OQLParameterDefinition paramDef = new OQLParameterDefinition();
					paramDef.number = p1_AST.getLabel();
					pathDereference_AST_in.OqlType = paramDef;
				}
				break;
			}
			case Identifier:
			{
				p4_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
				match(_t,Identifier);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					// A type already on the node is kept, so resolving the same node twice does no
					// second lookup.
					if (p4_AST.OqlType == null) {
						// Resolution order: first a variable of that name, then a field of the
						// class typed on the extentIterator variable. For example, with an
						// iterator p of class C, "p" takes C from variables, while "name" takes
						// the type of C's field name.
						object o1 = variables.get(p4_AST.getLabel());
						if (o1 != null) {
							p4_AST.OqlType = ((OQLAST)o1).OqlType;
						}
						else if (variables.get(extentIterator) != null   &&  
							((OQLAST)variables.get(extentIterator)).OqlType != null) {
							// The iterator's type is cast to ClassMetaData. A field with
							// typeMetaData is a reference; otherwise a positive typeCode maps to a
							// simple class through MDStaticUtils.
							FieldMetaData fmd = ((ClassMetaData)((OQLAST)variables.get(extentIterator)).OqlType).
								getFieldMetaData(p4_AST.getLabel());
							if (fmd != null) {
								if (fmd.typeMetaData != null) {
									p4_AST.OqlType = fmd.typeMetaData;
								}
								else if (fmd.typeCode > 0) {
									p4_AST.OqlType = 
										MDStaticUtils.toSimpleClass(MDStaticUtils.toSimpleName(fmd.typeCode));
								}
								else {
									reportError(new antlr.RecognitionException("Field \"" + p4_AST.getLabel() +
										"\" is not a reference or base type."));
								}
							}
						}
						// Reached both when no lookup matched and after the "not a reference or
						// base type" error, so that case reports two errors.
						if (p4_AST.OqlType == null) {
							reportError(new antlr.RecognitionException("Unknown type for \"" + p4_AST.getLabel() + "\"."));
						}
					}
					// The label is returned even when typing failed, so outer dot paths still get
					// their text.
					st = p4_AST.getLabel();
				}
				break;
			}
			case TOK_DOT:
			{
				antlr.collections.AST __t72 = _t;
				OQLAST tmp30_AST = null;
				if (_t != ASTNULL) {
					tmp30_AST = (OQLAST) _t;
				}
				match(_t,TOK_DOT);
				_t = _t.getFirstChild();
				q1_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp1_st = pathDereference(_t);
				_t = retTree_;
				q2_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp2_st = memberAccess(_t);
				_t = retTree_;
				_t = __t72;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					// The left side is walked first so that its type is on q1 when the parser
					// combines it with the member name. For p.address.city, DOT(p, address) is
					// walked first and returns "p.address"; the outer dot then gives
					// "p.address.city".
					pathDereference_AST_in.OqlType = parser.getTypeForPathDereference(tmp1_st, tmp2_st, 
						q1_AST, q2_AST, this);
					st = tmp1_st + "." + tmp2_st;
				}
				break;
			}
			default:
			{
				// A TYPE_CAST node can take two shapes: (Identifier, operand) or (qualified name,
				// operand). A trial walk with guessing raised tests the first shape. Nested rules
				// rethrow instead of reporting, any failure clears synPredMatched75, and _t is
				// reset so the real walk starts again at the cast node.
				bool synPredMatched75 = false;
				if ((_t.Type == TYPE_CAST)) {
					antlr.collections.AST tmp3_AST_in = _t;
					synPredMatched75 = true;
					inputState.guessing++;
					try {
						antlr.collections.AST __t75 = _t;
						OQLAST tmp31_AST = null;
						if (_t != ASTNULL) {
							tmp31_AST = (OQLAST) _t;
						}
						match(_t,TYPE_CAST);
						_t = _t.getFirstChild();
						OQLAST tmp32_AST = null;
						if (_t != ASTNULL) {
							tmp32_AST = (OQLAST) _t;
						}
						match(_t,Identifier);
						_t = _t.getNextSibling();
						pathDereference(_t);
						_t = retTree_;
						_t = __t75;
						_t = _t.getNextSibling();
					}
					catch (antlr.RecognitionException) {
						synPredMatched75 = false;
					}
					// _t and guessing are restored whether or not the trial matched.
					_t = tmp3_AST_in;
					inputState.guessing--;
				}
				if ( synPredMatched75 ) {
					antlr.collections.AST __t76 = _t;
					OQLAST tmp33_AST = null;
					if (_t != ASTNULL) {
						tmp33_AST = (OQLAST) _t;
					}
					match(_t,TYPE_CAST);
					_t = _t.getFirstChild();
					p3_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
					match(_t,Identifier);
					_t = _t.getNextSibling();
					p4_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
					pathDereference(_t);
					_t = retTree_;
					_t = __t76;
					_t = _t.getNextSibling();
					if ( inputState.guessing==0 ) {
						// The label is looked up first as an import alias. Failing that, it is
						// looked up as a metadata alias, and the resulting class name is cached in
						// imports. Failing that too, it is taken as a full class name.
						string impClassName = (string) imports.get(p3_AST.getLabel());
						ClassMetaData clmd = null;
						if(impClassName == null)
						{
							clmd = jmd.getClassMetaDataByAlias(p3_AST.getLabel());
							if(clmd != null)
							{
								impClassName = clmd.qname;
								imports.put(p3_AST.getLabel(), impClassName);
							}
							else
							{
								impClassName = p3_AST.getLabel();
								clmd = jmd.getClassMetaData(impClassName);
							}
						}
						else
						{
							clmd = jmd.getClassMetaData(impClassName);
						}
						if (clmd == null) {
							reportError(new antlr.RecognitionException("Class \"" + impClassName +
								"\" not found in meta data"));
						}
						else {
							// The operand must already carry a ClassMetaData type. An untyped
							// operand is reported as an error, and a base type throws an
							// InvalidCastException.
							ClassMetaData cmd = (ClassMetaData)p4_AST.OqlType;
							if (cmd == null) {
								reportError(new antlr.RecognitionException("Unknown type of cast operand for class \"" +
									impClassName + "\"."));
							}
							else if (clmd.isAncestorOrSelf(cmd) || cmd.isAncestorOrSelf(clmd)) {
								pathDereference_AST_in.OqlType = clmd;
							}
							else {
								reportError(new antlr.RecognitionException("Wrong cast, types \"" + clmd + "\" and \""
									+ cmd + "\" are not related."));
							}
						}
					}
				}
				else if ((_t.Type == TYPE_CAST )) 
				{
					antlr.collections.AST __t83 = _t;
					OQLAST tmp37_AST = null;
					if (_t != ASTNULL) 
					{
						tmp37_AST = (OQLAST) _t;
					}
					match(_t,TYPE_CAST);
					_t = _t.getFirstChild();
					q1_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
					// qualifiedClassName joins the dotted children, so DOT(DOT(a, b), C) gives
					// "a.b.C".
					tmp_st = qualifiedClassName(_t);
					_t = retTree_;
					q2_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
					pathDereference(_t);
					_t = retTree_;
					_t = __t83;
					_t = _t.getNextSibling();
					if ( inputState.guessing==0 ) 
					{
						// A direct metadata lookup by full name only; imports and aliases are not
						// consulted in this branch.
						ClassMetaData clmd = jmd.getClassMetaData(tmp_st);
						if (clmd == null) 
						{
							reportError(new antlr.RecognitionException("Class \"" + tmp_st + "\" not found in meta data."));
						}
						else 
						{
							ClassMetaData cmd = (ClassMetaData)q2_AST.OqlType;
							if (cmd == null) 
							{
								reportError(new antlr.RecognitionException("Unknown type of cast operand for class \"" +
									tmp_st + "\"."));
							}
							else if (clmd.isAncestorOrSelf(cmd) || cmd.isAncestorOrSelf(clmd)) 
							{
								pathDereference_AST_in.OqlType = clmd;
								// The name node's text is replaced by the joined class name.
								q1_AST.setText(tmp_st);
							}
							else 
							{
								reportError(new antlr.RecognitionException("Wrong cast, types \"" + clmd + "\" and \""
									+ cmd + "\" are not related."));
							}
						}
					}
				}
				else if ((tokenSet_2_.member(_t.Type))) 
				{
					arithmeticExpr(_t);
					_t = retTree_;
				}
				else if ((tokenSet_3_.member(_t.Type))) 
				{
					booleanExpr(_t);
					_t = retTree_;
				}
				else 
				{
					throw new antlr.NoViableAltException(_t);
				}
				break;
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
		return st;
	}
	
	/// <summary>
	/// Checks the shape of an aggregate: count takes * or a path, while sum, min, max and avg each
	/// take a path. The aggregate node itself gets no type here.
	/// </summary>
	public void aggregateFunction(antlr.collections.AST _t) {
		
		OQLAST aggregateFunction_AST_in = (OQLAST)_t;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case LITERAL_count:
			{
				antlr.collections.AST __t63 = _t;
				OQLAST tmp38_AST = null;
				if (_t != ASTNULL) {
					tmp38_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_count);
				_t = _t.getFirstChild();
				if (_t == null) _t = ASTNULL;
				// count(*) needs no operand typing.
				if (_t.Type == TOK_STAR) {
					OQLAST tmp39_AST = null;
					if (_t != ASTNULL) {
						tmp39_AST = (OQLAST) _t;
					}
					match(_t,TOK_STAR);
					_t = _t.getNextSibling();
				}
				else if (tokenSet_1_.member(_t.Type)) {
					pathDereference(_t);
					_t = retTree_;
				}
				else {
					throw new antlr.NoViableAltException(_t);
				}
				_t = __t63;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_sum:
			{
				antlr.collections.AST __t65 = _t;
				OQLAST tmp40_AST = null;
				if (_t != ASTNULL) {
					tmp40_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_sum);
				_t = _t.getFirstChild();
				pathDereference(_t);
				_t = retTree_;
				_t = __t65;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_min:
			{
				antlr.collections.AST __t66 = _t;
				OQLAST tmp41_AST = null;
				if (_t != ASTNULL) {
					tmp41_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_min);
				_t = _t.getFirstChild();
				pathDereference(_t);
				_t = retTree_;
				_t = __t66;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_max:
			{
				antlr.collections.AST __t67 = _t;
				OQLAST tmp42_AST = null;
				if (_t != ASTNULL) {
					tmp42_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_max);
				_t = _t.getFirstChild();
				pathDereference(_t);
				_t = retTree_;
				_t = __t67;
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_avg:
			{
				antlr.collections.AST __t68 = _t;
				OQLAST tmp43_AST = null;
				if (_t != ASTNULL) {
					tmp43_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_avg);
				_t = _t.getFirstChild();
				pathDereference(_t);
				_t = retTree_;
				_t = __t68;
				_t = _t.getNextSibling();
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Types the collection side of an iterator definition. A bare identifier is only consumed;
	/// iteratorDefinition resolves it as an extent. A dotted path types its left side, looks up the
	/// member as a field of that class, and puts the field's element type on the DOT node. For
	/// example, p.orders, where orders is a collection of Order, gives Order.
	/// </summary>
	public void setReference(antlr.collections.AST _t) {
		
		OQLAST setReference_AST_in = (OQLAST)_t;
		OQLAST p2_AST = null;
		OQLAST p3_AST = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case Identifier:
			{
				OQLAST tmp44_AST = null;
				if (_t != ASTNULL) {
					tmp44_AST = (OQLAST) _t;
				}
				match(_t,Identifier);
				_t = _t.getNextSibling();
				break;
			}
			case TOK_DOT:
			{
				antlr.collections.AST __t39 = _t;
				OQLAST tmp45_AST = null;
				if (_t != ASTNULL) {
					tmp45_AST = (OQLAST) _t;
				}
				match(_t,TOK_DOT);
				_t = _t.getFirstChild();
				p2_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				pathDereference(_t);
				_t = retTree_;
				p3_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				memberAccess(_t);
				_t = retTree_;
				_t = __t39;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					// An untyped left side stops here with a single error instead of reaching the
					// cast below.
					if (p2_AST.OqlType == null) {
						reportError(new antlr.RecognitionException("Unknown type"));
					}
					else {
						// The left side is assumed to be a class; a simple type would throw
						// InvalidCastException.
						ClassMetaData cmd = (ClassMetaData)p2_AST.OqlType;
						FieldMetaData fmd = cmd.getFieldMetaData(p3_AST.getLabel());
						if (fmd == null) {
							reportError(new antlr.RecognitionException("Field \"" + p3_AST.getLabel() +
								"\" not found in " + cmd));
						}
						else {
							// Element metadata takes precedence. Otherwise a positive
							// elementTypeCode gives a collection of simple values, typed through
							// MDStaticUtils.
							ClassMetaData cmd1 = fmd.elementTypeMetaData;
							if (cmd1 == null) {
								if (fmd.elementTypeCode > 0) {
									setReference_AST_in.OqlType = MDStaticUtils.toSimpleClass(MDStaticUtils.toSimpleName(fmd.elementTypeCode));
								}
								else {
									reportError(new antlr.RecognitionException("Field \"" + p3_AST.getLabel() +
										"\" is not a set of (persistent class or base type)."));
								}
							}
							else {
								setReference_AST_in.OqlType = cmd1;
							}
						}
					}
				}
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Accepts one Identifier and returns its label; it returns null while guessing.
	/// </summary>
	public string  memberAccess(antlr.collections.AST _t) {
		string  st;
		
		OQLAST memberAccess_AST_in = (OQLAST)_t;
		OQLAST a_AST = null;
		
		st = null;
		
		try {      // for error handling
			a_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
			match(_t,Identifier);
			_t = _t.getNextSibling();
			if ( inputState.guessing==0 ) {
				st = a_AST.getLabel();
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
		return st;
	}
	
	/// <summary>
	/// Checks that a node is a condition. Binary connectives and not recurse on their operands.
	/// Exists and for all define their iterator first. A dot path must have boolean type. true and
	/// false are accepted as they are, and comparisons go to relationExpr.
	/// </summary>
	public void booleanExpr(antlr.collections.AST _t) {
		
		OQLAST booleanExpr_AST_in = (OQLAST)_t;
		OQLAST p22_AST = null;
		OQLAST p9_AST = null;
		string tmp_st1 = null;
		string tmp_st2 = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case TOK_AND:
			{
				antlr.collections.AST __t94 = _t;
				OQLAST tmp46_AST = null;
				if (_t != ASTNULL) {
					tmp46_AST = (OQLAST) _t;
				}
				match(_t,TOK_AND);
				_t = _t.getFirstChild();
				// Both operands must themselves be conditions; the connective node itself gets no
				// type.
				booleanExpr(_t);
				_t = retTree_;
				booleanExpr(_t);
				_t = retTree_;
				_t = __t94;
				_t = _t.getNextSibling();
				break;
			}
			case TOK_OR:
			{
				antlr.collections.AST __t95 = _t;
				OQLAST tmp47_AST = null;
				if (_t != ASTNULL) {
					tmp47_AST = (OQLAST) _t;
				}
				match(_t,TOK_OR);
				_t = _t.getFirstChild();
				booleanExpr(_t);
				_t = retTree_;
				booleanExpr(_t);
				_t = retTree_;
				_t = __t95;
				_t = _t.getNextSibling();
				break;
			}
			case TOK_ORELSE:
			{
				antlr.collections.AST __t96 = _t;
				OQLAST tmp48_AST = null;
				if (_t != ASTNULL) {
					tmp48_AST = (OQLAST) _t;
				}
				match(_t,TOK_ORELSE);
				_t = _t.getFirstChild();
				booleanExpr(_t);
				_t = retTree_;
				booleanExpr(_t);
				_t = retTree_;
				_t = __t96;
				_t = _t.getNextSibling();
				break;
			}
			case TOK_ANDTHEN:
			{
				antlr.collections.AST __t93 = _t;
				OQLAST tmp49_AST = null;
				if (_t != ASTNULL) {
					tmp49_AST = (OQLAST) _t;
				}
				match(_t,TOK_ANDTHEN);
				_t = _t.getFirstChild();
				booleanExpr(_t);
				_t = retTree_;
				booleanExpr(_t);
				_t = retTree_;
				_t = __t93;
				_t = _t.getNextSibling();
				break;
			}
			case TOK_NOT:
			{
				antlr.collections.AST __t97 = _t;
				OQLAST tmp50_AST = null;
				if (_t != ASTNULL) {
					tmp50_AST = (OQLAST) _t;
				}
				match(_t,TOK_NOT);
				_t = _t.getFirstChild();
				booleanExpr(_t);
				_t = retTree_;
				_t = __t97;
				_t = _t.getNextSibling();
				break;
			}
			case EXISTS:
			{
				antlr.collections.AST __t98 = _t;
				OQLAST tmp51_AST = null;
				if (_t != ASTNULL) {
					tmp51_AST = (OQLAST) _t;
				}
				match(_t,EXISTS);
				_t = _t.getFirstChild();
				// Typing the iterator before the body makes its class available to paths inside
				// the body.
				iteratorDefinition(_t);
				_t = retTree_;
				booleanExpr(_t);
				_t = retTree_;
				_t = __t98;
				_t = _t.getNextSibling();
				break;
			}
			case FOR_ALL:
			{
				antlr.collections.AST __t99 = _t;
				OQLAST tmp52_AST = null;
				if (_t != ASTNULL) {
					tmp52_AST = (OQLAST) _t;
				}
				match(_t,FOR_ALL);
				_t = _t.getFirstChild();
				iteratorDefinition(_t);
				_t = retTree_;
				booleanExpr(_t);
				_t = retTree_;
				_t = __t99;
				_t = _t.getNextSibling();
				break;
			}
			case TOK_DOT:
			{
				antlr.collections.AST __t100 = _t;
				OQLAST tmp53_AST = null;
				if (_t != ASTNULL) {
					tmp53_AST = (OQLAST) _t;
				}
				match(_t,TOK_DOT);
				_t = _t.getFirstChild();
				p22_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p9_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = memberAccess(_t);
				_t = retTree_;
				_t = __t100;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					object o2 = parser.getTypeForPathDereference(tmp_st1, tmp_st2, 
						p22_AST, p9_AST, this);
					// A reference comparison against the parser's boolean type object. A path
					// whose type is any other object, including null, is reported.
					if (o2 != (object)parser.booleanType()) {
						string str = tmp_st1 + "." + tmp_st2;
						reportError(new antlr.RecognitionException("The expression \"" + str +
							"\" is not of boolean type."));
					}
				}
				break;
			}
			case LITERAL_true:
			{
				OQLAST tmp54_AST = null;
				if (_t != ASTNULL) {
					tmp54_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_true);
				_t = _t.getNextSibling();
				break;
			}
			case LITERAL_false:
			{
				OQLAST tmp55_AST = null;
				if (_t != ASTNULL) {
					tmp55_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_false);
				_t = _t.getNextSibling();
				break;
			}
			case TOK_EQ:
			case TOK_LE:
			case TOK_GE:
			case TOK_NE:
			case TOK_LT:
			case TOK_GT:
			case COMPARISON_MODIFICATOR:
			case LITERAL_in:
			case LITERAL_like:
			// Token 80, named "not like" in tokenNames_.
			case 80:
			{
				relationExpr(_t);
				_t = retTree_;
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Types both sides of each comparison and then lets parser.handleParameterDefinition relate
	/// them. It passes this walker and the parameters map, and the last argument is true only for
	/// like and not like.
	/// </summary>
	public void relationExpr(antlr.collections.AST _t) {
		
		OQLAST relationExpr_AST_in = (OQLAST)_t;
		OQLAST p7_AST = null;
		OQLAST p5_AST = null;
		OQLAST p6_AST = null;
		OQLAST p8_AST = null;
		OQLAST p13_AST = null;
		OQLAST p14_AST = null;
		OQLAST p15_AST = null;
		OQLAST p16_AST = null;
		OQLAST p17_AST = null;
		OQLAST p18_AST = null;
		OQLAST p25_AST = null;
		OQLAST p19_AST = null;
		OQLAST p20_AST = null;
		OQLAST p23_AST = null;
		OQLAST p27_AST = null;
		OQLAST p28_AST = null;
		OQLAST p29_AST = null;
		OQLAST p10_AST = null;
		OQLAST p12_AST = null;
		
		string tmp_st1 = null;
		string tmp_st2 = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case TOK_EQ:
			{
				antlr.collections.AST __t105 = _t;
				OQLAST tmp56_AST = null;
				if (_t != ASTNULL) {
					tmp56_AST = (OQLAST) _t;
				}
				match(_t,TOK_EQ);
				_t = _t.getFirstChild();
				p25_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				// Both operands are walked before the call below, so their nodes already carry
				// types when handleParameterDefinition sees them.
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p19_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = pathDereference(_t);
				_t = retTree_;
				_t = __t105;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p25_AST, p19_AST, tmp_st1, 
						tmp_st2, this, parameters, false);
				}
				break;
			}
			case TOK_NE:
			{
				antlr.collections.AST __t106 = _t;
				OQLAST tmp57_AST = null;
				if (_t != ASTNULL) {
					tmp57_AST = (OQLAST) _t;
				}
				match(_t,TOK_NE);
				_t = _t.getFirstChild();
				p23_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p15_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = pathDereference(_t);
				_t = retTree_;
				_t = __t106;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p23_AST, p15_AST, tmp_st1, 
						tmp_st2, this, parameters, false);
				}
				break;
			}
			case TOK_LT:
			{
				antlr.collections.AST __t107 = _t;
				OQLAST tmp58_AST = null;
				if (_t != ASTNULL) {
					tmp58_AST = (OQLAST) _t;
				}
				match(_t,TOK_LT);
				_t = _t.getFirstChild();
				p17_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p20_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = pathDereference(_t);
				_t = retTree_;
				_t = __t107;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p17_AST, p20_AST, tmp_st1, 
						tmp_st2, this, parameters, false);
				}
				break;
			}
			case TOK_GT:
			{
				antlr.collections.AST __t108 = _t;
				OQLAST tmp59_AST = null;
				if (_t != ASTNULL) {
					tmp59_AST = (OQLAST) _t;
				}
				match(_t,TOK_GT);
				_t = _t.getFirstChild();
				p27_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p28_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				// Only > accepts a nested program on its right, through selectOrPathDereference.
				tmp_st2 = selectOrPathDereference(_t);
				_t = retTree_;
				_t = __t108;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p27_AST, p28_AST, tmp_st1, 
						tmp_st2, this, parameters, false);
				}
				break;
			}
			case TOK_LE:
			{
				antlr.collections.AST __t109 = _t;
				OQLAST tmp60_AST = null;
				if (_t != ASTNULL) {
					tmp60_AST = (OQLAST) _t;
				}
				match(_t,TOK_LE);
				_t = _t.getFirstChild();
				p29_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p12_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = pathDereference(_t);
				_t = retTree_;
				_t = __t109;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p29_AST, p12_AST, tmp_st1, 
						tmp_st2, this, parameters, false);
				}
				break;
			}
			case TOK_GE:
			{
				antlr.collections.AST __t110 = _t;
				OQLAST tmp61_AST = null;
				if (_t != ASTNULL) {
					tmp61_AST = (OQLAST) _t;
				}
				match(_t,TOK_GE);
				_t = _t.getFirstChild();
				p10_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p18_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = pathDereference(_t);
				_t = retTree_;
				_t = __t110;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p10_AST, p18_AST, tmp_st1, 
						tmp_st2, this, parameters, false);
				}
				break;
			}
			case COMPARISON_MODIFICATOR:
			{
				antlr.collections.AST __t111 = _t;
				OQLAST tmp62_AST = null;
				if (_t != ASTNULL) {
					tmp62_AST = (OQLAST) _t;
				}
				// COMPARISON_MODIFICATOR(Identifier, relation). The identifier names the modifier,
				// and the nested relation is walked before the checks.
				match(_t,COMPARISON_MODIFICATOR);
				_t = _t.getFirstChild();
				p6_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
				match(_t,Identifier);
				_t = _t.getNextSibling();
				p7_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				relationExpr(_t);
				_t = retTree_;
				_t = __t111;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					// The left operand of the inner relation decides the check. Its type, or for a
					// parameter that parameter's clazz, must be the parser's string or char type.
					// For example, a string field with ic passes both checks, while an int field
					// reports the first error.
					object p26_AST = ((OQLAST)p7_AST.getFirstChild()).OqlType;
					if(parser.isOQLParameterDefinition(p26_AST))
					{
						p26_AST = ((OQLParameterDefinition)p26_AST).clazz;
					}
					if (!(p26_AST == (object)parser.stringType()) && 
						!(p26_AST == (object)parser.charType())) {
						reportError(new antlr.RecognitionException(
							"Comparison modification (i.e ignore case) is only possible for string or char fields."));
					}
					// Only ic or ci, compared through parser.EqualsLowerCase, are accepted. Both
					// checks can report on the same node.
					if (!parser.EqualsLowerCase(p6_AST.getLabel(), "ic") &&  
						!parser.EqualsLowerCase(p6_AST.getLabel(), "ci")) {
						reportError(new antlr.RecognitionException("Comparison modification " + 
							p6_AST.getLabel() + " is not supported."));
					}
				}
				break;
			}
			case LITERAL_like:
			{
				antlr.collections.AST __t112 = _t;
				OQLAST tmp63_AST = null;
				if (_t != ASTNULL) {
					tmp63_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_like);
				_t = _t.getFirstChild();
				p16_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p14_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = pathDereference(_t);
				_t = retTree_;
				_t = __t112;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p16_AST, p14_AST, tmp_st1, 
						tmp_st2, this, parameters, true);
				}
				break;
			}
			case 80:
			{
				antlr.collections.AST __t113 = _t;
				OQLAST tmp64_AST = null;
				if (_t != ASTNULL) {
					tmp64_AST = (OQLAST) _t;
				}
				match(_t,80);
				_t = _t.getFirstChild();
				p5_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				p13_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = pathDereference(_t);
				_t = retTree_;
				_t = __t113;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					parser.handleParameterDefinition(p5_AST, p13_AST, tmp_st1, 
						tmp_st2, this, parameters, true);
				}
				break;
			}
			case LITERAL_in:
			{
				antlr.collections.AST __t114 = _t;
				OQLAST tmp65_AST = null;
				if (_t != ASTNULL) {
					tmp65_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_in);
				_t = _t.getFirstChild();
				// The left side is typed as a path, and the right side may be an extent name.
				p8_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st1 = pathDereference(_t);
				_t = retTree_;
				OQLAST tmp66_AST_in = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				tmp_st2 = extentOrPathDereference(_t);
				_t = retTree_;
				_t = __t114;
				_t = _t.getNextSibling();
				// An untyped left operand labelled not means the input was read as (not x) in y.
				// The hint is inserted at index 0, so it becomes the first error the parser holds.
				if ( inputState.guessing==0 && p8_AST.OqlType == null && parser.Equals(p8_AST.getLabel(), "not")) {
					string errinfo = "The operator \"not\" has higher precedence than operator \"in\". " +
						"Did you forget parenthesis in membership " +
						"testing expression \"in " + (tmp_st2 == null ? "" : tmp_st2) +"\"?";
					parser.errors.add(0, new antlr.RecognitionException(errinfo));
				}
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Right side of &gt;. It is a path if its type is in tokenSet_1_, which is tested first, or a
	/// nested program if its type is in tokenSet_4_. In the nested case st is set to a constant
	/// string, so callers still get non-null text.
	/// </summary>
	public string selectOrPathDereference(antlr.collections.AST _t) 
	{
		string st;
		
		OQLAST selectOrPathDereference_AST_in = (OQLAST)_t;
		st = null;
		
		try 
		{      // for error handling
			if (_t == null) _t = ASTNULL;
			if (tokenSet_1_.member(_t.Type)) 
			{
				st = pathDereference(_t);
				_t = retTree_;
			}
			else if (tokenSet_4_.member(_t.Type)) 
			{
				queryProgram(_t);
				_t = retTree_;
				if ( inputState.guessing==0 ) 
				{
					st = "haha";
				}
			}
			else 
			{
				throw new antlr.NoViableAltException(_t);
			}
		}
		catch (antlr.RecognitionException ex) 
		{
			if (inputState.guessing==0) 
			{
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} 
			else 
			{
				throw;
			}
		}
		retTree_ = _t;
		return st;
	}
	
	/// <summary>
	/// Right side of in. A bare identifier is always treated as an extent name, never as a
	/// variable, and its node gets an OQLExtentDefinition. Any other path form goes to
	/// pathDereference.
	/// </summary>
	public string  extentOrPathDereference(antlr.collections.AST _t) {
		string  st;
		
		OQLAST extentOrPathDereference_AST_in = (OQLAST)_t;
		OQLAST e1_AST = null;
		
		st = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			if ((_t.Type == Identifier)) {
				e1_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
				match(_t,Identifier);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					string s = e1_AST.getLabel();
					st = s;
					string impClassName = null;
					object o = extents.get(s);
					if (o != null) {
						impClassName = (string)o;
					}
					// The same lookup as in iteratorDefinition, but without the check for earlier
					// parser errors.
					ClassMetaData clmd = parser.getClassMetaDataForExtent(jmd, imports, s, impClassName);
					if (clmd  == null){
						reportError(new antlr.RecognitionException("No class found for extent \"" + s + "\"."));
					}
					else{
						e1_AST.OqlType = new OQLExtentDefinition(s, clmd);
					}
				}
			}
			else if ((tokenSet_1_.member(_t.Type))) {
				st = pathDereference(_t);
				_t = retTree_;
			}
			else {
				throw new antlr.NoViableAltException(_t);
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
		return st;
	}
	
	/// <summary>
	/// Rebuilds a dotted class name from Identifier and DOT nodes, for example "a.b.C". It returns
	/// null while guessing.
	/// </summary>
	public string  qualifiedClassName(antlr.collections.AST _t) {
		string  st;
		
		OQLAST qualifiedClassName_AST_in = (OQLAST)_t;
		OQLAST a_AST = null;
		
		st = null;
		string st1 = null;
		string st2 = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case Identifier:
			{
				a_AST = (_t == ASTNULL) ? null : (OQLAST)_t;
				match(_t,Identifier);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					st = a_AST.getLabel();
				}
				break;
			}
			case TOK_DOT:
			{
				antlr.collections.AST __t79 = _t;
				OQLAST tmp67_AST = null;
				if (_t != ASTNULL) {
					tmp67_AST = (OQLAST) _t;
				}
				match(_t,TOK_DOT);
				_t = _t.getFirstChild();
				st1 = qualifiedClassName(_t);
				_t = retTree_;
				st2 = qualifiedClassName(_t);
				_t = retTree_;
				_t = __t79;
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					st = st1 + "." + st2;
				}
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
		return st;
	}
	
	/// <summary>
	/// Types arithmetic operands. Literals and aggregates are delegated. + and - take one or two
	/// path operands, and * and / take exactly two. Only the one-operand forms of + and - pass a
	/// type up, copied from the operand: -x with x a double leaves the minus node a double.
	/// Two-operand nodes and * and / nodes stay untyped.
	/// </summary>
	public void arithmeticExpr(antlr.collections.AST _t) {
		
		OQLAST arithmeticExpr_AST_in = (OQLAST)_t;
		
		OQLAST p30_AST = null;
		OQLAST p24_AST = null;
		OQLAST p3_AST = null;
		OQLAST p2_AST = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case TOK_TIMESTAMP_LITERAL:
			case TOK_UNSIGNED_INTEGER:
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			case TOK_EXACT_NUMERIC_LITERAL:
			case TOK_DATE_LITERAL:
			case TOK_TIME_LITERAL:
			case CharLiteral:
			case StringLiteral:
			case LITERAL_nil:
			case LITERAL_undefined:
			case LITERAL_true:
			case LITERAL_false:
			{
				literal(_t);
				_t = retTree_;
				break;
			}
			case LITERAL_sum:
			case LITERAL_min:
			case LITERAL_max:
			case LITERAL_avg:
			case LITERAL_count:
			{
				aggregateFunction(_t);
				_t = retTree_;
				break;
			}
			case TOK_PLUS:
			{
				antlr.collections.AST __t117 = _t;
				OQLAST tmp68_AST = null;
				if (_t != ASTNULL) {
					tmp68_AST = (OQLAST) _t;
				}
				match(_t,TOK_PLUS);
				_t = _t.getFirstChild();
				p30_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				pathDereference(_t);
				_t = retTree_;
				// After the first operand, either a second path or the end of the children (type
				// 3) may follow; anything else fails.
				if (_t == null) _t = ASTNULL;
				if (tokenSet_1_.member(_t.Type)) {
					p24_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
					pathDereference(_t);
					_t = retTree_;
				}
				else if (_t.Type != NULL_TREE_LOOKAHEAD) {
					throw new antlr.NoViableAltException(_t);
				}
				_t = __t117;
				_t = _t.getNextSibling();
				// p24_AST stays null only when no second operand was walked, which is the unary
				// form.
				if (inputState.guessing == 0 && p24_AST == null) {
					arithmeticExpr_AST_in.OqlType = p30_AST.OqlType;
				}
				break;
			}
			case TOK_MINUS:
			{
				antlr.collections.AST __t119 = _t;
				OQLAST tmp69_AST = null;
				if (_t != ASTNULL) {
					tmp69_AST = (OQLAST) _t;
				}
				match(_t,TOK_MINUS);
				_t = _t.getFirstChild();
				p3_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				pathDereference(_t);
				_t = retTree_;
				if (_t == null) _t = ASTNULL;
				if (tokenSet_1_.member(_t.Type)) {
					p2_AST = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
					pathDereference(_t);
					_t = retTree_;
				}
				else if (_t.Type != NULL_TREE_LOOKAHEAD) {
					throw new antlr.NoViableAltException(_t);
				}
				_t = __t119;
				_t = _t.getNextSibling();
				if (inputState.guessing == 0 && p2_AST == null) {
					arithmeticExpr_AST_in.OqlType = p3_AST.OqlType;
				}
				break;
			}
			case TOK_STAR:
			{
				antlr.collections.AST __t121 = _t;
				OQLAST tmp70_AST = null;
				if (_t != ASTNULL) {
					tmp70_AST = (OQLAST) _t;
				}
				match(_t,TOK_STAR);
				_t = _t.getFirstChild();
				OQLAST tmp71_AST_in = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				pathDereference(_t);
				_t = retTree_;
				OQLAST tmp72_AST_in = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				pathDereference(_t);
				_t = retTree_;
				_t = __t121;
				_t = _t.getNextSibling();
				break;
			}
			case TOK_SLASH:
			{
				antlr.collections.AST __t123 = _t;
				OQLAST tmp73_AST = null;
				if (_t != ASTNULL) {
					tmp73_AST = (OQLAST) _t;
				}
				match(_t,TOK_SLASH);
				_t = _t.getFirstChild();
				OQLAST tmp74_AST_in = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				pathDereference(_t);
				_t = retTree_;
				OQLAST tmp75_AST_in = (_t == ASTNULL) ? null : (_t == ASTNULL) ? null : (OQLAST)_t;
				pathDereference(_t);
				_t = retTree_;
				_t = __t123;
				_t = _t.getNextSibling();
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Sets the literal node's type from the parser's basic types. true and false are boolean,
	/// unsigned integers int64, approximate and exact numerics double, timestamps date-time and nil
	/// object; char and string literals get the matching types. Date, time and undefined literals
	/// are matched but reported as unsupported and stay untyped.
	/// </summary>
	public void literal(antlr.collections.AST _t) {
		
		OQLAST literal_AST_in = (OQLAST)_t;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type ) {
			case LITERAL_true:
			{
				OQLAST tmp76_AST = null;
				if (_t != ASTNULL) {
					tmp76_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_true);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					literal_AST_in.OqlType = parser.booleanType();
				}
				break;
			}
			case LITERAL_false:
			{
				OQLAST tmp77_AST = null;
				if (_t != ASTNULL) {
					tmp77_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_false);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					literal_AST_in.OqlType = parser.booleanType();
				}
				break;
			}
			case TOK_UNSIGNED_INTEGER:
			{
				OQLAST tmp78_AST = null;
				if (_t != ASTNULL) {
					tmp78_AST = (OQLAST) _t;
				}
				match(_t,TOK_UNSIGNED_INTEGER);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					// Every unsigned integer is typed int64, whatever its size.
					literal_AST_in.OqlType = parser.int64Type();
				}
				break;
			}
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			{
				OQLAST tmp79_AST = null;
				if (_t != ASTNULL) {
					tmp79_AST = (OQLAST) _t;
				}
				match(_t,TOK_APPROXIMATE_NUMERIC_LITERAL);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					literal_AST_in.OqlType = parser.doubleType();
				}
				break;
			}
			case TOK_EXACT_NUMERIC_LITERAL:
			{
				OQLAST tmp80_AST = null;
				if (_t != ASTNULL) {
					tmp80_AST = (OQLAST) _t;
				}
				match(_t,TOK_EXACT_NUMERIC_LITERAL);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					// Exact numerics get double, the same as approximate ones.
					literal_AST_in.OqlType = parser.doubleType();
				}
				break;
			}
			case CharLiteral:
			{
				OQLAST tmp81_AST = null;
				if (_t != ASTNULL) {
					tmp81_AST = (OQLAST) _t;
				}
				match(_t,CharLiteral);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					literal_AST_in.OqlType = parser.charType();
				}
				break;
			}
			case StringLiteral:
			{
				OQLAST tmp82_AST = null;
				if (_t != ASTNULL) {
					tmp82_AST = (OQLAST) _t;
				}
				match(_t,StringLiteral);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					literal_AST_in.OqlType = parser.stringType();
				}
				break;
			}
			case TOK_DATE_LITERAL:
			{
				OQLAST tmp83_AST = null;
				if (_t != ASTNULL) {
					tmp83_AST = (OQLAST) _t;
				}
				match(_t,TOK_DATE_LITERAL);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					reportError(new antlr.RecognitionException("Date literals are not supported yet."));
				}
				break;
			}
			case TOK_TIME_LITERAL:
			{
				OQLAST tmp84_AST = null;
				if (_t != ASTNULL) {
					tmp84_AST = (OQLAST) _t;
				}
				match(_t,TOK_TIME_LITERAL);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					reportError(new antlr.RecognitionException("Time literals are not supported yet."));
				}
				break;
			}
			case TOK_TIMESTAMP_LITERAL:
			{
				OQLAST tmp85_AST = null;
				if (_t != ASTNULL) {
					tmp85_AST = (OQLAST) _t;
				}
				match(_t,TOK_TIMESTAMP_LITERAL);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					literal_AST_in.OqlType = parser.dateTimeType();
				}
				break;
			}
			case LITERAL_nil:
			{
				OQLAST tmp86_AST = null;
				if (_t != ASTNULL) {
					tmp86_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_nil);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					literal_AST_in.OqlType = parser.objectType();
				}
				break;
			}
			case LITERAL_undefined:
			{
				OQLAST tmp87_AST = null;
				if (_t != ASTNULL) {
					tmp87_AST = (OQLAST) _t;
				}
				match(_t,LITERAL_undefined);
				_t = _t.getNextSibling();
				if ( inputState.guessing==0 ) {
					reportError(new antlr.RecognitionException("Keyword \"undefined\" is not supported yet."));
				}
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			}
		}
		catch (antlr.RecognitionException ex) {
			if (inputState.guessing==0) {
				reportError(ex);
				if (_t != null) {_t = _t.getNextSibling();}
			} else {
				throw;
			}
		}
		retTree_ = _t;
	}
	

	/// <summary>
	/// Display names indexed by token type, so entry n names the token whose value is n. Entries 0
	/// and 2 are placeholders, and several types share a name, such as 22 and 23.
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
	/// Token sets are ANTLR BitSets: bit n of the word at index n / 64 marks type n as a member.
	/// Set 0 has eight words, the top six of them zero; the other sets have four.
	/// </summary>
	private static long[] mk_tokenSet_0_() {
		long[] data = new long[8];
		data[0]=-281474976710672L;
		data[1]=288230376151711742L;
		for (int i = 2; i<=7; i++) { data[i]=0L; }
		return data;
	}
	/// <summary>
	/// Used by queryProgram to skip the nodes between the select list and from.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_0_ = new antlr.collections.impl.BitSet(mk_tokenSet_0_());
	private static long[] mk_tokenSet_1_() {
		long[] data = { 296683398787727376L, 270215981803081986L, 0L, 0L};
		return data;
	}
	/// <summary>
	/// Path forms. selectList, aggregateFunction, arithmeticExpr and the two "or path" rules test
	/// this set before calling pathDereference.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_1_ = new antlr.collections.impl.BitSet(mk_tokenSet_1_());
	private static long[] mk_tokenSet_2_() {
		long[] data = { 4363687755792L, 270215981802979328L, 0L, 0L};
		return data;
	}
	/// <summary>
	/// Tested in pathDereference's fallback to send an operand to arithmeticExpr.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_2_ = new antlr.collections.impl.BitSet(mk_tokenSet_2_());
	private static long[] mk_tokenSet_3_() {
		long[] data = { 296111686831603712L, 216172782113886466L, 0L, 0L};
		return data;
	}
	/// <summary>
	/// Tested after tokenSet_2_ to send an operand to booleanExpr.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_3_ = new antlr.collections.impl.BitSet(mk_tokenSet_3_());
	private static long[] mk_tokenSet_4_() {
		long[] data = { 4701758010974799872L, 4164943876L, 0L, 0L};
		return data;
	}
	/// <summary>
	/// Used by selectOrPathDereference to recognise a nested program.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_4_ = new antlr.collections.impl.BitSet(mk_tokenSet_4_());
	
	/// <summary>
	/// Casts the base class's returnAST to OQLAST.
	/// </summary>
	public OQLAST getAST()
	{
		return (OQLAST)returnAST;
	}
	
}
}
