namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;

	/// <summary> Container for info in an JDOX externalizer element.
	/// 
	/// </summary>
	public class MdExternalizer
	{
		private System.String typeName;
		private bool enabled;
		private System.String externalizerName;
		private java.util.Map args;

		public MdExternalizer()
		{
			// Args start empty; setArgs replaces the map with the one given, without copying it.
			args = new java.util.HashMap(17);
		}
		
		/// <summary> Get the field type name for this externalizer.</summary>
		public virtual System.String getTypeName()
		{
			System.String tmp_Renamed = typeName;
			return tmp_Renamed;
		}
		
		/// <summary> Set the field type name for this externalizer.</summary>
		public virtual void  setTypeName(System.String typeName)
		{
			this.typeName = typeName;
		}
		
		/// <summary> Is this externalizer enabled for this type in the project?</summary>
		public virtual bool isEnabled()
		{
			bool tmp_Renamed = enabled;
			return tmp_Renamed;
		}
		
		/// <summary> Set the enabled state of this externalizer.</summary>
		public virtual void  setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}
		
		/// <summary> Clears args to the externalizer.</summary>
		public virtual void  clear()
		{
			args.clear();
		}
		
		/// <summary> Get the map of name/value pairs for the externalizer.
		/// 
		/// </summary>
		/// <returns> Map of name/value pairs representing args to the externalizer.
		/// </returns>
		public virtual java.util.Map getArgs()
		{
			java.util.Map tmp_Renamed = args;
			return tmp_Renamed;
		}
		
		/// <summary> Sets the map of name/value pairs for the externalizer.
		/// 
		/// </summary>
		/// <param name="args">Map of name/value pairs representing args to the externalizer.
		/// </param>
		public virtual void  setArgs(java.util.Map args)
		{
			this.args = args;
		}
		
		/// <summary> Gets the name of the default externalizer that handles this type or
		/// null if disabled.
		/// </summary>
		public virtual MdValue getExternalizer()
		{
			// A null name shows "SERIALIZED" as the default, and names outside the pick list are
			// allowed.
			MdValue v = new MdClassNameValue(externalizerName);
			v.setPickList(PickLists.EXTERNALIZER);
			v.setOnlyFromPickList(false);
			v.setDefText("SERIALIZED");
			MdValue tmp_Renamed = v;
			return tmp_Renamed;
		}
		
		/// <summary> Sets the name of the default externalizer that handles this type or
		/// null if disabled.
		/// </summary>
		public virtual void  setExternalizer(MdValue v)
		{
			setExternalizerStr(v.getText());
		}
		
		/// <summary> Gets the name of the default externalizer that handles this type or
		/// null if disabled.
		/// </summary>
		public virtual System.String getExternalizerStr()
		{
			System.String tmp_Renamed = externalizerName;
			return tmp_Renamed;
		}
		
		/// <summary> Sets the name of the default externalizer that handles this type or
		/// null if disabled.
		/// </summary>
		public virtual void  setExternalizerStr(System.String s)
		{
			externalizerName = s;
		}
		
		/// <summary> Returns a string representation for diagnostic purposes.</summary>
		public override System.String ToString()
		{
			// Gives "type=name", for example "java.util.Date=SERIALIZED"; a missing part shows as
			// "null".
			System.String tmp_Renamed = typeName + '=' + externalizerName;
			return tmp_Renamed;
		}
	}
}
