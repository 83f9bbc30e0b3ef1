namespace OpenAccess.SPI.Util
{
	using System;

	/// <summary>
	/// Custom attribute used to define argument parameters.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ArgumentAttribute : Attribute
	{
		/// <summary>
		/// Creates an ArgumentAttribute
		/// </summary>
		/// <param name="help">The description of the argument</param>
		/// <param name="valueDesc">The description of the argument value</param>
		public ArgumentAttribute (string help, string valueDesc)
		{
			// A null valueDesc lets help pick a default. An empty one shows no value part at all.
			helpString = help;
			valueDescription = valueDesc;
		}

		/// <summary>
		/// Creates an ArgumentAttribute with a default value description
		/// </summary>
		/// <param name="help">The description of the argument</param>
		public ArgumentAttribute (string help)
		{
			// ValueDescription stays null, so help shows "[+|-]" for bool and ":<value>" for other
			// types.
			helpString = help;
		}

		/// <summary>
		/// Creates a hidden ArgumentAttribute
		/// </summary>
		/// <param name="help">The description of the argument</param>
		/// <param name="hide">The value of the hidden property</param>
		public ArgumentAttribute (string help, bool hide)
		{
			// Hidden only affects the help text; the switch is still registered and parsed.
			helpString = help;
			hidden = hide;
		}
		
		/// <summary>
		/// Returns the description argument value
		/// </summary>
		public string ValueDescription
		{
			get { return valueDescription; }
		}
		
		/// <summary>
		/// Returns the help text description
		/// </summary>
		public string HelpString
		{
			get { return helpString; }
		}

		/// <summary>
		/// Indicates if the command is hidden from the help menu
		/// </summary>
		public bool Hidden
		{
			get { return hidden; }
		}

		private string helpString;
		private string valueDescription;
		private bool hidden = false;
	}
}
