/*
 * Holds one declared query parameter: its type name, identifier, index and bound value, plus the
 * reflected class once resolved. resolve fills cls from the type name through QueryParser, and
 * ToString prefers cls over the raw type name. ParamNodeProxy wraps an instance and reads through
 * it, so values set here are seen through all its proxies.
 */
using System;
using java.lang;
using OpenAccess.Reflect;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdo.query
{
	public class ParamNode : LeafNode
	{
		private string type;
		private string identifier;
		
		private OpenAccess.Reflect.Class cls;
		private com.valvirel.core.metadata.ClassMetaData cmd;
		
		private object value;
		
		// Should this param value be washed before passed to the dbms?
		private bool washing;
		private int index;
		
		/// <summary>
		/// This field is public, so other code may assign it. Within this class only
		/// clearSqlUsageList writes it, and that sets it to null.
		/// </summary>
		public object usageList;
		
		
		/// <summary>
		/// Leaves washing false, so washRequired reports false.
		/// </summary>
		public ParamNode()
		{
		}
		
		public ParamNode(bool wash)
		{
			this.washing = wash;
		}
		
		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitParamNode(this, results);
			return result;
		}
		
		public override System.String ToString()
		{
			java.lang.StringBuffer b = new java.lang.StringBuffer();
			b.append(base.ToString());
			b.append(' ');
			// Example: with no cls, type "int", identifier "p" and index 2, the text after the
			// base part is " int p index 2".
			if ((object) this.cls != null)
			{
				b.append((object) this.cls);
			}
			else
			{
				b.append(this.type);
			}
			b.append(' ');
			b.append(this.identifier);
			b.append(" index ");
			b.append(this.index);
			System.String result = b.ToString();
			return result;
		}
		
		public override void  resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			// A class already set through setCls is kept and the type name is not looked up. The
			// cmd argument is not stored in the cmd field.
			if ((object) this.cls == null)
			{
				this.cls = comp.resolveParamType(this.type);
			}
		}
		
		public override Field visit(MemVisitor visitor, object obj)
		{
			Field result = visitor.visitParamNode(this, obj);
			return result;
		}
		
		public virtual System.String getType()
		{
			System.String result = this.type;
			return result;
		}

		public virtual void setType(System.String type)
		{
			this.type = type;
		}

		public virtual System.String getIdentifier()
		{
			System.String result = this.identifier;
			return result;
		}

		public virtual void setIdentifier(System.String identifier)
		{
			this.identifier = identifier;
		}

		public virtual OpenAccess.Reflect.Class getCls()
		{
			OpenAccess.Reflect.Class result = this.cls;
			return result;
		}

		public virtual void setCls(OpenAccess.Reflect.Class cls)
		{
			this.cls = cls;
		}

		public virtual com.valvirel.core.metadata.ClassMetaData getCmd()
		{
			com.valvirel.core.metadata.ClassMetaData result = this.cmd;
			return result;
		}

		public virtual void setCmd(com.valvirel.core.metadata.ClassMetaData cmd)
		{
			this.cmd = cmd;
		}

		public virtual object getValue()
		{
			object result = this.value;
			return result;
		}

		public virtual void setValue(object value)
		{
			this.value = value;
		}

		public virtual int getIndex()
		{
			int result = this.index;
			return result;
		}

		public virtual void setIndex(int index)
		{
			this.index = index;
		}

		public virtual object getUsageList()
		{
			object result = this.usageList;
			return result;
		}

		public virtual void clearSqlUsageList()
		{
			this.usageList = null;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveParamNode(this, msg);
			return result;
		}

		public virtual bool washRequired()
		{
			bool result = this.washing;
			return result;
		}
	}
}
