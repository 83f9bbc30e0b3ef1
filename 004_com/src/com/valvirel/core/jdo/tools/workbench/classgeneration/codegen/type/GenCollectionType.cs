/*
 * Base for collection field types. It keeps the collection interface and the class used for its
 * instances, reports no import names, and uses getName as its text form.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type
{
	using System;
	using OpenAccess.Reflect;
	
	//----------------------
	// <generated_from name="workbench/classgeneration/codegen/type/GenCollectionType.java"/>
	//-----------------------
	public abstract class GenCollectionType:GenTypeBase
	{
		public OpenAccess.Reflect.Class colInterface;
		public OpenAccess.Reflect.Class colInstance;
		public GenCollectionType(OpenAccess.Reflect.Class colInterface, OpenAccess.Reflect.Class colInstance)
		{
			this.colInterface = colInterface;
			this.colInstance = colInstance;
		}

		/// <summary>
		/// Returns a new empty list on each call.
		/// </summary>
		override public java.util.List getImportStr()
		{
			return new java.util.ArrayList();
		}
		override public System.String ToString()
		{
			return getName();
		}
		
		public virtual void  checkClassPk(System.Object genType)
		{
			if (genType is GenClass)
			{
				GenClass gen = (GenClass) genType;
				if (gen.getPkFields().size() == 0)
				{
				}
			}
		}
	}
}
