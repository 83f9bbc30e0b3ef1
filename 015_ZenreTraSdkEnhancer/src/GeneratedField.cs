/*
 * Pairs the FieldBuilder of one field emitted into a generated type with its enhancer data:
 * transient flag, DFG setting, primary key flag, owning GeneratedType and an offset that must be
 * assigned before use.
 */
using System.Reflection.Emit;

namespace ZenreTra.Sdk.Enhancer
{
	internal class GeneratedField
	{
		private FieldBuilder fieldBuilder;
		private bool isTransient;

		OpenAccess.SPI.ConfigCollector.DFG dfg;
		bool isPrimaryKeyField;

		int embeddedOffset;
		/// <summary>
		/// Tracks assignment apart from the value, so reading EmbeddedOffset before any set throws
		/// EnhancerException, while a stored zero counts as set.
		/// </summary>
		bool embeddedOffsetSet = false;

		GeneratedType genType; // the generated type instance this field belongs to

		public GeneratedField(FieldBuilder builder, bool transientField, 
			OpenAccess.SPI.ConfigCollector.DFG dfg, bool isPKField, GeneratedType genType)
		{
			fieldBuilder = builder;
			isTransient = transientField;
			this.dfg = dfg;
			this.isPrimaryKeyField = isPKField;
			this.genType = genType;
		}

		public FieldBuilder Builder
		{
			get
			{
				return fieldBuilder;
			}
		}

		public bool IsTransient
		{
			get
			{
				return isTransient;
			}
		}

		public OpenAccess.SPI.ConfigCollector.DFG DFG
		{
			get
			{
				return dfg;
			}
		}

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
				if (!embeddedOffsetSet)
					throw new EnhancerException("Internal error: EmbeddedOffset was not initialized");

				return embeddedOffset;
			}
			set
			{
				embeddedOffsetSet = true;
				embeddedOffset = value;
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
