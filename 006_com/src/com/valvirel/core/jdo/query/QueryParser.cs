using System;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// Parses the text of a query into nodes and binds them to the model. parseOQL, given by the
	/// backend's parser (see OpenAccess.RT.BackendImpl.CreateParser), fills in the candidate class,
	/// imports, variables, parameters, filter, result, grouping and ordering; resolve then binds
	/// the names in them to fields, parameters and variables and simplifies the trees.
	/// </summary>
	public abstract class QueryParser
	{
		private ModelMetaData jmd;
		private ClassMetaData cmd;
		private ImportNode[] imports;
		private VarNode[] vars;
		private ParamNode[] @params;
		private Node filter;
		private ResultNode result;
		private GroupingNode grouping;
		private OrderNode[] orders;

		public QueryParser(ModelMetaData jmd)
		{
			this.jmd = jmd;
		}

		/// <summary>
		/// Parses the filter of q, which holds a whole query, and stores what it finds here.
		/// </summary>
		public abstract void parseOQL(com.valvirel.core.jdo.QueryDetails q);

		/// <summary>
		/// Parses q and binds the result to the model.
		/// </summary>
		public virtual void parse(com.valvirel.core.jdo.QueryDetails q)
		{
			parseOQL(q);
			resolve();
		}

		public virtual ModelMetaData getModelMetaData()
		{
			return this.jmd;
		}

		public virtual ClassMetaData getCmd()
		{
			return this.cmd;
		}

		public virtual void setCmd(ClassMetaData cmd)
		{
			this.cmd = cmd;
		}

		public virtual ImportNode[] getImports()
		{
			return this.imports;
		}

		public virtual void setImports(ImportNode[] imports)
		{
			this.imports = imports;
		}

		public virtual VarNode[] getVars()
		{
			return this.vars;
		}

		public virtual void setVars(VarNode[] vars)
		{
			this.vars = vars;
		}

		public virtual ParamNode[] getParams()
		{
			return this.@params;
		}

		public virtual void setParams(ParamNode[] @params)
		{
			this.@params = @params;
		}

		public virtual Node getFilter()
		{
			return this.filter;
		}

		public virtual void setFilter(Node filter)
		{
			this.filter = filter;
		}

		public virtual ResultNode getResult()
		{
			return this.result;
		}

		public virtual void setResult(ResultNode result)
		{
			this.result = result;
		}

		public virtual GroupingNode getGrouping()
		{
			return this.grouping;
		}

		public virtual void setGrouping(GroupingNode grouping)
		{
			this.grouping = grouping;
		}

		public virtual OrderNode[] getOrders()
		{
			return this.orders;
		}

		public virtual void setOrders(OrderNode[] orders)
		{
			this.orders = orders;
		}

		/// <summary>
		/// The parameter called name, or null.
		/// </summary>
		public virtual ParamNode findParam(System.String name)
		{
			if (this.@params != null)
			{
				for (int i = 0; i < this.@params.Length; i++)
				{
					if (this.@params[i] != null && name.Equals(this.@params[i].getIdentifier()))
					{
						return this.@params[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The variable called name, or null.
		/// </summary>
		public virtual VarNode findVar(System.String name)
		{
			if (this.vars != null)
			{
				for (int i = 0; i < this.vars.Length; i++)
				{
					if (name.Equals(this.vars[i].getIdentifier()))
					{
						return this.vars[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The field name of cmd; a field that does not exist is a query error.
		/// </summary>
		public virtual FieldMetaData getFieldMetaData(ClassMetaData cmd, System.String name)
		{
			FieldMetaData fmd = cmd.getFieldMetaData(name);
			if (fmd == null)
			{
				throw queryException("Field \"" + name + "\" not found in " + cmd.qname + ".");
			}
			return fmd;
		}

		public virtual java.lang.RuntimeException queryException(System.String msg)
		{
			return com.valvirel.core.common.BindingSupportImpl.getInstance().query(msg);
		}

		/// <summary>
		/// The persistent class called name: by its full name, by the name of an import or by its
		/// alias in the model; null if there is none.
		/// </summary>
		public virtual ClassMetaData findClassMetaData(System.String name)
		{
			ClassMetaData c = this.jmd.getClassMetaData(name);
			if (c == null && this.imports != null)
			{
				for (int i = 0; i < this.imports.Length && c == null; i++)
				{
					ImportNode imp = this.imports[i];
					if (imp.all)
					{
						c = this.jmd.getClassMetaData(imp.name + "." + name);
					}
					else if (name.Equals(imp.getClassName()))
					{
						c = this.jmd.getClassMetaData(imp.name);
					}
				}
			}
			if (c == null)
			{
				c = this.jmd.getClassMetaDataByAlias(name);
			}
			return c;
		}

		/// <summary>
		/// The class named type: a persistent class of the model, a class named by an import, or any
		/// class the runtime can load.
		/// </summary>
		public virtual OpenAccess.Reflect.Class resolveParamType(System.String type)
		{
			if (type == null)
			{
				return null;
			}
			ClassMetaData c = findClassMetaData(type);
			if (c != null)
			{
				return c.cls;
			}
			// Type names come from Class.getName, in the Java spelling ("java.lang.String", "int").
			System.Type primitive = primitiveType(type);
			if (primitive != null)
			{
				return OpenAccess.RT.ClassHelper.FromType(primitive);
			}
			try
			{
				return OpenAccess.RT.ClassHelper.FromType(java.lang.Class.forName(type).ToType());
			}
			catch (System.Exception)
			{
			}
			try
			{
				return OpenAccess.RT.ClassHelper.forName(type);
			}
			catch (System.Exception)
			{
				throw queryException("Type \"" + type + "\" of a query parameter or variable not found.");
			}
		}

		private static System.Type primitiveType(System.String name)
		{
			switch (name)
			{
				case "boolean": return typeof(bool);
				case "byte": return typeof(sbyte);
				case "char": return typeof(char);
				case "short": return typeof(short);
				case "int": return typeof(int);
				case "long": return typeof(long);
				case "float": return typeof(float);
				case "double": return typeof(double);
			}
			return null;
		}

		/// <summary>
		/// Binds the parsed query to the model and simplifies its trees.
		/// </summary>
		public virtual void resolve()
		{
			if (this.@params != null)
			{
				for (int i = 0; i < this.@params.Length; i++)
				{
					ParamNode p = this.@params[i];
					if (p == null)
					{
						continue;
					}
					p.setIndex(i);
					p.resolve(this, this.cmd, false);
					if (p.getCmd() == null && p.getType() != null)
					{
						p.setCmd(findClassMetaData(p.getType()));
					}
				}
			}
			if (this.vars != null)
			{
				for (int i = 0; i < this.vars.Length; i++)
				{
					this.vars[i].resolve(this, this.cmd, false);
				}
			}
			this.filter = normalizeExpression(resolveExpression(this.filter, this.cmd, false));
			if (this.result != null)
			{
				this.result.resolve(this, this.cmd, false);
				this.result.normalizeImp();
			}
			if (this.grouping != null)
			{
				this.grouping.resolve(this, this.cmd, false);
				this.grouping.normalizeImp();
			}
			if (this.orders != null)
			{
				for (int i = 0; i < this.orders.Length; i++)
				{
					this.orders[i].resolve(this, this.cmd, true);
					this.orders[i].normalizeImp();
				}
			}
		}

		/// <summary>
		/// Resolves the expression e in cmd and gives the node now standing for it, since a name may
		/// be replaced by a parameter or variable node.
		/// </summary>
		public virtual Node resolveExpression(Node e, ClassMetaData cmd, bool ordering)
		{
			if (e == null)
			{
				return null;
			}
			Node holder = new Node();
			holder.childList = e;
			e.next = null;
			e.parent = holder;
			e.resolve(this, cmd, ordering);
			Node result = holder.childList;
			result.parent = null;
			return result;
		}

		/// <summary>
		/// Normalizes the expression e and gives the node now standing for it.
		/// </summary>
		public static Node normalizeExpression(Node e)
		{
			if (e == null)
			{
				return null;
			}
			Node holder = new Node();
			holder.childList = e;
			e.next = null;
			e.parent = holder;
			e.normalizeImp();
			Node result = holder.childList;
			result.parent = null;
			return result;
		}
	}
}
