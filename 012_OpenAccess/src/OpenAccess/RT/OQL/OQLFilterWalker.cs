/*
 * Walks an already-parsed OQL syntax tree of OQLAST nodes with ANTLR's tree-parser machinery and
 * builds com.valvirel.core.jdo.query nodes for the select list, where clause, group-by/having part
 * and order-by list. Each rule method takes the current tree node, matches and consumes what it
 * expects, and leaves the position after it in retTree_, which the caller reads back before going
 * on. Nested constructs are entered through getFirstChild and left by restoring a saved node and
 * stepping to its next sibling. Results are either returned (whereClause, selectList, literal) or
 * stored in the public fields projection, groupby and orderings for the caller to read after the
 * walk. On a recognition error the rule reports through the owning OQLParser, skips one sibling
 * and yields whatever it had built so far, usually null.
 */
namespace OpenAccess.RT.OQL
{
	using System;

using com.valvirel.core.jdo.query;
	
	public partial class OQLFilterWalker : antlr.TreeParser
	{
		/// <summary>
		/// Token-type codes; each value is the index of the matching entry in tokenNames_, e.g.
		/// TOK_EQ = 15 lines up with "equality operator". Type 80 has no constant here but is
		/// matched literally in groupBy.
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
		/// Target of both reportError overloads, and the source of the isPrimaryExprNode,
		/// isCastNode and isReservedFieldNode checks used while building nodes; it is set only by
		/// the constructor that takes an OQLParser.
		/// </summary>
		private OQLParser parser;
		
		/// <summary>
		/// Inserts an AggregateNode between rn and its children: the aggregate takes over
		/// rn.childList, the children are re-parented to it, and it becomes rn's only child with rn
		/// as its parent.
		/// </summary>
		private void handleAggregate(com.valvirel.core.jdo.query.ResultNode rn, int aggregateType)
		{
			com.valvirel.core.jdo.query.AggregateNode aggregateNd = null;
			
			aggregateNd = new com.valvirel.core.jdo.query.AggregateNode(rn.childList, aggregateType);
			aggregateNd.setParentOnChildren();
			rn.childList = aggregateNd;
			aggregateNd.parent = rn;
		}

		public string extentIterator = null;
		/// <summary>
		/// Written by selectExpression, which resets it to null first so a previous walk's result
		/// can't remain; it stays null for "select *".
		/// </summary>
		public com.valvirel.core.jdo.query.ResultNode projection = null;
		/// <summary>
		/// Written by groupBy; its childList is the chain of grouping expressions and havingNode is
		/// null when no having condition follows.
		/// </summary>
		public com.valvirel.core.jdo.query.GroupingNode groupby = null;
		/// <summary>
		/// Written at the end of sortCriteria, in the order the criteria appear in the tree.
		/// </summary>
		public com.valvirel.core.jdo.query.OrderNode[] orderings = null;
		public bool isUnique = false;

		/// <summary>
		/// Accumulator that exists only while sortCriteria runs; sortCriterion appends to it, so
		/// sortCriterion must be reached through sortCriteria.
		/// </summary>
		private OQLList sortCriteriaList = null;

		/// <summary>
		/// Binds the walker to the parser so errors found while walking are reported the same way
		/// as parse errors.
		/// </summary>
		public OQLFilterWalker(OQLParser p)
		{
			this.parser = p;
		}

		public override void reportError(antlr.RecognitionException ex)
		{
			parser.reportError(ex);
		}

		public override void reportError(string s)
		{
			parser.reportError(s);
		}

		/// <summary>
		/// Warnings are discarded.
		/// </summary>
		public override void reportWarning(string s)
		{
		}

		/// <summary>
		/// Only fills tokenNames, the table ANTLR uses to describe tokens.
		/// </summary>
		public OQLFilterWalker()
		{
			tokenNames = tokenNames_;
		}
		
