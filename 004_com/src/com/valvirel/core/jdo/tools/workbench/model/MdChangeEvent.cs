namespace com.valvirel.core.jdo.tools.workbench.model
{
	
	/// <summary>
	/// Flags carry the values below. FLAG_NEED_RECOMPILE is 0 and cannot be tested as a bit; the
	/// rest are separate bits.
	/// </summary>
	public class MdChangeEvent:MdEvent
	{
        /// <summary>
        /// Recompilation is needed on the source.
        /// </summary>
        public const int FLAG_NEED_RECOMPILE = 0;
		
        /// <summary>
        /// Full rebuild is needed!
        /// </summary>
        public const int FLAG_NEED_REBUILD = 1;

        /// <summary>
        /// Don't recompile source even if the metadata changes.
        /// </summary>
        public const int FLAG_DO_NOT_RECOMPILE = 2;
		
        /// <summary>
        /// classes added/removed from project
        /// </summary>
        public const int FLAG_CLASSES_CHANGED = 4;

        /// <summary>
        /// the source of the project's classes changed (classes reloaded)
        /// </summary>
        public const int SOURCE_CHANGED = 8;
		
		public MdChangeEvent(System.Object source, MdProject project, MdDataStore dataStore, int flags) : base(source, project, dataStore)
		{
			this.flags = flags;
		}
	}
}
