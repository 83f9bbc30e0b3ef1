namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type
{
	using com.ms.vjsharp.lang;

    using OpenAccess.RT;
    using OpenAccess.Reflect;

    /// <summary> Common code for all GenType implementations
	/// </summary>
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/tools/workbench/classgeneration/codegen/type/GenType;")]
	public abstract class GenTypeBase:GenType
	{
		/// <summary>
		/// The template settings are public fields that subclasses assign in their constructors.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public string declareTemplateDir;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public string accessTemplateDir;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public string declareTemplateDescr;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public string accessTemplateDescr;

		/// <summary>Field may be null if ref is not realy used.
		/// </summary>
		private GenField genField;

		/// <summary>
		/// Everything starts empty, so a subclass that never sets the templates gives empty paths
		/// and only the " for field" suffix in its descriptions.
		/// </summary>
		public GenTypeBase()
		{
			declareTemplateDir = "";
			accessTemplateDir = "";
			declareTemplateDescr = "";
			accessTemplateDescr = "";
		}


		public virtual GenField getGenField()
		{
			return genField;
		}

		public virtual void setGenField(GenField genField)
		{
			this.genField = genField;
		}

		public virtual string getDeclareTemplateDir()
		{
			return declareTemplateDir;
		}

		public virtual string getAccessTemplateDir()
		{
			return accessTemplateDir;
		}

		public virtual string getDeclareTemplateDescr()
		{
			// The field's type name is appended. For example, a list of String gives "Building the
			// List declaration for field String".
			return declareTemplateDescr + " for field " + getName();
		}

		public virtual string getAccessTemplateDescr()
		{
			return accessTemplateDescr + " for field " + getName();
		}

        public abstract java.util.List getImportStr();

		public abstract void putParams(java.util.Map props);

		public abstract string getName();

		/// <summary> Used mainly by container types, which typically delegate the field mapping
		/// essentially to the types it aggregates, collecting the field mappings in a list.
		/// </summary>
		public abstract java.util.List getMappingFields(GenField genField);


        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual System.Object MemberwiseClone()
		{
			// The J# clone hook runs first and may throw CloneNotSupportedException before the
			// shallow copy is made.
			ObjectImpl.clone(this);
			System.Object object_Renamed;

			object_Renamed = base.MemberwiseClone();
			return object_Renamed;
		}

		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
			// This uses the Java-style Object.toString text from the J# runtime.
			string retVal = ObjectImpl.jloToString(this);
			return retVal;
		}
	}
}
