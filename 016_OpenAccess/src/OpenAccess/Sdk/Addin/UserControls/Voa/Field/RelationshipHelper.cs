using System;

using OpenAccess.Sdk.IDEMetaData;

namespace OpenAccess.Sdk.Addin.UserControls.Voa.Field
{
	/// <summary>Tells which relationship a collection field takes part in, and its two ends.</summary>
	internal class RelationshipHelper
	{
		private static string GetText(IMdValue value)
		{
			return value == null ? null : value.getText();
		}

		/// <summary>
		/// For many-to-many, fieldMM is the side that names the other one and fieldMMinv the
		/// other side; for one-to-many, fieldMM is the field and fieldMMinv its inverse.
		/// </summary>
		public static Relationship analyzeFieldMapping(IMdField field, ref IMdField fieldMM, ref IMdField fieldMMinv)
		{
			fieldMM = null;
			fieldMMinv = null;
			if (field == null)
				return Relationship.None;

			string otherSide = GetText(field._getOtherSideOfManyToMany());
			if (otherSide != null && otherSide.Length > 0)
			{
				fieldMM = field;
				IMdClass elementClass = field._getColElementTypeMdClass();
				fieldMMinv = elementClass == null ? null : elementClass._findField(otherSide);
				return Relationship.ManyToMany;
			}

			IMdField weAreInverseFor = field._getFieldWeAreInverseFor();
			if (weAreInverseFor != null && GetText(weAreInverseFor._getOtherSideOfManyToMany()) == field.getName())
			{
				fieldMM = weAreInverseFor;
				fieldMMinv = field;
				return Relationship.ManyToMany;
			}

			IMdField inverse = field._getInverseField();
			if (inverse != null || weAreInverseFor != null)
			{
				fieldMM = field;
				fieldMMinv = inverse != null ? inverse : weAreInverseFor;
				return Relationship.OneToMany;
			}
			return Relationship.None;
		}
	}
}
