using System;
using Content = org.jdom.Content;
using Document_Renamed = org.jdom.Document;
using Element = org.jdom.Element;
using Namespace = org.jdom.Namespace;
using Parent = org.jdom.Parent;
using java.util;
using com.valvirel.core.util.classhelper;

namespace com.valvirel.core.jdo.tools.workbench.model{
	
	
	/// <summary>
	/// Special version of org.jdom.Element.
	/// </summary>

	public class MdElement:Element {

		private MdElement virtualParent;
		private bool autoAddRemove;
		private bool emptyIfNoExtValue;
		private bool emptyIfExtValue;
		private MdElement next;
		private MdElement prev;
		private int emptyExtValueCount;

		public MdElement():base() {
			autoAddRemove=true;
			emptyIfNoExtValue=true;
			emptyExtValueCount=2;
		}

		public MdElement(System.String name):base(name) {
			autoAddRemove=true;
			emptyIfNoExtValue=true;
			emptyExtValueCount=2;
		}

		public MdElement(System.String name, Namespace namspace):base(name, namspace) {
			autoAddRemove=true;
            emptyIfNoExtValue = true;
			emptyExtValueCount=2;
		}

		public MdElement(System.String name, System.String prefix, System.String uri):base(name, prefix, uri) {
			autoAddRemove=true;
			emptyIfNoExtValue=true;
			emptyExtValueCount=2;
		}

		public MdElement(System.String name, System.String uri):base(name, uri) {
			autoAddRemove=true;
			emptyIfNoExtValue=true;
			emptyExtValueCount=2;
		}

		/// <summary> Sets the parent element and if not null then set virtualParent too.
		/// </summary>
		public override Content setParent(Element parent) {
			Content ret=base.setParent(parent);
			if(parent !=null)
				virtualParent=(MdElement)parent;
			return ret;
		}
        
		public override Parent addContent(Element element) {
			Parent ret=base.addContent(element);
			// Adding a child may make this element non-empty, so it and its linked siblings
			// reattach to their virtual parents.
			addToParent();
			return ret;
		}

		/// <summary> Add this element and all children to parent if they are an autoAddRemove
		/// element and their virtual parent is not null and they do not already
		/// have a parent. We start at the head of the linked list and pass along
		/// the list until we reach its end.
		/// 
		/// </summary>
		public virtual void addToParent() {
			MdElement head=this;
			while(head.prev !=null)
				head=head.prev;
			while(head !=null) {
				if(head.autoAddRemove && head.getParent() == null && head.virtualParent !=null) {
					// This call recurses upward, so a whole chain of detached ancestors is
					// restored.
					head.virtualParent.addContent(head);
				}
				head=head.next;
			}
		}

		/// <summary> Remove this element from the parent node if there are no remaining
		/// children. We start at the head of the linked list and pass along
		/// the list until we reach its end.
		/// 
		/// </summary>
		public override bool removeContent(Element element) {
			if(base.removeContent(element)) {
				// Only an auto add/remove element detaches itself, and only when every element in
				// its linked list is empty.
				if(autoAddRemove && isEmpty()) {
					MdElement head=this;
					while(head.prev !=null)
						head=head.prev;
					while(head !=null) {
						if(head.virtualParent !=null)
							head.virtualParent.removeContent(head);
						head=head.next;
					}
				}
				return true;
			}
			return false;
		}

		public override Element setAttribute(System.String name, System.String value_Renamed) {
			base.setAttribute(name, value_Renamed);
			// An attribute that leaves the element empty (e.g. a field's single name attribute)
			// does not attach it.
			if(!isEmpty())
				addToParent();
			return this;
		}

		/// <summary> Is this element empty? It must have no nested elements and no
		/// attributes to be considered empty. We start at the beginning of the
		/// linked list and pass along the list until we reach its end.
		/// 
		/// </summary>
		public virtual bool  isEmpty() {
			MdElement head=this;
			while(head.prev !=null)
				head=head.prev;
			// The linked list counts as empty only if every node is empty; one non-empty node
			// keeps all attached.
			while(head !=null && head.isEmptyImp())
				head=head.next;
			return head == null;
		}

