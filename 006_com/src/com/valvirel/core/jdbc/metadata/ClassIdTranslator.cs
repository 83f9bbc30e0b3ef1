using System;
using com.valvirel.core.metadata;
namespace com.valvirel.core.jdbc.metadata
{
	/// <summary>
	/// Converts between classes and the class ids stored in a class id column: the int class
	/// ids of the classes, or their names where the column holds text.
	/// </summary>
	public class ClassIdTranslator
	{
		private readonly ModelMetaData jmd;
		private readonly bool stringClassIds;

		public ClassIdTranslator(ModelMetaData jmd, bool stringClassIds)
		{
			this.jmd = jmd;
			this.stringClassIds = stringClassIds;
		}

		public virtual bool isStringClassIds()
		{
			return stringClassIds;
		}

		public virtual String getStringClassIdForClass(ClassMetaData cmd)
		{
			return cmd.qname;
		}

		public virtual int getIntClassIdForClass(ClassMetaData cmd)
		{
			return cmd.classId;
		}

		/// <summary>The class with the given name; an unknown name throws.</summary>
		public virtual ClassMetaData getClassForStringClassId(String classId)
		{
			ClassMetaData cmd = jmd.getClassMetaData(classId);
			if (cmd == null)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().fatalDatastore("Unknown class id: '" + classId + "'");
			}
			return cmd;
		}

		/// <summary>The class with the given class id; an unknown id throws.</summary>
		public virtual ClassMetaData getClassForIntClassId(int classId)
		{
			ClassMetaData cmd = jmd.getClassMetaData(classId);
			if (cmd == null)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().fatalDatastore("Unknown class id: " + classId);
			}
			return cmd;
		}
	}
}
