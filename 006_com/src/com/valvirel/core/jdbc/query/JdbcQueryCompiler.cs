using System;
using com.valvirel.core.jdbc.fetch;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.query;
using com.valvirel.core.metadata;
using Types = OpenAccess.RT.sql.Types;

namespace com.valvirel.core.jdbc.query
{
	/// <summary>
	/// Compiles queries for a JDBC store. An OQL or JDOQL query is parsed by the backend's parser
	/// (OpenAccess.RT.BackendImpl.CreateParser) into nodes bound to the model; this visitor then
	/// turns the nodes into SQL expressions on a select of the candidate class's table: the filter
	/// into its where clause, paths through references into joins, the ordering into its order by
	/// list and a projection into the values it selects. A SQL query is kept as its text.
	/// </summary>
	public class JdbcQueryCompiler : NodeVisitorAdapter
	{
		private readonly ModelMetaData jmd;
		private readonly SqlDriver driver;
		private JdbcCompiledQuery cq;

		/// <summary>
		/// Where names are looked up: the select of the table of class cmd. outer is true while
		/// compiling an ordering or projection, whose joins must keep rows without a referenced
		/// instance.
		/// </summary>
		private sealed class Context
		{
			public readonly SelectExp se;
			public readonly ClassMetaData cmd;
			public readonly bool outer;

			public Context(SelectExp se, ClassMetaData cmd, bool outer)
			{
				this.se = se;
				this.cmd = cmd;
				this.outer = outer;
			}
		}

		public JdbcQueryCompiler(ModelMetaData jmd, SqlDriver driver)
		{
			this.jmd = jmd;
			this.driver = driver;
		}

		public virtual JdbcCompiledQuery compile(QueryDetails q)
		{
			this.cq = new JdbcCompiledQuery(q, this.driver);
			if (q.getLanguage() == QueryDetails.LANGUAGE_SQL)
			{
				compileSql(q);
				return this.cq;
			}
			QueryParser qp = null;
			ClassMetaData cmd;
			String filter = q.getFilter();
			if (filter == null || filter.Trim().Length == 0)
			{
				// All the instances of the candidate class: an extent.
				if (q.getCandidateClass() == null)
				{
					throw queryException("A query needs a candidate class or an OQL text.");
				}
				cmd = this.jmd.getClassMetaData(q.getCandidateClass());
				if (cmd == null)
				{
					throw queryException("Class " + q.getCandidateClass().getName() + " is not persistent.");
				}
			}
			else
			{
				qp = (QueryParser) ((OpenAccess.RT.BackendImpl) OpenAccess.SPI.Backends.GetGenieBackend()).CreateParser(this.jmd);
				q.clearParsedParameters();
				qp.parse(q);
				cmd = qp.getCmd();
			}
			this.cq.setCmd(cmd);
			SelectExp root = new SelectExp();
			root.table = getTable(cmd);
			FetchSpec spec = new FetchSpec(root, this.driver);
			this.cq.setFetchSpec(spec);
			bool unique = q.getUnique() == QueryDetails.TRUE;
			if (qp != null)
			{
				Context ctx = new Context(root, cmd, false);
				ParamNode[] @params = qp.getParams();
				this.cq.setParamCount(@params == null ? 0 : @params.Length);
				if (qp.getFilter() != null)
				{
					root.whereExp = predicate(qp.getFilter(), ctx);
				}
				if (qp.getGrouping() != null)
				{
					throw queryException("Grouping (group by) is not supported by queries on " + this.driver.getName() + ".");
				}
				OrderNode[] orders = qp.getOrders();
				if (orders != null)
				{
					Context octx = new Context(root, cmd, true);
					SqlExp last = null;
					for (int i = 0; i < orders.Length; i++)
					{
						OrderExp oe = new OrderExp(value(orders[i].childList, octx), orders[i].order == OrderNode.ORDER_DESCENDING);
						if (last == null)
						{
							root.orderByList = oe;
						}
						else
						{
							last.setNext(oe);
						}
						last = oe;
					}
				}
				ResultNode result = qp.getResult();
				if (result != null)
				{
					bool aggregates = compileResult(result, new Context(root, cmd, true), spec);
					root.distinct = result.distinct;
					// An aggregate without grouping gives a single value.
					unique = unique || aggregates;
				}
			}
			this.cq.setUnique(unique);
			return this.cq;
		}

