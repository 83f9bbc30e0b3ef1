using System.Reflection.Emit;
using OpenAccess.SPI.ConfigCollector;

namespace ZenreTra.Sdk.Enhancer {
	/// <summary>
	/// This class wraps a field builder.
	/// </summary>
	class GeneratedField
	{
		/// <summary>
		/// Wraps a FieldBuilder together with the persistence data the enhancer attaches to it.
		/// </summary>
		System.Reflection.Emit.FieldBuilder fieldBuilder;
		
		/// <summary>
		/// Returns true, if this field is transient
		/// </summary>
		private bool isTransient;

		private DFG dfg;

		private bool isPrimaryKeyField;

		/// <summary>
		/// Only valid after the setter has run; the embeddedOffsetSet flag keeps an unset zero from
		/// being read as a real offset.
		/// </summary>
		private int embeddedOffset;

		private bool embeddedOffsetSet = false;

		private GeneratedType genType;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="builder"></param>
		public GeneratedField(FieldBuilder builder, bool transientField, DFG dfg, bool isPKField, GeneratedType genType)
		{
			this.fieldBuilder = builder;
			this.isTransient = transientField;
			this.dfg = dfg;
			this.isPrimaryKeyField = isPKField;
			this.genType = genType;
		}

		/// <summary>
		/// Returns the field builders
		/// </summary>
		public FieldBuilder Builder
		{
			get
			{
				return fieldBuilder;
			}
		}

		/// <summary>
		/// Returns true, if this field is transient
		/// </summary>
		public bool IsTransient
		{
			get
			{
				return isTransient;
			}
		}

		/// <summary>
		/// Returns the DFG of this field
		/// </summary>
		public DFG DFG
		{
			get
			{
				return dfg;
			}
		}

		/// <summary>
		/// Returns true, if this field is a jdoIdentityField
		/// </summary>
		public bool IsPrimaryKeyField
		{
			get
			{
				return isPrimaryKeyField;
			}
		}

		public int EmbeddedOffset 
		{
			get 
			{
				if (!this.embeddedOffsetSet) {
					// Reading before any assignment is an internal ordering error, reported as an
					// EnhancerException.
					throw new EnhancerException("Internal error: EmbeddedOffset was not initialized");
				}
				return this.embeddedOffset;
			}
			set 
			{
				this.embeddedOffsetSet = true;
				this.embeddedOffset = value;
			}
		}

		public GeneratedType GeneratedType 
		{
			get 
			{
				return genType;
			}
		}
	}
}
