namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	using com.valvirel.core.metadata;
	using com.valvirel.core.jdbc.metadata;

	public partial class MdClass
	{
		/// <summary>
		/// The fields of the class, the embedded fields of its embedded references (in turn) and
		/// the fake fields other classes put here for the inverse side of their collections.
		/// </summary>
		public virtual java.util.List getFieldsIncEmbAndFake()
		{
			java.util.List ans = new java.util.ArrayList(fieldList);
			for (int i = 0; i < ans.size(); i++)
			{
				MdField f = (MdField) ans.get(i);
				if (f.isEmbeddedRef())
				{
					java.util.List v = f.getEmbeddedFields();
					if (v != null)
					{
						ans.addAll(v);
					}
				}
			}
			ans.addAll(fakeFields);
			return ans;
		}

		/// <summary>
		/// Links the class (and, with fields, each of its fields) to its compiled metadata; null
		/// when the class did not compile.
		/// </summary>
		public virtual void setClassMetaData(ClassMetaData classMetaData, bool fields)
		{
			this.classMetaData = classMetaData;
			jdbcClass = classMetaData != null ? classMetaData.storeClass as JdbcClass : null;
			if (fields)
			{
				java.util.Iterator i = fieldList.iterator();
				while (i.hasNext())
				{
					((MdField) i.next()).setClassMetaData(classMetaData);
				}
			}
			fireMdClassChangeEvent();
		}
	}
}
