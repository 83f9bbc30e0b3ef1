namespace com.valvirel.core.jdo.tools.workbench.model {
	using System;
	public partial class ParamAndValue {
		/// <summary>
		/// The initialiser of a Locale variable from a value such as "en", "en_US" or
		/// "en_US_WIN", e.g. " = new Locale("en", "US");".
		/// </summary>
		private static String toLocaleString(String value) {
			String[] parts = value.Split('_');
			String language = parts[0];
			String country = parts.Length > 1 ? parts[1] : "";
			if (parts.Length > 2) {
				return " = new Locale(\"" + language + "\", \"" + country + "\", \"" + parts[2] + "\");\n";
			}
			return " = new Locale(\"" + language + "\", \"" + country + "\");\n";
		}
	}
}
