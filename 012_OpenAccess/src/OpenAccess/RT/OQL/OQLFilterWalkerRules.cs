namespace OpenAccess.RT.OQL
{
	using System;
	using com.valvirel.core.jdo.query;
	using AST = antlr.collections.AST;

	/// <summary>
	/// The rules of the filter walker that turn the typed OQL tree into query nodes: the query
	/// itself, boolean and relational expressions, arithmetic, paths and aggregates. Names become
	/// FieldNodes that the query parser resolves later to fields, parameters ("$n" is the parameter
	/// called _p_n) or variables; the extent iterator stands for the candidate instance, "this".
	/// The walk follows the shapes the types walker checked, and reports what it cannot handle to
	/// the parser like the other stages.
	/// </summary>
	public partial class OQLFilterWalker
	{
		/// <summary>
		/// Walks a whole query and gives its filter, or null when it has none. The projection,
		/// grouping and ordering are left in the fields of the walker.
		/// </summary>
		public Node queryProgram(AST _t)
		{
			Node filter = null;
			try
			{
				if (_t == null) _t = ASTNULL;
				AST root = _t;
				switch (_t.Type)
				{
					// Declarations come first, joined by semicolons; the query is the last part.
					case TOK_SEMIC:
					{
						match(_t, TOK_SEMIC);
						_t = _t.getFirstChild();
						queryProgram(_t);
						_t = retTree_;
						filter = queryProgram(_t);
						break;
					}
					// Imports and extent definitions were read by the variables walker.
					case LITERAL_import:
					case LITERAL_extent:
						break;
					case LITERAL_select:
					{
						match(_t, LITERAL_select);
						_t = _t.getFirstChild();
						bool distinct = false;
						if (_t != null && _t.Type == LITERAL_distinct)
						{
							distinct = true;
							_t = _t.getNextSibling();
						}
						AST selectListNode = _t;
						// The select list is walked last, when the iterators are known; labels
						// after it are skipped up to the from clause.
						while (_t != null && _t.Type != LITERAL_from)
						{
							_t = _t.getNextSibling();
						}
						if (_t == null) _t = ASTNULL;
						match(_t, LITERAL_from);
						_t = _t.getNextSibling();
						if (_t != null && _t.Type == LITERAL_where)
						{
							filter = whereClause(_t.getFirstChild());
							_t = _t.getNextSibling();
						}
						if (_t != null && _t.Type == LITERAL_group)
						{
							groupBy(_t.getFirstChild());
							_t = _t.getNextSibling();
						}
						if (_t != null && _t.Type == TOK_ORDER_BY)
						{
							sortCriteria(_t.getFirstChild());
							_t = _t.getNextSibling();
						}
						if (_t != null)
						{
							throw new antlr.NoViableAltException(_t);
						}
						selectExpression(selectListNode);
						if (distinct && projection != null)
						{
							projection.distinct = true;
						}
						break;
					}
					case LITERAL_where:
					{
						match(_t, LITERAL_where);
						filter = whereClause(_t.getFirstChild());
						break;
					}
					// An aggregate over a whole query: count(select ...) and the like.
					case LITERAL_count:
					case LITERAL_sum:
					case LITERAL_min:
					case LITERAL_max:
					case LITERAL_avg:
					{
						int type = aggregateType(_t.Type);
						filter = queryProgram(_t.getFirstChild());
						if (projection == null)
						{
							if (type != AggregateNode.TYPE_COUNT)
							{
								throw new antlr.RecognitionException("The query inside \"" + ((OQLAST)root).getLabel() + "\" must select a value.");
							}
							projection = new ResultNode(new AggregateCountStarNode());
							projection.setParentOnChildren();
						}
						else
						{
							handleAggregate(projection, type);
						}
						break;
					}
					// element(query) is the one result of the query.
					case LITERAL_element:
					{
						filter = queryProgram(_t.getFirstChild());
						isUnique = true;
						break;
					}
					default:
						throw new antlr.NoViableAltException(_t);
				}
				_t = root.getNextSibling();
			}
			catch (antlr.RecognitionException ex)
			{
				reportError(ex);
				if (_t != null) { _t = _t.getNextSibling(); }
			}
			retTree_ = _t;
			return filter;
		}

		private static int aggregateType(int tokenType)
		{
			switch (tokenType)
			{
				case LITERAL_sum: return AggregateNode.TYPE_SUM;
				case LITERAL_avg: return AggregateNode.TYPE_AVG;
				case LITERAL_min: return AggregateNode.TYPE_MIN;
				case LITERAL_max: return AggregateNode.TYPE_MAX;
				default: return AggregateNode.TYPE_COUNT;
			}
		}

		/// <summary>
		/// A condition: and, or, not, a quantifier, a boolean path or literal, or a comparison.
		/// </summary>
		public Node booleanExpr(AST _t)
		{
			Node nd = null;
			try
			{
				if (_t == null) _t = ASTNULL;
				AST root = _t;
				switch (_t.Type)
				{
					case TOK_AND:
					case TOK_ANDTHEN:
					case TOK_OR:
					case TOK_ORELSE:
					{
						AST c = _t.getFirstChild();
						Node l = booleanExpr(c);
						Node r = booleanExpr(retTree_);
						if (l == null || r == null)
						{
							break;
						}
						if (root.Type == TOK_AND || root.Type == TOK_ANDTHEN)
						{
							nd = new AndNode(l, r);
						}
						else
						{
							nd = new OrNode(l, r);
						}
						break;
					}
					case TOK_NOT:
					{
						Node c = booleanExpr(_t.getFirstChild());
						if (c != null)
						{
							nd = new UnaryOpNode(c, UnaryOpNode.OP_NOT);
						}
						break;
					}
					// exists v in c: p, and for all v in c: p, which is not exists v in c: not p.
					case EXISTS:
					case FOR_ALL:
					{
						AST iter = _t.getFirstChild();
						match(iter, ITERATOR_DEFINITION);
						AST label = iter.getFirstChild();
						match(label, Identifier);
						Node collection = extentOrPathDereference(label.getNextSibling());
						if (collection == null)
						{
							throw new antlr.RecognitionException("A quantifier must range over a collection field.");
						}
						Node condition = booleanExpr(iter.getNextSibling());
						if (condition == null)
						{
							break;
						}
						VarBindingNode binding = new VarBindingNode(((OQLAST)label).getLabel(), collection);
						if (root.Type == EXISTS)
						{
							nd = new ExistsNode(binding, condition);
						}
						else
						{
							nd = new UnaryOpNode(new ExistsNode(binding, new UnaryOpNode(condition, UnaryOpNode.OP_NOT)), UnaryOpNode.OP_NOT);
						}
						break;
					}
					case TOK_DOT:
						nd = pathDereference(_t);
						break;
					case LITERAL_true:
					case LITERAL_false:
						nd = literal(_t);
						break;
					case TOK_EQ:
					case TOK_LE:
					case TOK_GE:
					case TOK_NE:
					case TOK_LT:
					case TOK_GT:
					case COMPARISON_MODIFICATOR:
					case LITERAL_in:
					case LITERAL_like:
					// not like
					case 80:
						nd = relationExpr(_t);
						break;
					default:
						throw new antlr.NoViableAltException(_t);
				}
				_t = root.getNextSibling();
			}
			catch (antlr.RecognitionException ex)
			{
				reportError(ex);
				if (_t != null) { _t = _t.getNextSibling(); }
			}
			retTree_ = _t;
			return nd;
		}

		/// <summary>
		/// A comparison of two operands, a like, a membership test (in) or a comparison that
		/// ignores case (&lt;ic&gt;).
		/// </summary>
		public Node relationExpr(AST _t)
		{
			Node nd = null;
			try
			{
				if (_t == null) _t = ASTNULL;
				AST root = _t;
				if (_t.Type == COMPARISON_MODIFICATOR)
				{
					AST modifier = _t.getFirstChild();
					match(modifier, Identifier);
					BinaryNode rel = relationExpr(modifier.getNextSibling()) as BinaryNode;
					if (rel != null)
					{
						// Both sides are compared in lower case.
						Node left = rel.getLeft();
						Node right = rel.getRight();
						left.next = null;
						MethodNode l = new MethodNode(MethodNode.TO_LOWER_CASE, left);
						MethodNode r = new MethodNode(MethodNode.TO_LOWER_CASE, right);
						rel.childList = l;
						l.next = r;
						rel.setParentOnChildren();
						nd = rel;
					}
				}
				else if (_t.Type == LITERAL_in)
				{
					AST c = _t.getFirstChild();
					Node element = arithmeticExprOrPathDereference(c);
					Node collection = extentOrPathDereference(c.getNextSibling());
					if (collection == null)
					{
						throw new antlr.RecognitionException("Membership in an extent is not supported; use a collection field after \"in\".");
					}
					if (element != null)
					{
						MethodNode contains = new MethodNode(MethodNode.CONTAINS, collection);
						contains.addArg(element);
						nd = contains;
					}
				}
				else
				{
					AST c = _t.getFirstChild();
					Node left = arithmeticExprOrPathDereference(c);
					Node right = arithmeticExprOrPathDereference(retTree_);
					if (left != null && right != null)
					{
						switch (root.Type)
						{
							case TOK_EQ:
								nd = new EqualNode(left, right);
								break;
							case TOK_NE:
								nd = new NotEqualNode(left, right);
								break;
							case TOK_LT:
								nd = new CompareOpNode(left, right, CompareOpNode.LT);
								break;
							case TOK_GT:
								nd = new CompareOpNode(left, right, CompareOpNode.GT);
								break;
							case TOK_LE:
								nd = new CompareOpNode(left, right, CompareOpNode.LE);
								break;
							case TOK_GE:
								nd = new CompareOpNode(left, right, CompareOpNode.GE);
								break;
							case LITERAL_like:
								// User wildcards in a pattern literal become the SQL ones.
								parser.washWildcards(right);
								nd = new LikeNode(left, right);
								break;
							case 80:
								parser.washWildcards(right);
								nd = new UnaryOpNode(new LikeNode(left, right), UnaryOpNode.OP_NOT);
								break;
							default:
								throw new antlr.NoViableAltException(root);
						}
					}
				}
				_t = root.getNextSibling();
			}
			catch (antlr.RecognitionException ex)
			{
				reportError(ex);
				if (_t != null) { _t = _t.getNextSibling(); }
			}
			retTree_ = _t;
			return nd;
		}

		/// <summary>
		/// An operand: a path or parameter, arithmetic, a literal or aggregate, or a condition.
		/// </summary>
		public Node arithmeticExprOrPathDereference(AST _t)
		{
			if (_t == null) _t = ASTNULL;
			switch (_t.Type)
			{
				case TOK_DOLLAR:
				case Identifier:
				case TOK_DOT:
				case TYPE_CAST:
					return pathDereference(_t);
				case TOK_AND:
				case TOK_ANDTHEN:
				case TOK_OR:
				case TOK_ORELSE:
				case TOK_NOT:
				case EXISTS:
				case FOR_ALL:
				case TOK_EQ:
				case TOK_LE:
				case TOK_GE:
				case TOK_NE:
				case TOK_LT:
				case TOK_GT:
				case COMPARISON_MODIFICATOR:
				case LITERAL_in:
				case LITERAL_like:
				case 80:
					return booleanExpr(_t);
				default:
					return arithmeticExpr(_t);
			}
		}

		/// <summary>
		/// A path, parameter or cast selected in the select list.
		/// </summary>
		public Node selectPathExpression(AST _t)
		{
			return pathDereference(_t);
		}

		/// <summary>
		/// A parameter ($n), a name, a path a.b.c or a cast (Class)path. A path is built as a chain:
		/// each step is the child of the one before.
		/// </summary>
		public Node pathDereference(AST _t)
		{
			Node pathNd = null;
			try
			{
				if (_t == null) _t = ASTNULL;
				AST root = _t;
				switch (_t.Type)
				{
					case TOK_DOLLAR:
					{
						AST number = _t.getFirstChild();
						match(number, TOK_UNSIGNED_INTEGER);
						OQLParameterDefinition param = new OQLParameterDefinition();
						param.number = ((OQLAST)number).getLabel();
						pathNd = new FieldNode(param.getName());
						break;
					}
					case Identifier:
					{
						string name = ((OQLAST)_t).getLabel();
						if (name == extentIterator)
						{
							pathNd = new ReservedFieldNode(ReservedFieldNode.TYPE_THIS, "this");
						}
						else
						{
							pathNd = new FieldNode(name);
						}
						break;
					}
					case TOK_DOT:
					{
						AST c = _t.getFirstChild();
						Node castNode = pathDereference(c);
						Node memberAccessNd = memberAccess(retTree_);
						if (castNode == null || memberAccessNd == null)
						{
							break;
						}
						// As in extentOrPathDereference: after a cast the member is the cast's
						// next sibling, otherwise it goes below the deepest step of the path.
						if (parser.isPrimaryExprNode(castNode) &&
							parser.isCastNode(castNode.childList) &&
							castNode.childList.next == null)
						{
							castNode.childList.next = memberAccessNd;
							memberAccessNd.parent = castNode;
						}
						else
						{
							Node tmpNode = castNode;
							while (tmpNode.childList != null) tmpNode = tmpNode.childList;
							tmpNode.childList = memberAccessNd;
							tmpNode.setParentOnChildren();
						}
						pathNd = castNode;
						break;
					}
					case TYPE_CAST:
					{
						AST typeNode = _t.getFirstChild();
						string className = qualifiedClassName(typeNode);
						Node operand = pathDereference(typeNode.getNextSibling());
						if (operand == null)
						{
							break;
						}
						CastNode cast = new CastNode(className);
						cast.childList = operand;
						cast.setParentOnChildren();
						PrimaryExprNode primary = new PrimaryExprNode();
						primary.childList = cast;
						primary.setParentOnChildren();
						pathNd = primary;
						break;
					}
					default:
						return arithmeticExprOrPathDereference(_t);
				}
				_t = root.getNextSibling();
			}
			catch (antlr.RecognitionException ex)
			{
				reportError(ex);
				if (_t != null) { _t = _t.getNextSibling(); }
			}
			retTree_ = _t;
			return pathNd;
		}

		/// <summary>
		/// The dotted class name of a cast; the types walker has put the full name into a dotted
		/// name's root already.
		/// </summary>
		private string qualifiedClassName(AST _t)
		{
			if (_t.Type == Identifier)
			{
				return ((OQLAST)_t).getLabel();
			}
			match(_t, TOK_DOT);
			AST left = _t.getFirstChild();
			return qualifiedClassName(left) + "." + qualifiedClassName(left.getNextSibling());
		}

		/// <summary>
		/// The member named after a dot.
		/// </summary>
		public Node memberAccess(AST _t)
		{
			Node nd = null;
			try
			{
				if (_t == null) _t = ASTNULL;
				match(_t, Identifier);
				nd = new FieldNode(((OQLAST)_t).getLabel());
				_t = _t.getNextSibling();
			}
			catch (antlr.RecognitionException ex)
			{
				reportError(ex);
				if (_t != null) { _t = _t.getNextSibling(); }
			}
			retTree_ = _t;
			return nd;
		}

		/// <summary>
		/// count(*), count(path), sum, min, max or avg(path).
		/// </summary>
		public Node aggregateFunction(AST _t)
		{
			Node nd = null;
			try
			{
				if (_t == null) _t = ASTNULL;
				AST root = _t;
				switch (_t.Type)
				{
					case LITERAL_count:
					case LITERAL_sum:
					case LITERAL_min:
					case LITERAL_max:
					case LITERAL_avg:
					{
						AST c = _t.getFirstChild();
						if (c == null) c = ASTNULL;
						if (root.Type == LITERAL_count && c.Type == TOK_STAR)
						{
							nd = new AggregateCountStarNode();
							break;
						}
						Node arg = pathDereference(c);
						if (arg != null)
						{
							AggregateNode agg = new AggregateNode(arg, aggregateType(root.Type));
							agg.setParentOnChildren();
							nd = agg;
						}
						break;
					}
					default:
						throw new antlr.NoViableAltException(_t);
				}
				_t = root.getNextSibling();
			}
			catch (antlr.RecognitionException ex)
			{
				reportError(ex);
				if (_t != null) { _t = _t.getNextSibling(); }
			}
			retTree_ = _t;
			return nd;
		}

		/// <summary>
		/// A literal, an aggregate, or + - * / with their operands; a + or - with one operand is a
		/// sign.
		/// </summary>
		public Node arithmeticExpr(AST _t)
		{
			Node nd = null;
			try
			{
				if (_t == null) _t = ASTNULL;
				AST root = _t;
				switch (_t.Type)
				{
					case TOK_TIMESTAMP_LITERAL:
					case TOK_UNSIGNED_INTEGER:
					case TOK_APPROXIMATE_NUMERIC_LITERAL:
					case TOK_EXACT_NUMERIC_LITERAL:
					case CharLiteral:
					case StringLiteral:
					case LITERAL_nil:
					case LITERAL_true:
					case LITERAL_false:
						return literal(_t);
					case LITERAL_sum:
					case LITERAL_min:
					case LITERAL_max:
					case LITERAL_avg:
					case LITERAL_count:
						return aggregateFunction(_t);
					case TOK_PLUS:
					case TOK_MINUS:
					case TOK_STAR:
					case TOK_SLASH:
					{
						AST c = _t.getFirstChild();
						Node left = arithmeticExprOrPathDereference(c);
						AST second = retTree_;
						Node right = null;
						if (second != null && second != ASTNULL)
						{
							right = arithmeticExprOrPathDereference(second);
						}
						else if (root.Type == TOK_STAR || root.Type == TOK_SLASH)
						{
							throw new antlr.NoViableAltException(root);
						}
						if (left == null || (second != null && second != ASTNULL && right == null))
						{
							break;
						}
						switch (root.Type)
						{
							case TOK_PLUS:
								nd = right == null ? (Node)new UnaryOpNode(left, UnaryOpNode.OP_PLUS) : new AddNode(left, right, AddNode.OP_PLUS);
								break;
							case TOK_MINUS:
								nd = right == null ? (Node)new UnaryOpNode(left, UnaryOpNode.OP_MINUS) : new AddNode(left, right, AddNode.OP_MINUS);
								break;
							case TOK_STAR:
								nd = new MultiplyNode(left, right, MultiplyNode.OP_TIMES);
								break;
							default:
								nd = new MultiplyNode(left, right, MultiplyNode.OP_DIVIDE);
								break;
						}
						break;
					}
					default:
						throw new antlr.NoViableAltException(_t);
				}
				_t = root.getNextSibling();
			}
			catch (antlr.RecognitionException ex)
			{
				reportError(ex);
				if (_t != null) { _t = _t.getNextSibling(); }
			}
			retTree_ = _t;
			return nd;
		}
	}
}