		/// <summary> Is this element empty based on some special rules. </summary>
		private bool  isEmptyImp() {
			if(name.Equals("extension")) {
				if(getChildren().size() > 0)
					return false;
				if(emptyIfExtValue)
					return true;
				// With the default count of 2, an extension with up to two attributes and no
				// children is empty.
				if(emptyIfNoExtValue)
					return getAttributes().size() <= emptyExtValueCount;
				return getAttributes().size() == 0;
			}
			if(name.Equals("field")) {
				if(getChildren().size() > 0)
					return false;
				// A field with only one attribute, such as its name, counts as empty.
				return getAttributes().size() <= 1;
			}
			return getAttributes().size() == 0 && getChildren().size() == 0;
		}

		/// <summary> Mark the document as dirty.
		/// 
		/// </summary>
		public virtual void makeDirty() {
			Document_Renamed doc=getDocument();
			// Elements not yet in an MdDocument are ignored silently.
			if(doc !=null && (doc is MdDocument))
				((MdDocument) doc).setDirty(true);
		}

		/// <summary>
		/// Return the virtual parent of this element. Elements can be removed
		/// from their parent node when empty. If the need arises they can automatically
		/// added back as their first child is added. This allows us to have huge
		/// generated doc trees in memory without having to commit them all to the
		/// document.
		/// </summary>
		public virtual MdElement getVirtualParent() {
			return virtualParent;
		}

		/// <param name="virtualParent"> 
		/// </param>
		public virtual void setVirtualParent(MdElement virtualParent) {
			this.virtualParent=virtualParent;
		}

		/// <returns> Returns the autoAddRemove.
		/// </returns>
		public virtual bool isAutoAddRemove() {
			return autoAddRemove;
		}

		/// <param name="autoAddRemove">The autoAddRemove to set.
		/// 
		/// </param>
		public virtual void setAutoAddRemove(bool autoAddRemove) {
			this.autoAddRemove=autoAddRemove;
		}

		/// <returns> Returns the emptyIfNoExtValue.
		/// </returns>
		public virtual bool isEmptyIfNoExtValue() {
			return emptyIfNoExtValue;
		}

		/// <param name="emptyIfNoExtValue">The emptyIfNoExtValue to set.
		/// 
		/// </param>
		public virtual void setEmptyIfNoExtValue(bool emptyIfNoExtValue) {
			this.emptyIfNoExtValue=emptyIfNoExtValue;
		}

		/// <returns> Returns the emptyIfExtValue.
		/// </returns>
		public virtual bool isEmptyIfExtValue() {
			return emptyIfExtValue;
		}

		/// <param name="emptyIfExtValue">The emptyIfExtValue to set.
		/// 
		/// </param>
		public virtual void setEmptyIfExtValue(bool emptyIfExtValue) {
			this.emptyIfExtValue=emptyIfExtValue;
		}

		/// <summary>
		/// Link an array of elements as a doubly linked list.
		/// </summary>
		public static void  link(MdElement[] list) {
			int size=list.Length;
			if(size == 0)
				return ;
			// The first and last nodes get null ends so that the head and tail walks stop there.
			list[0].prev=null;
			if(size == 1) {
				list[0].next=null;
			} else {
				list[0].next=list[1];
				for(int i=1; i < size-1; i++) {
					list[i].prev=list[i - 1];
					list[i].next=list[i + 1];
				}
				list[size - 1].prev=list[size - 2];
				list[size - 1].next=null;
			}
		}

		/// <summary>
		/// Link a list as a doubly linked of MdElement nodes.
		/// </summary>
		public static void  link(java.util.List list) {
			int size=list.size();
			if(size == 0)
				return ;
			MdElement[] nodes=new MdElement[size];
			// Throws if any list item is not an MdElement.
			list.toArray(nodes);
			link(nodes);
		}

		/// <returns> Returns the emptyExtValueCount.
		/// </returns>
		public virtual int getEmptyExtValueCount() {
			return emptyExtValueCount;
		}

		/// <param name="emptyExtValueCount">The emptyExtValueCount to set.
		/// 
		/// </param>
		public virtual void setEmptyExtValueCount(int emptyExtValueCount) {
			this.emptyExtValueCount=emptyExtValueCount;
		}
	}
}