	/// <summary>
	/// Consumes a bare "*" without building anything, so projection stays null; any other start
	/// token is walked as a select list and wrapped in a ResultNode. A start token outside both
	/// case lists raises NoViableAltException, which is reported and recovered from here.
	/// </summary>
	public void selectExpression(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		
		OQLAST selectExpression_AST_in = (OQLAST)_t;
		projection = null; com.valvirel.core.jdo.query.Node expr = null;
		

		try {      // for error handling
			{
			// ASTNULL stands in for a missing node so the switch below can read a type instead of
			// dereferencing null; its type is NULL_TREE_LOOKAHEAD (3).
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type )
			{
			case TOK_STAR:
			{
				if ((object)_t != ASTNULL ) {
					// The cast result is discarded; the cast still throws if the node is not an
					// OQLAST.
					_ = (OQLAST)_t;
				}
				match(_t,TOK_STAR);
				_t = _t.getNextSibling();
				break;
			}
			case TOK_TIMESTAMP_LITERAL:
			case TOK_COMMA:
			case TOK_PLUS:
			case TOK_MINUS:
			case TOK_SLASH:
			case Identifier:
			case TOK_DOT:
			case LITERAL_true:
			case LITERAL_false:
			case LITERAL_nil:
			case LITERAL_avg:
			case LITERAL_max:
			case LITERAL_min:
			case LITERAL_sum:
			case LITERAL_count:
			case TOK_UNSIGNED_INTEGER:
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			case TOK_EXACT_NUMERIC_LITERAL:
			case CharLiteral:
			case StringLiteral:
			{
				expr=selectList(_t);
				_t = retTree_;
				// setParentOnChildren makes the ResultNode the parent of the expression nodes it
				// now owns.
				projection = new ResultNode(expr); projection.setParentOnChildren();
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
			}
		}
		catch (antlr.RecognitionException ex)
		{
			// Recovery: report through the parser, then move one sibling past the offending node
			// so the caller can continue from there.
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		// Every rule ends by publishing its final position in retTree_; callers copy it into their
		// own _t.
		retTree_ = _t;
		
}
	
	/// <summary>
	/// Returns the node built by booleanExpr for the whole condition tree, or null if walking it
	/// failed.
	/// </summary>
	public com.valvirel.core.jdo.query.Node  whereClause(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		com.valvirel.core.jdo.query.Node expr;
		
		OQLAST whereClause_AST_in = (OQLAST)_t;
		
		expr = null;
		
		try {      // for error handling
			expr=booleanExpr(_t);
			_t = retTree_;
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
		return expr;
	}
	
	/// <summary>
	/// Walks the grouping expressions, then takes an optional having condition when the next node's
	/// type is one a boolean expression can start with. Only after both succeed is groupby
	/// replaced, so an error keeps the previous groupby value.
	/// </summary>
	public void groupBy(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		
		OQLAST groupBy_AST_in = (OQLAST)_t;
		com.valvirel.core.jdo.query.Node expr; com.valvirel.core.jdo.query.Node havignExpr = null;
		
		
		try {      // for error handling
			expr=groupByElem(_t);
			_t = retTree_;
			{ // ( ... )?
				if (_t == null) _t = ASTNULL;
				// Case 3 is NULL_TREE_LOOKAHEAD, i.e. nothing follows the grouping list, which
				// means no having clause.
				switch ( _t.Type )
				{
				case TOK_EQ:
				case TOK_LE:
				case TOK_GE:
				case TOK_NE:
				case TOK_LT:
				case TOK_GT:
				case TOK_AND:
				case TOK_OR:
				case TOK_NOT:
				case FOR_ALL:
				case EXISTS:
				case COMPARISON_MODIFICATOR:
				case LITERAL_in:
				case TOK_ORELSE:
				case TOK_ANDTHEN:
				case LITERAL_like:
				// Token type 80 has no named constant; tokenNames_ labels it "not like".
				case 80:
				case LITERAL_true:
				case LITERAL_false:
				{
					havignExpr=booleanExpr(_t);
					_t = retTree_;
					break;
				}
				case 3:
				{
					break;
				}
				default:
				{
					throw new antlr.NoViableAltException(_t);
				}
				 }
			}
			// havignExpr is attached as a separate field, not as a child, so setParentOnChildren
			// leaves its parent untouched.
			groupby = new GroupingNode();
			groupby.childList = expr;
			groupby.setParentOnChildren();
			groupby.havingNode = havignExpr;
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Walks one or more order-by criteria into a fresh list and converts them to the orderings
	/// array. If the first node cannot start a criterion, NoViableAltException is raised; after at
	/// least one criterion the loop stops at the first node outside tokenSet_3_. On an error the
	/// list is left as it was and orderings is not updated.
	/// </summary>
	public void sortCriteria(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		
		OQLAST sortCriteria_AST_in = (OQLAST)_t;
		this.sortCriteriaList = new OQLList();
		
		
		try {      // for error handling
			{ // ( ... )+
				int _cnt281 = 0;
				for (;;) {
					if (_t == null) _t = ASTNULL;
					// tokenSet_3_ decides whether the current node can begin another sort
					// criterion.
					if ((tokenSet_3_.member(_t.Type))) {
						sortCriterion(_t);
						_t = retTree_;
					}
					else {
						// _cnt281 counts criteria walked; zero at this point means the required
						// first criterion is missing.
						if (_cnt281 >= 1) { break; } else { throw new antlr.NoViableAltException(_t); }
					}
					
					_cnt281++;
				}
			}    // ( ... )+
			// Clearing the list afterwards makes a later direct call to sortCriterion fail instead
			// of silently appending to stale data.
			orderings = (com.valvirel.core.jdo.query.OrderNode[]) sortCriteriaList.ToArray(typeof(com.valvirel.core.jdo.query.OrderNode));
			sortCriteriaList = null;
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Handles either a bare identifier or a dotted path. For an Identifier the node is consumed
	/// but no Node is built, so pathNd is returned as null. For a TOK_DOT subtree the left side
	/// comes from pathDereference and the right side from memberAccess, and the two are joined into
	/// one node chain.
	/// </summary>
	public com.valvirel.core.jdo.query.Node  extentOrPathDereference(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		com.valvirel.core.jdo.query.Node pathNd = null;
		
		
		OQLAST extentOrPathDereference_AST_in = (OQLAST)_t;
		com.valvirel.core.jdo.query.Node memberAccessNd = null; com.valvirel.core.jdo.query.Node castNode = null; com.valvirel.core.jdo.query.Node tmpNode = null;
		
		
		try {      // for error handling
			{
				if (_t == null) _t = ASTNULL;
				switch ( _t.Type )
				{
				case Identifier:
				{
					if ((object)_t != ASTNULL ) {
						_ = (OQLAST)_t;
					}
					match(_t,Identifier);
					_t = _t.getNextSibling();
					break;
				}
				case TOK_DOT:
				{
					// Saved so the walk can return to this DOT node and step to its sibling once
					// both children are consumed.
					antlr.collections.AST __t283 = _t;
					if ((object)_t != ASTNULL ) {
						_ = (OQLAST)_t;
					}
					match(_t,TOK_DOT);
					_t = _t.getFirstChild();
					if ((object)_t != ASTNULL ) {
						_ = (OQLAST)_t;
					}
					castNode=pathDereference(_t);
					_t = retTree_;
					if ((object)_t != ASTNULL ) {
						_ = (OQLAST)_t;
					}
					memberAccessNd=memberAccess(_t);
					_t = retTree_;
					// Restoring and stepping to the sibling makes the whole dotted subtree count
					// as one consumed node for the caller.
					_t = __t283;
					_t = _t.getNextSibling();
					
					// When the left side is a primary-expression node whose only child is a cast
					// node, the member access becomes the cast's next sibling under the same
					// parent rather than being nested inside the cast.
					if ( parser.isPrimaryExprNode(castNode) &&
						parser.isCastNode(castNode.childList) &&
						castNode.childList.next == null ) {
						castNode.childList.next = memberAccessNd;
						memberAccessNd.parent = castNode;
						pathNd = castNode;
					} else {
						// Otherwise the member access hangs off the deepest node of the childList
						// chain, e.g. for castNode A whose childList is B with no child, it
						// becomes B.childList and gets B as parent.
						tmpNode = castNode;
						while(tmpNode.childList != null) tmpNode = tmpNode.childList;
						tmpNode.childList = memberAccessNd;
						tmpNode.setParentOnChildren();
						pathNd = castNode;
					}
					
					break;
				}
				default:
				{
					throw new antlr.NoViableAltException(_t);
				}
				 }
			}
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
		return pathNd;
	}
	
	/// <summary>
	/// Returns the first node of a next-linked chain of select items: a comma subtree is split into
	/// two lists that are joined, paths go to selectPathExpression, aggregate keywords to
	/// aggregateFunction, and literals or operators to arithmeticExpr.
	/// </summary>
	public com.valvirel.core.jdo.query.Node  selectList(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		com.valvirel.core.jdo.query.Node aggregateFunctionNd;
		
		OQLAST selectList_AST_in = (OQLAST)_t;
		
		aggregateFunctionNd = null;
		com.valvirel.core.jdo.query.Node arithmeticNode = null; com.valvirel.core.jdo.query.Node tmpNode = null; com.valvirel.core.jdo.query.Node aggregateNode = null;
		
		try {      // for error handling
			
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type )
			{
			case TOK_COMMA:
			{
				// Saved DOT-style so both comma operands can be walked as children before moving
				// past the comma node.
				antlr.collections.AST __t290 = _t;
				if ((object)_t != ASTNULL ) {
					_ = (OQLAST)_t;
				}
				match(_t,TOK_COMMA);
				_t = _t.getFirstChild();
				arithmeticNode=selectList(_t);
				_t = retTree_;
				aggregateNode=selectList(_t);
				_t = retTree_;
				_t = __t290;
				_t = _t.getNextSibling();
				// Appends the right list to the tail of the left one; e.g. COMMA(a, COMMA(b, c))
				// gives b->c from the inner call and then a->b->c, so nested commas flatten into
				// one chain in source order.
				tmpNode = arithmeticNode; while(tmpNode.next != null) tmpNode = tmpNode.next; tmpNode.next = aggregateNode;
				aggregateFunctionNd = arithmeticNode;
				break;
			}
			case Identifier:
			case TOK_DOT:
			{
				aggregateFunctionNd=selectPathExpression(_t);
				_t = retTree_;
				break;
			}
			case LITERAL_sum:
			case LITERAL_min:
			case LITERAL_max:
			case LITERAL_avg:
			case LITERAL_count:
			{
				aggregateFunctionNd=aggregateFunction(_t);
				_t = retTree_;
				break;
			}
			case TOK_TIMESTAMP_LITERAL:
			case TOK_PLUS:
			case TOK_MINUS:
			case TOK_SLASH:
			case TOK_STAR:
			case LITERAL_true:
			case LITERAL_false:
			case LITERAL_nil:
			case TOK_UNSIGNED_INTEGER:
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			case TOK_EXACT_NUMERIC_LITERAL:
			case CharLiteral:
			case StringLiteral:
			{
				aggregateFunctionNd=arithmeticExpr(_t);
				_t = retTree_;
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
		return aggregateFunctionNd;
	}
	
	/// <summary>
	/// Same shape as selectList for grouping elements: commas are flattened into a next-linked
	/// chain, and everything else goes through arithmeticExprOrPathDereference.
	/// </summary>
	public com.valvirel.core.jdo.query.Node  groupByElem(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		com.valvirel.core.jdo.query.Node elemNode;
		
		OQLAST groupByElem_AST_in = (OQLAST)_t;
		com.valvirel.core.jdo.query.Node arithmeticNode = null; com.valvirel.core.jdo.query.Node tmpNode = null; com.valvirel.core.jdo.query.Node tmp = null;
		
		elemNode = null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type )
			{
			case TOK_COMMA:
			{
				antlr.collections.AST __t297 = _t;
				if ((object)_t != ASTNULL ) {
					_ = (OQLAST)_t;
				}
				match(_t,TOK_COMMA);
				_t = _t.getFirstChild();
				arithmeticNode=groupByElem(_t);
				_t = retTree_;
				tmpNode=groupByElem(_t);
				_t = retTree_;
				_t = __t297;
				_t = _t.getNextSibling();
				// Walks to the tail of the left chain and links the right chain after it, keeping
				// source order.
				tmp = arithmeticNode; while(tmp.next != null) tmp = tmp.next; tmp.next = tmpNode;
				elemNode = arithmeticNode;
				break;
			}
			// A colon subtree holds an Identifier followed by the expression; the identifier is
			// matched but not kept, and only the expression node is returned.
			case TOK_COLON:
			{
				antlr.collections.AST __t298 = _t;
				if ((object)_t != ASTNULL ) {
					_ = (OQLAST)_t;
				}
				match(_t,TOK_COLON);
				_t = _t.getFirstChild();
				if ((object)_t != ASTNULL ) {
					_ = (OQLAST)_t;
				}
				match(_t,Identifier);
				_t = _t.getNextSibling();
				elemNode=arithmeticExprOrPathDereference(_t);
				_t = retTree_;
				_t = __t298;
				_t = _t.getNextSibling();
				break;
			}
			case TOK_TIMESTAMP_LITERAL:
			case TOK_PLUS:
			case TOK_MINUS:
			case TOK_SLASH:
			case TOK_STAR:
			case Identifier:
			case TOK_DOT:
			case LITERAL_true:
			case LITERAL_false:
			case LITERAL_nil:
			case LITERAL_avg:
			case LITERAL_max:
			case LITERAL_min:
			case LITERAL_sum:
			case LITERAL_count:
			case TOK_UNSIGNED_INTEGER:
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			case TOK_EXACT_NUMERIC_LITERAL:
			case CharLiteral:
			case StringLiteral:
			case TOK_DOLLAR:
			{
				elemNode=arithmeticExprOrPathDereference(_t);
				_t = retTree_;
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
		return elemNode;
	}
	
	/// <summary>
	/// Builds one OrderNode from an expression and an optional asc/desc keyword and appends it to
	/// sortCriteriaList.
	/// </summary>
	public void sortCriterion(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		
		OQLAST sortCriterion_AST_in = (OQLAST)_t;
		OQLAST descAst = null; com.valvirel.core.jdo.query.Node nd = null; com.valvirel.core.jdo.query.OrderNode ordNd = null;
		
		
		try {      // for error handling
			nd=arithmeticExprOrPathDereference(_t);
			_t = retTree_;
			{
				if (_t == null) _t = ASTNULL;
				switch ( _t.Type )
				{
				case LITERAL_asc:
				{
					if ((object)_t != ASTNULL ) {
						_ = (OQLAST)_t;
					}
					match(_t,LITERAL_asc);
					_t = _t.getNextSibling();
					break;
				}
				case LITERAL_desc:
				{
					// Only desc is remembered; asc is consumed like the absent case, so both give
					// the default order.
					descAst = _t==ASTNULL ? null : (OQLAST)_t;
					match(_t,LITERAL_desc);
					_t = _t.getNextSibling();
					break;
				}
				// These types start the next criterion, and 3 means no more nodes, so the keyword
				// is absent and nothing is consumed.
				case 3:
				case TOK_TIMESTAMP_LITERAL:
				case TOK_PLUS:
				case TOK_MINUS:
				case TOK_SLASH:
				case TOK_STAR:
				case TOK_DOLLAR:
				case TOK_UNSIGNED_INTEGER:
				case TOK_APPROXIMATE_NUMERIC_LITERAL:
				case TOK_EXACT_NUMERIC_LITERAL:
				case CharLiteral:
				case StringLiteral:
				case Identifier:
				case TOK_DOT:
				case LITERAL_sum:
				case LITERAL_min:
				case LITERAL_max:
				case LITERAL_avg:
				case LITERAL_count:
				case LITERAL_nil:
				case LITERAL_true:
				case LITERAL_false:
				{
					break;
				}
				default:
				{
					throw new antlr.NoViableAltException(_t);
				}
				 }
			}
			// For a node the parser classes as a reserved field, its first child is what gets
			// ordered instead of the node itself.
			if (parser.isReservedFieldNode(nd)) {
				nd = nd.childList;
			}
			ordNd = new OrderNode();
			ordNd.childList = nd; nd.parent = ordNd;
			// order is set to 1 only for desc; otherwise OrderNode keeps whatever value its
			// constructor gives it.
			if (descAst != null) {
				ordNd.order = 1;
			}
			sortCriteriaList.add(ordNd);
			
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
	}
	
	/// <summary>
	/// Maps one literal token to a LiteralNode carrying the token's label text and a numeric kind
	/// code chosen by token type. The same code is shared by related tokens: 7 for exact and
	/// approximate numerics, 1 for strings, characters and timestamps, 3 for true and false.
	/// </summary>
	public com.valvirel.core.jdo.query.Node  literal(antlr.collections.AST _t) //throws antlr.RecognitionException
{
		com.valvirel.core.jdo.query.Node literalNd;
		
		OQLAST literal_AST_in = (OQLAST)_t;
		OQLAST i1 = null; OQLAST i2 = null; OQLAST r = null; OQLAST c = null; OQLAST nl = null; OQLAST af = null; OQLAST at = null; OQLAST t = null;
		
		
		literalNd=null;
		
		try {      // for error handling
			if (_t == null) _t = ASTNULL;
			switch ( _t.Type )
			{
			case TOK_UNSIGNED_INTEGER:
			{
				i1 = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,TOK_UNSIGNED_INTEGER);
				_t = _t.getNextSibling();
				// Unsigned integers get code 5, different from the 7 used for the other numeric
				// literals below.
				literalNd = new LiteralNode(null,5,i1.getLabel());
				break;
			}
			case TOK_EXACT_NUMERIC_LITERAL:
			{
				i2 = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,TOK_EXACT_NUMERIC_LITERAL);
				_t = _t.getNextSibling();
				literalNd = new LiteralNode(null,7,i2.getLabel());
				break;
			}
			case TOK_APPROXIMATE_NUMERIC_LITERAL:
			{
				r = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,TOK_APPROXIMATE_NUMERIC_LITERAL);
				_t = _t.getNextSibling();
				literalNd = new LiteralNode(null,7,r.getLabel());
				break;
			}
			case StringLiteral:
			{
				c = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,StringLiteral);
				_t = _t.getNextSibling();
				literalNd = new LiteralNode(null,1,c.getLabel());
				break;
			}
			case CharLiteral:
			{
				nl = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,CharLiteral);
				_t = _t.getNextSibling();
				literalNd = new LiteralNode(null,1,nl.getLabel());
				break;
			}
			case LITERAL_nil:
			{
				af = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,LITERAL_nil);
				_t = _t.getNextSibling();
				literalNd = new LiteralNode(null,8,af.getLabel());
				break;
			}
			case LITERAL_false:
			{
				at = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,LITERAL_false);
				_t = _t.getNextSibling();
				literalNd = new LiteralNode(null,3,at.getLabel());
				break;
			}
			case LITERAL_true:
			{
				t = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,LITERAL_true);
				_t = _t.getNextSibling();
				literalNd = new LiteralNode(null,3,t.getLabel());
				break;
			}
			case TOK_TIMESTAMP_LITERAL:
			{
				// The label is trimmed before use instead of being passed as-is like the other
				// literals.
				OQLAST tmp536_AST_in = _t==ASTNULL ? null : (OQLAST)_t;
				match(_t,TOK_TIMESTAMP_LITERAL);
				_t = _t.getNextSibling();
				
							int len = tmp536_AST_in.getLabel().Length;
				    	        // Drops the first four characters and the last one: the substring
				    	        // starts at index 4 with length len-5, e.g. a 12-character label
				    	        // keeps the 7 characters at indexes 4 through 10.
				    	        String tmpStr = tmp536_AST_in.getLabel().Substring(4, (len-1) - 4);
				            	literalNd = new LiteralNode(null,1,tmpStr);
				        
				
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		catch (antlr.RecognitionException ex)
		{
			reportError(ex);
			if (_t != null) {_t = _t.getNextSibling();}
		}
		retTree_ = _t;
		return literalNd;
	}
	
	
	/// <summary>
	/// Returns ANTLR's returnAST, typed as OQLAST.
	/// </summary>
	public OQLAST getAST()
	{
		return (OQLAST)returnAST;
	}
	
	private static long[] mk_tokenSet_0_()
	{
		long[] data = { -281474976710672L, 288230376151711738L, 0L, 0L, 0L, 0L, 0L, 0L};
		return data;
	}
	public static readonly antlr.collections.impl.BitSet tokenSet_0_ = new antlr.collections.impl.BitSet(mk_tokenSet_0_());
	/// <summary>
	/// Display names indexed by token type, used by ANTLR when describing tokens in messages; some
	/// types share a name, e.g. both not-equal tokens.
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
	
	private static long[] mk_tokenSet_1_()
	{
		long[] data = { -48L, 288230376151711731L, 0L, 0L, 0L, 0L, 0L, 0L};
		return data;
	}
	public static readonly antlr.collections.impl.BitSet tokenSet_1_ = new antlr.collections.impl.BitSet(mk_tokenSet_1_());
	private static long[] mk_tokenSet_2_()
	{
		long[] data = { 288238313252258832L, 234187184784015360L, 0L, 0L};
		return data;
	}
	public static readonly antlr.collections.impl.BitSet tokenSet_2_ = new antlr.collections.impl.BitSet(mk_tokenSet_2_());
	private static long[] mk_tokenSet_3_()
	{
		long[] data = { 288238313520693264L, 234187184784015360L, 0L, 0L};
		return data;
	}
	/// <summary>
	/// Set of token types that can begin a sort criterion; sortCriteria tests membership to decide
	/// whether to walk another one.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_3_ = new antlr.collections.impl.BitSet(mk_tokenSet_3_());
	private static long[] mk_tokenSet_4_()
	{
		long[] data = { 3539054034960L, 234187184784015360L, 0L, 0L};
		return data;
	}
	public static readonly antlr.collections.impl.BitSet tokenSet_4_ = new antlr.collections.impl.BitSet(mk_tokenSet_4_());
	
	}
}