		/// <summary>
		/// Adds the values of the projection to the spec; the candidate instance itself ("this")
		/// alone is the default result. Returns true when every value is an aggregate.
		/// </summary>
		private bool compileResult(ResultNode result, Context ctx, FetchSpec spec)
		{
			Node c = result.childList;
			if (c is ReservedFieldNode && c.childList == null && c.next == null)
			{
				return false;
			}
			bool aggregates = true;
			for (; c != null; c = c.next)
			{
				if (c is ReservedFieldNode && c.childList == null)
				{
					throw queryException("The candidate instance can only be selected on its own.");
				}
				aggregates = aggregates && (c is AggregateNode || c is AggregateCountStarNode);
				FopGetQueryValue op = new FopGetQueryValue(spec, value(c, ctx));
				spec.addFetchOp(op, true);
				this.cq.addProjection(op);
			}
			return aggregates;
		}

		/// <summary>
		/// A SQL query: the text is kept as it is and the declared parameters ("Type name, ...")
		/// give the number of values it takes.
		/// </summary>
		private void compileSql(QueryDetails q)
		{
			if (q.getFilter() == null || q.getFilter().Trim().Length == 0)
			{
				throw queryException("A SQL query needs a SQL text.");
			}
			if (q.getCandidateClass() != null)
			{
				this.cq.setCmd(this.jmd.getClassMetaData(q.getCandidateClass()));
			}
			java.util.ArrayList types = new java.util.ArrayList();
			String decl = q.getParameters();
			if (decl != null && decl.Trim().Length > 0)
			{
				String[] parts = decl.Split(',');
				for (int i = 0; i < parts.Length; i++)
				{
					String p = parts[i].Trim();
					int space = p.IndexOf(' ');
					types.add(space < 0 ? null : p.Substring(0, space).Trim());
				}
			}
			String[] a = new String[types.size()];
			types.toArray(a);
			this.cq.setSqlQuery(q.getFilter(), a);
			this.cq.setUnique(q.getUnique() == QueryDetails.TRUE);
		}

		private java.lang.RuntimeException queryException(String msg)
		{
			return com.valvirel.core.common.BindingSupportImpl.getInstance().query(msg);
		}

		private static JdbcTable getTable(ClassMetaData cmd)
		{
			return ((JdbcClass) cmd.storeClass).table;
		}

		/// <summary>
		/// The SQL condition for node: a condition node, or a value that must be true (a boolean
		/// field, parameter or literal).
		/// </summary>
		private SqlExp predicate(Node node, Context ctx)
		{
			if (node is FieldNode || node is FieldNavNode || node is ParamNodeProxy || node is ParamNode || node is LiteralNode)
			{
				return new BinaryOpExp(value(node, ctx), BinaryOpExp.EQUAL, new LiteralExp(LiteralExp.TYPE_OTHER, "1"));
			}
			return (SqlExp) node.arrive(this, ctx);
		}

		/// <summary>
		/// The SQL value of node.
		/// </summary>
		private SqlExp value(Node node, Context ctx)
		{
			return (SqlExp) node.arrive(this, ctx);
		}

		/// <summary>
		/// The values of the children, chained.
		/// </summary>
		private SqlExp chain(Node first, Context ctx, bool predicates)
		{
			SqlExp head = null;
			SqlExp last = null;
			for (Node c = first; c != null; c = c.next)
			{
				SqlExp e = predicates ? predicate(c, ctx) : value(c, ctx);
				if (head == null)
				{
					head = e;
				}
				else
				{
					last.setNext(e);
				}
				last = e;
			}
			last.setNext(null);
			return head;
		}

		/// <summary>
		/// A comparison; a parameter compared with a column takes the column's type and converter.
		/// </summary>
		private SqlExp compare(BinaryNode node, int op, Context ctx)
		{
			SqlExp l = value(node.getLeft(), ctx);
			SqlExp r = value(node.getRight(), ctx);
			bindParam(l, r);
			bindParam(r, l);
			return new BinaryOpExp(l, op, r);
		}

		private static void bindParam(SqlExp p, SqlExp other)
		{
			ParamExp pe = p as ParamExp;
			ColumnExp ce = other as ColumnExp;
			if (pe != null && ce != null && pe.usage is QueryParamUsage)
			{
				((QueryParamUsage) pe.usage).col = ce.col;
				pe.jdbcType = ce.col.jdbcType;
			}
		}

