/*
 * Describes a change to a project as an integer kind code plus an optional argument object, and
 * turns it into readable text for logging. The kind is one of the ID_ constants below. toIdString
 * maps a code to its constant's name, and ToString combines that name with the source and the
 * argument.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	public class MdProjectEvent : MdEvent
	{
		/// <summary>
		/// The project is passed as both of the first two base arguments, with null as the third.
		/// The argument object starts as null until setArg is called.
		/// </summary>
		public MdProjectEvent(MdProject source, int flags) : base(source, source, null)
		{
			this.flags = flags;
		}
		
		public virtual Object getArg()
		{
			Object t_return = arg;
			return t_return;
		}
		
		public virtual void  setArg(Object arg)
		{
			this.arg = arg;
		}
		
		/// <summary>
		/// Casts the base class's source back to MdProject, which is the type the constructor was
		/// given.
		/// </summary>
		public override MdProject getProject()
		{
			MdProject t_return = (MdProject) source;
			return t_return;
		}
		
        /// <summary>
        /// Each comparison is an equality test, so the value is read as a single code, not as a set
        /// of bits. For example, 3 returns "ID_DATA_STORE_CHANGED", while 9 or 0 returns
        /// "UNKNOWN(9)" or "UNKNOWN(0)".
        /// </summary>
        public static System.String toIdString(int id)
        {
            int idValue = id;
            if (idValue.Equals(ID_DIRTY_FLAG))
            {
                System.String t_toIdString = "ID_DIRTY_FLAG";
                return t_toIdString;
            }
            else if (idValue.Equals(ID_PARSED_META_DATA))
            {
                System.String t_toIdString2 = "ID_PARSED_META_DATA";
                return t_toIdString2;
            }
            else if (idValue.Equals(ID_DATA_STORE_CHANGED))
            {
                System.String t_toIdString3 = "ID_DATA_STORE_CHANGED";
                return t_toIdString3;
            }
            else if (idValue.Equals(ID_ENGINE_STARTED))
            {
                System.String t_toIdString4 = "ID_ENGINE_STARTED";
                return t_toIdString4;
            }
            else if (idValue.Equals(ID_ENGINE_STOPPED))
            {
                System.String t_toIdString5 = "ID_ENGINE_STOPPED";
                return t_toIdString5;
            }
            else if (idValue.Equals(ID_PARSED_DATABASE))
            {
                System.String t_toIdString6 = "ID_PARSED_DATABASE";
                return t_toIdString6;
            }
            else if (idValue.Equals(ID_CLASSES_REMOVED))
            {
                System.String t_toIdString7 = "ID_CLASSES_REMOVED";
                return t_toIdString7;
            }
            else
            {
                String t_toIdString8 = "UNKNOWN(" + id + ")";
                return t_toIdString8;
            }
        }

		
		/// <summary>
		/// A null argument is written as the text "null", so the result is always complete, for
		/// example "MdProjectEvent ID_ENGINE_STARTED &lt;source&gt; arg null".
		/// </summary>
		public override System.String ToString()
		{
			System.String t_ToString = "MdProjectEvent " + toIdString(flags) + " " + source + " arg " + (arg != null ? arg : "null");
			return t_ToString;
		}
		
		/// <summary>
		/// The kind codes run from 1 to 7, and toIdString has one branch for each of them.
		/// </summary>
		public const int ID_DIRTY_FLAG = 1;
		public const int ID_PARSED_META_DATA = 2;
		public const int ID_DATA_STORE_CHANGED = 3;
		public const int ID_ENGINE_STARTED = 4;
		public const int ID_ENGINE_STOPPED = 5;
		public const int ID_PARSED_DATABASE = 6;
		public const int ID_CLASSES_REMOVED = 7;
		private System.Object arg;
	}
}
