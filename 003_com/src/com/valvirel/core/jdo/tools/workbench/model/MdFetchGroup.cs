namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using JdoExtensionKeys = com.valvirel.core.metadata.parser.JdoExtensionKeys;

	/// <summary> 
	/// This class represents logical object-model fetch group that is subset of all 
	/// physical fetch groups in the corresponding MdClass. 
	/// </summary>
	public class MdFetchGroup: JdoExtensionKeys
	{
		/// <summary>The owner of this instance.</summary> 
		private MdClass mdClass;
		/// <summary>The corresponding element in JDOX metadata.</summary> 
		private MdElement element;
		/// <summary>The list of all fields of this FetchGroup.</summary> 
		private java.util.List fieldList = new java.util.ArrayList();

		
		/// <summary>
		/// Sole constructor. 
		/// </summary>
		/// <param name="mdClass">The owner of this instance.</param>
		/// <param name="element">The corresponding element in JDOX metadata.</param>
		public MdFetchGroup(MdClass mdClass, MdElement element)
		{
			this.mdClass = mdClass;
			this.element = element;
			// fieldList is filled from the element's extension 5 children as soon as the object is
			// built.
			analyze();
		}

		/// <summary>
		/// A convinient constructor that creates a new element in JDOX metadata for 
		/// a new instance of this class.
		/// </summary>
		public MdFetchGroup(MdClass mdClass) : this(mdClass, XmlUtils.createExtension(6, "new" + (mdClass.getFetchGroupList().size()+1), mdClass.getElement()))
		{
		}
		
		/// <summary>
		/// Reads the state from the underlying element of JDOX metadata.
		/// </summary>
		private void  analyze()
		{
			// Clearing first means the list mirrors only the element's current children.
			fieldList.clear();
			java.util.List fgFields = XmlUtils.findExtensions(element, 5);
			java.util.Iterator fgIter = fgFields.iterator();
			while (fgIter.hasNext())
			{
				MdElement fgFieldEl = (MdElement) fgIter.next();
				fieldList.add(new MdFetchGroupField(this, fgFieldEl));
			}
		}
		

		/// <summary>
		/// Returns the owner of this instance.
		/// </summary>
		/// <returns>The owner of this instance.</returns>
		public virtual MdClass getMdClass()
		{
			MdClass tmp_Renamed = mdClass;
			return tmp_Renamed;
		}
		/// <summary>
		/// Returns the JDOX element that this instance represents.
		/// </summary>
		/// <returns>The JDOX element that this instance represents.</returns>
		public virtual MdElement getElement()
		{
			MdElement tmp_Renamed = element;
			return tmp_Renamed;
		}
		
		/**
		* Returns the name of this FetchGroup as a String.
		*/
		public virtual System.String getName()
		{
			System.String tmp_Renamed = element.getAttributeValue("value");
			return tmp_Renamed;
		}
		
		/**
		* Sets the name of this FetchGroup. The corresponding element of JDOX metadata
		* is modified and marked as dirty.
		*/
		public virtual void  setName(System.String name)
		{
			element.setAttribute("value", name);
			XmlUtils.makeDirty(element);
		}
		
		/**
		* Returns the list of MdFetchGroupField instances that correspond to the fields 
		* that are part of this fetch group.
		*/
		public virtual java.util.List getFieldList()
		{
			java.util.List tmp_Renamed = fieldList;
			return tmp_Renamed;
		}
		
		/// <summary>
		/// Adds the given field to this instance (changes the underlying JDOX 
		/// element accordingly).
		/// </summary>
		/// <param name="f">The field to add.</param>
		public virtual void addField(MdFetchGroupField f)
		{
			// Get the current parent.
			org.jdom.Parent jdoxCurParent = f.getElement().getParent();
			
			// If fetch group or its ancestor is new, it may have no parent yet.
			if (jdoxCurParent != element)
			{
				if (jdoxCurParent != null)
				{
					if (jdoxCurParent is org.jdom.Document)
					{
						((org.jdom.Document) jdoxCurParent).removeContent(f.getElement());
					}
					else
					{
						((org.jdom.Element) jdoxCurParent).removeContent(f.getElement());
					}
				}
				
				element.addContent(f.getElement());
			}
			// The element is marked dirty and the field is added to the list even when the element
			// was already a child, so calling this twice adds the field to the list twice.
			XmlUtils.makeDirty(element);
			fieldList.add(f);
		}
		
		/**
		* Removes the given field from this instance (changes the 
		* underlying JDOX element accordingly).
		*/
		public virtual void  removeField(MdFetchGroupField f)
		{
			element.removeContent(f.getElement());
			XmlUtils.makeDirty(element);
			fieldList.remove(f);
		}
		
		/**
		* Returns the MdFetchGroupField instance that corresponds to the field with
		* the name equal to the given one if the field is part of this instance.
		* Returns null otherwise.
		*/
		public virtual MdFetchGroupField findField(System.String name)
		{
			// Searches from the end, so when names repeat the last match wins. Fields with a null
			// name never match.
			for (int i = fieldList.size(); --i >= 0; )
			{
				MdFetchGroupField f = (MdFetchGroupField) fieldList.get(i);
				System.String fieldName = f.getName();
				if (fieldName != null && fieldName.Equals(name))
				{
					return f;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the string representation of this instance. This method 
		/// returns the name of this fetch group.
		/// </summary>
		/// <returns> the string representation of this instance.</returns>
		public override System.String ToString()
		{
			// May return null when the element has no "value" attribute.
			return getName();
		}
	}
}
