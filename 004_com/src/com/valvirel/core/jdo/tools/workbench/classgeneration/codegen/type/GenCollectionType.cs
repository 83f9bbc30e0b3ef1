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

		override public System.Collections.IList getImportStr()
		{
			return new System.Collections.ArrayList();
		}
		override public System.String ToString()
		{
			return base.getName();
		}
		
		/// <summary>
		/// The check has no effect whether or not the class has key fields.
		/// </summary>
		public virtual void  checkClassPk(System.Object genType)
		{
			if (genType is GenClass)
			{
				GenClass gen = (GenClass) genType;
				if (gen.getPkFields().Count == 0)
				{
				}
			}
		}
	}
}
