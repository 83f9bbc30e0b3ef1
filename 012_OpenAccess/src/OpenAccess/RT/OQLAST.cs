/*
 * Syntax tree node for OQL that can carry a resolved type in OqlType and keeps the token it was
 * initialized from. getText appends the type and token to the node text, and getLabel returns the
 * plain text.
 */
using System;

namespace OpenAccess.RT {
	public class OQLAST : antlr.CommonAST {
		#region CMD reference

		public object OqlType{
			get{
				return oqlType;
			}
			set{
				oqlType = value;
			}
		}
		private object oqlType = null;
		#endregion
		
		#region Initialization
		
		private antlr.Token tok = null;
		
		
		public OQLAST() {
		}
		
		public OQLAST(string text) {
			setText(text);
		}
		
		public OQLAST(antlr.Token tok) {
			initialize(tok);
		}
		
		/// <summary>
		/// Keeps the token locally because getText appends it.
		/// </summary>
		public override void initialize(antlr.Token tok) {
			this.tok = tok;
			base.initialize(tok);
		}
		
		#endregion
		
		public override String getText() {
			String txt = "";
			if (oqlType != null) {
				if (oqlType is OpenAccess.Reflect.Class) {
					txt = base.getText() + " [TYPE " + ((OpenAccess.Reflect.Class)oqlType).getName() + "]";
				} else {
					txt = base.getText() + " [TYPE " + oqlType + "]";
				}
			} else {
				txt = base.getText();
			}
			if (tok != null) {
				txt += " " + tok;
			}
			return txt;
		}
		
		public string getLabel() {
			return base.getText();
		}
	}
}