		public override object arriveEqualNode(EqualNode node, object msg)
		{
			return compare(node, BinaryOpExp.EQUAL, (Context) msg);
		}

		public override object arriveNotEqualNode(NotEqualNode node, object msg)
		{
			return compare(node, BinaryOpExp.NOT_EQUAL, (Context) msg);
		}

		public override object arriveLikeNode(LikeNode node, object msg)
		{
			return compare(node, BinaryOpExp.LIKE, (Context) msg);
		}

		public override object arriveCompareOpNode(CompareOpNode node, object msg)
		{
			int op;
			switch (node.op)
			{
				case CompareOpNode.GT: op = BinaryOpExp.GT; break;
				case CompareOpNode.LT: op = BinaryOpExp.LT; break;
				case CompareOpNode.GE: op = BinaryOpExp.GE; break;
				default: op = BinaryOpExp.LE; break;
			}
			return compare(node, op, (Context) msg);
		}

		public override object arriveAndNode(AndNode node, object msg)
		{
			return new AndExp(chain(node.childList, (Context) msg, true));
		}

		public override object arriveOrNode(OrNode node, object msg)
		{
			return new OrExp(chain(node.childList, (Context) msg, true));
		}

		public override object arriveUnaryNode(UnaryNode node, object msg)
		{
			return value(node.childList, (Context) msg);
		}

		public override object arriveUnaryOpNode(UnaryOpNode node, object msg)
		{
			Context ctx = (Context) msg;
			switch (node.op)
			{
				case UnaryOpNode.OP_NOT:
					return new NotExp(predicate(node.childList, ctx));
				case UnaryOpNode.OP_PLUS:
					return value(node.childList, ctx);
				case UnaryOpNode.OP_MINUS:
					LiteralNode lit = node.childList as LiteralNode;
					if (lit != null && (lit.type == LiteralNode.TYPE_LONG || lit.type == LiteralNode.TYPE_DOUBLE))
					{
						return new LiteralExp(LiteralExp.TYPE_OTHER, "-" + lit.value);
					}
					return new BinaryOpExp(new LiteralExp(LiteralExp.TYPE_OTHER, "0"), BinaryOpExp.MINUS, value(node.childList, ctx));
			}
			return defaultArrive(node, msg);
		}

		public override object arriveAddNode(AddNode node, object msg)
		{
			return new AddExp(chain(node.childList, (Context) msg, false), node.ops);
		}

		public override object arriveMultiplyNode(MultiplyNode node, object msg)
		{
			Context ctx = (Context) msg;
			SqlExp l = value(node.childList, ctx);
			SqlExp r = value(node.childList.next, ctx);
			return new BinaryOpExp(l, node.ops[0] == MultiplyNode.OP_TIMES ? BinaryOpExp.TIMES : BinaryOpExp.DIVIDE, r);
		}

		public override object arriveLiteralNode(LiteralNode node, object msg)
		{
			switch (node.type)
			{
				case LiteralNode.TYPE_STRING:
					return new LiteralExp(LiteralExp.TYPE_STRING, node.value);
				case LiteralNode.TYPE_NULL:
					return new LiteralExp(LiteralExp.TYPE_NULL, null);
				case LiteralNode.TYPE_BOOLEAN:
					return new LiteralExp(LiteralExp.TYPE_OTHER, "true".Equals(node.value.ToLower()) ? "1" : "0");
				default:
					return new LiteralExp(LiteralExp.TYPE_OTHER, node.value);
			}
		}

		public override object arriveParamNode(ParamNode node, object msg)
		{
			// The type is that of the column the parameter is compared with, once known (see bindParam).
			ParamExp pe = new ParamExp(Types.VARCHAR, new QueryParamUsage(node));
			this.cq.addParamExp(pe);
			return pe;
		}

		public override object arriveParamNodeProxy(ParamNodeProxy node, object msg)
		{
			return arriveParamNode(node.getParamNode(), msg);
		}

