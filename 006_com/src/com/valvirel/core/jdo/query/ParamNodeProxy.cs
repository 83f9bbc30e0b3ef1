/*
 * Stands in for a ParamNode at another place in the tree. Every getter reads through to the
 * wrapped node, and there are no setters, so the proxy holds no parameter state of its own.
 */
using System;
using OpenAccess.Reflect;
using com.valvirel.core.metadata;


namespace com.valvirel.core.jdo.query{
		public class ParamNodeProxy : LeafNode
	{
		private ParamNode paramNode;
		
		public ParamNodeProxy(ParamNode p)
		{
			// A null argument is accepted here, and each getter then throws
			// NullReferenceException.
			this.paramNode = p;
		}
		
		public override object accept(NodeVisitor visitor, object[] results)
		{
			// Visitors receive the wrapped ParamNode, not the proxy, so accept-based walks treat
			// every place as the same parameter. arrive and MemVisitor receive the proxy itself
			// instead.
			object result = visitor.visitParamNode(this.paramNode, results);
			return result;
		}
		
		public virtual ParamNode getParamNode()
		{
			ParamNode result = this.paramNode;
			return result;
		}
		
		public override System.String ToString()
		{
			// Appends the wrapped node's own text after " for ".
			System.String result = (new java.lang.StringBuffer().append((new java.lang.StringBuffer().append(base.ToString()).append(" for ").ToString())).append((object) this.paramNode).ToString());
			return result;
		}
		
		public override Field visit(MemVisitor visitor, object obj)
		{
			Field result = visitor.visitParamNodeProxy(this, obj);
			return result;
		}

		public virtual System.String getType()
		{
			System.String result = this.paramNode.getType();
			return result;
		}

		public virtual System.String getIdentifier()
		{
			System.String result = this.paramNode.getIdentifier();
			return result;
		}

		public virtual OpenAccess.Reflect.Class getCls()
		{
			OpenAccess.Reflect.Class result = this.paramNode.getCls();
			return result;
		}

		public virtual com.valvirel.core.metadata.ClassMetaData getCmd()
		{
			com.valvirel.core.metadata.ClassMetaData result = this.paramNode.getCmd();
			return result;
		}

		public virtual object getValue()
		{
			object result = this.paramNode.getValue();
			return result;
		}

		public virtual int getIndex()
		{
			int result = this.paramNode.getIndex();
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveParamNodeProxy(this, msg);
			return result;
		}
		
	}
}
