/*
 * Marks one ordering term with a direction kept in the public order field. It dispatches to the
 * order-specific methods of NodeVisitor and MemVisitor.
 */
using System;
using java.lang;


namespace com.valvirel.core.jdo.query{
		public class OrderNode : Node
	{
		public const int ORDER_ASCENDING = 0;
		
		public const int ORDER_DESCENDING = 1;
		
		public int order;
		
		public  OrderNode() : base()
		{
		}
		
		public override System.String ToString()
		{
			// Any nonzero order prints as descending. A new node has order 0, so it prints as
			// ascending until the field is set.
			System.String result = (new java.lang.StringBuffer().append(base.ToString()).append(this.order != 0?" descending":" ascending").ToString());
			return result;
		}
		
		public override Field visit(MemVisitor visitor, object obj)
		{
			Field result = visitor.visitOrderNode(this, obj);
			return result;
		}
		
		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveOrderNode(this, msg);
			return result;
		}
		
		public override object accept(NodeVisitor v, object[] results)
		{
			object result = v.visitOrderNode(this, results);
			return result;
		}
		
	}
}