		/// <summary>
		/// The column of a field; a field of a super class mapped to its own table joins that
		/// table. A reference is the column of its foreign key.
		/// </summary>
		public override object arriveFieldNode(FieldNode node, object msg)
		{
			Context ctx = (Context) msg;
			JdbcField f = (JdbcField) node.fmd.storeField;
			if (f == null || f.mainTableCols == null)
			{
				throw queryException("Field " + node.fmd.getQName() + " has no column of its own and can not be used in a query.");
			}
			if (f.mainTableCols.Length != 1)
			{
				throw queryException("Field " + node.fmd.getQName() + " is stored in several columns and can not be compared in a query.");
			}
			SelectExp se = SelectExp.createJoinToSuperTable(ctx.se, f);
			return new ColumnExp(f.mainTableCols[0], se, f);
		}

		/// <summary>
		/// A path through a reference: the table of the class referred to is joined on the foreign
		/// key (once per reference and select) and the rest of the path is looked up there.
		/// </summary>
		public override object arriveFieldNavNode(FieldNavNode node, object msg)
		{
			Context ctx = (Context) msg;
			JdbcField f = (JdbcField) node.fmd.storeField;
			ClassMetaData target = node.getTargetClass();
			JdbcTable t = getTable(target);
			SelectExp src = SelectExp.createJoinToSuperTable(ctx.se, f);
			SelectExp dst = null;
			for (Join j = src.joinList; j != null && dst == null; j = j.next)
			{
				if (j.selectExp.table == t && j.selectExp.jdbcField == f)
				{
					dst = j.selectExp;
				}
			}
			if (dst == null)
			{
				dst = new SelectExp();
				dst.table = t;
				dst.jdbcField = f;
				Join join = new Join(dst, JoinExp.createJoinExp(f.mainTableCols, src, t.pk, dst));
				src.addJoin(join);
				if (ctx.outer)
				{
					dst.outer = true;
					join.exp.setOuter(true);
				}
			}
			return value(node.childList, new Context(dst, target, ctx.outer));
		}

		/// <summary>
		/// The candidate instance ("this") as a value: its primary key.
		/// </summary>
		public override object arriveReservedFieldNode(ReservedFieldNode node, object msg)
		{
			Context ctx = (Context) msg;
			if (node.childList != null)
			{
				return value(node.childList, ctx);
			}
			JdbcColumn[] pk = ctx.se.table.pk;
			if (pk.Length != 1)
			{
				throw queryException("Instances of " + ctx.cmd.qname + " have a composite key and can not be compared in a query.");
			}
			return new ColumnExp(pk[0], ctx.se, null);
		}

		/// <summary>
		/// A cast: the rest of the path is looked up in the class cast to, joining its table on the
		/// primary key when it has a table of its own.
		/// </summary>
		public override object arriveCastNode(CastNode node, object msg)
		{
			Context ctx = (Context) msg;
			JdbcTable t = getTable(node.cmd);
			SelectExp se = ctx.se;
			if (t != se.table)
			{
				se = null;
				for (Join j = ctx.se.joinList; j != null && se == null; j = j.next)
				{
					if (j.selectExp.table == t && j.selectExp.jdbcField == null)
					{
						se = j.selectExp;
					}
				}
				if (se == null)
				{
					se = new SelectExp();
					se.table = t;
					ctx.se.addJoin(new Join(se, JoinExp.createJoinExp(ctx.se.table.pk, ctx.se, t.pk, se)));
				}
			}
			Context cast = new Context(se, node.cmd, ctx.outer);
			if (node.childList == null)
			{
				return arriveReservedFieldNode(new ReservedFieldNode(ReservedFieldNode.TYPE_THIS, "this"), cast);
			}
			return value(node.childList, cast);
		}

		public override object arrivePrimaryExprNode(PrimaryExprNode node, object msg)
		{
			return value(node.childList, (Context) msg);
		}

		public override object arriveAggregateNode(AggregateNode node, object msg)
		{
			return new AggregateExp(value(node.childList, (Context) msg), node.getTypeStr());
		}

		public override object arriveAggregateCountStarNode(AggregateCountStarNode node, object msg)
		{
			return new AggregateCountStarExp(null);
		}

		/// <summary>
		/// Expressions without a SQL form here: variables, quantifiers and method calls.
		/// </summary>
		public override object defaultArrive(Node node, object msg)
		{
			throw queryException("The query expression " + node + " is not supported on " + this.driver.getName() + ".");
		}
	}
}
