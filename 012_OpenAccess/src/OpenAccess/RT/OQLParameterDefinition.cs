using System;

namespace OpenAccess.RT {
	/// <summary>
	/// Describes one OQL query parameter; its type comes from clazz, else from cmd metadata, else
	/// is unknown until type checking.
	/// </summary>
	internal sealed class OQLParameterDefinition {
		/** Parameter number */
		public String number;

		/**
		 * The class of the parameter.
		 *
		 * If this is <CODE>null</CODE> the class of the parameter will
		 * be determined by the type checker.
		 */
		public OpenAccess.Reflect.Class clazz;
		public com.valvirel.core.metadata.ClassMetaData cmd;
		private bool washRequired;

		/**
		 * Create a parameter definition.
		 */
		public OQLParameterDefinition() {
		}

		/**
		 * Get the name of the parameter.
		 *
		 * @return The parameter name
		 */
		public String getName() {
			// Parameters are named _p_ plus their number, e.g. number 2 gives _p_2.
			return "_p_" + number;
		}

		/**
		 * Get the name of the parameter type.
		 *
		 * @return Parameter type
		 */
		public String getClassName() {
			// clazz takes priority over cmd when both are set; null means the type is not known
			// yet.
			if (clazz != null) {
				return clazz.getName();
			} else if (cmd != null) {
				return cmd.qname;
			} else {
				return null;
			}
		}

		public override String ToString() {
			if (clazz != null) {
				return "Parameter " + getName() + " of type " + clazz.getName();
			} else if (cmd != null) {
				return "Parameter " + getName() + " of type " + cmd.qname;
			} else {
				return "Parameter of unknown type";
			}
		}

		internal bool getWashRequired() {
			return washRequired;
		}

		internal void setWashRequired(bool v) {
			washRequired = v;
		}
	}
}
