/*
 * Provides a do-nothing base for the query tree's two visitor protocols. Every visitX method
 * upcasts its typed node to Node and passes it, with the results array, to defaultVisit. Every
 * arriveX method passes the node and its message to defaultArrive. Both defaults return null, so
 * an adapter left as it is answers null for every node. A subclass overrides only the kinds it
 * handles, or overrides a default to give one shared answer for all the rest. Node classes reach
 * these methods through their accept and arrive overrides, each of which calls the method named
 * for its own type.
 */
using System;


namespace com.valvirel.core.jdo.query{
		/// <summary>
		/// There are more arrive methods than visit methods. Kinds such as CastNode, ArgNode,
		/// ExistsNode and PrimaryExprNode have an arrive method here but no visit method.
		/// </summary>
		public class NodeVisitorAdapter : NodeVisitor
	{
		/// <summary>
		/// This is the fallback for every visitX method. Its null result is what a visitor returns
		/// for any kind it does not override, and overriding it changes the answer for all those
		/// kinds at once.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual  object defaultVisit(Node node, object[] results)
		{
			object result = null;
			return result;
		}
		
		/// <summary>
		/// This is the fallback for every arriveX method, returning null in the same way. Override
		/// it to give all kinds not overridden separately one shared answer.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual  object defaultArrive(Node node, object msg)
		{
			object result = null;
			return result;
		}
		
		/// <summary>
		/// All visit methods have this shape. The cast to Node makes the call land on defaultVisit,
		/// and its result is passed back unchanged. Overriding one method, say visitLiteralNode,
		/// leaves every other kind on the default path.
		/// </summary>
		public virtual  object visitLiteralNode(LiteralNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitAddNode(AddNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitMultiplyNode(MultiplyNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitUnaryNode(UnaryNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitUnaryOpNode(UnaryOpNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		/// <summary>
		/// NotEqualNode derives from EqualNode, yet its accept calls this method rather than
		/// visitEqualNode. Overriding visitEqualNode alone therefore does not cover inequality.
		/// </summary>
		public virtual  object visitNotEqualNode(NotEqualNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitEqualNode(EqualNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitLikeNode(LikeNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitCompareOpNode(CompareOpNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitParamNode(ParamNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitFieldNode(FieldNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitFieldNavNode(FieldNavNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitVarNode(VarNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitMethodNode(MethodNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitAndNode(AndNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		/// <summary>
		/// OrNode derives from AndNode, but its accept calls this method. AND and OR handling must
		/// be overridden separately.
		/// </summary>
		public virtual  object visitOrNode(OrNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitAggregateCountStarNode(AggregateCountStarNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitAggregateNode(AggregateNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitAsValueNode(AsValueNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitGroupingNode(GroupingNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitResultNode(ResultNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitVarBindingNode(VarBindingNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		public virtual  object visitOrderNode(OrderNode node, object[] results)
		{
			object result = defaultVisit((Node) node, results);
			return result;
		}
		
		/// <summary>
		/// The arrive methods mirror the visit ones but take a single message object instead of a
		/// results array. Each forwards that message unchanged to defaultArrive.
		/// </summary>
		public virtual  object arriveLiteralNode(LiteralNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveFieldNavNode(FieldNavNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveMethodNode(MethodNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		/// <summary>
		/// PrimaryExprNode, like several other kinds, can be reached through this adapter only by
		/// arrive.
		/// </summary>
		public virtual  object arrivePrimaryExprNode(PrimaryExprNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveFieldNode(FieldNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveEqualNode(EqualNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveLikeNode(LikeNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveNotEqualNode(NotEqualNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveAndNode(AndNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveOrNode(OrNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveMultiplyNode(MultiplyNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveAddNode(AddNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveUnaryOpNode(UnaryOpNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveCompareOpNode(CompareOpNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveUnaryNode(UnaryNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveBinaryNode(BinaryNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveCastNode(CastNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveParamNode(ParamNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		/// <summary>
		/// A ParamNodeProxy arrives here as itself, although its accept hands the wrapped ParamNode
		/// to visitParamNode. A visitor that handles parameters in both protocols needs this method
		/// as well as visitParamNode.
		/// </summary>
		public virtual  object arriveParamNodeProxy(ParamNodeProxy node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveArgNode(ArgNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveArrayNode(ArrayNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveImportNode(ImportNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveLeafNode(LeafNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveOrderNode(OrderNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveVarNode(VarNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveVarNodeProxy(VarNodeProxy node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveReservedFieldNode(ReservedFieldNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveAggregateCountStarNode(AggregateCountStarNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveAggregateNode(AggregateNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveAsValueNode(AsValueNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveGroupingNode(GroupingNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveResultNode(ResultNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveVarBindingNode(VarBindingNode node, object msg)
		{
			object result = defaultArrive((Node) node, msg);
			return result;
		}
		
		public virtual  object arriveExistsNode(ExistsNode existsNode, object msg)
		{
			object result = defaultArrive((Node) existsNode, msg);
			return result;
		}
		
		public virtual  object arriveCastedThisNode(CastedThisNode castedThisNode, object msg)
		{
			object result = defaultArrive((Node) castedThisNode, msg);
			return result;
		}
		
		/// <summary>
		/// The adapter has no fields, so this constructor does nothing; any state belongs to
		/// subclasses.
		/// </summary>
		public NodeVisitorAdapter()
		{
		}
		
		/// <summary>
		/// Object.MemberwiseClone is not virtual, so this public virtual method hides it rather
		/// than overriding it. Calls made through a NodeVisitorAdapter reference reach this
		/// version. The attribute records CloneNotSupportedException as an exception it may throw.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227076)]
		public virtual  object MemberwiseClone()
		{
			// The clone check runs first and its return value is not used. If it throws, no copy
			// is made.
			com.ms.vjsharp.lang.ObjectImpl.clone((object) this);
			// The copy that is returned is the runtime's shallow member-wise copy. Any reference
			// fields a subclass adds are therefore shared between the original and the copy.
			object result = base.MemberwiseClone();
			return result;
		}
		
		/// <summary>
		/// The text comes from ObjectImpl.jloToString instead of the .NET base implementation.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
		    System.String result = com.ms.vjsharp.lang.ObjectImpl.jloToString((object) this);
			return result;
		}
		
	}
}
