using System;
using PrintStream = java.io.PrintStream;
using Collections = java.util.Collections;
namespace com.valvirel.core.metadata.parser
{
	/// <summary>
	/// The map element of a field: the key and value types, whether they are embedded, and the
	/// extensions that map the link table.
	/// </summary>
	public sealed class JdoMap : JdoElement
	{
		public String keyType;
		public int embeddedKey;
		public String valueType;
		public int embeddedValue;
		public JdoExtension[] extensions;
		public JdoField parent;

		public override JdoElement getParent()
		{
			return parent;
		}

		public override String getSubContext()
		{
			return "map";
		}

		public String getKeyTypeQName()
		{
			return qualify(keyType);
		}

		public String getValueTypeQName()
		{
			return qualify(valueType);
		}

		/// <summary>
		/// A name without a dot is taken to be in the package of the class of the field.
		/// </summary>
		private String qualify(String t)
		{
			if (t == null || t.IndexOf('.') >= 0)
			{
				return t;
			}
			String s = parent.parent.parent.name;
			return s.Length == 0 ? t : s + '.' + t;
		}

		public override String ToString()
		{
			System.Text.StringBuilder tmp = new System.Text.StringBuilder();
			tmp.Append("map keyType=").Append(keyType);
			tmp.Append(" embeddedKey=").Append(MDStaticUtils.toTriStateString(embeddedKey));
			tmp.Append(" valueType=").Append(valueType);
			tmp.Append(" embeddedValue=").Append(MDStaticUtils.toTriStateString(embeddedValue));
			return tmp.ToString();
		}

		public void dump(PrintStream out_Renamed, String indent)
		{
			out_Renamed.println(indent + this);
			if (extensions != null)
			{
				for (int i = 0; i < extensions.Length; i++)
				{
					extensions[i].dump(out_Renamed, indent + "  ");
				}
			}
		}

		/// <summary>
		/// A copy of this map with the given parent; the extensions are copied too.
		/// </summary>
		public JdoMap createCopy(JdoField parent)
		{
			JdoMap m = new JdoMap();
			m.parent = parent;
			m.keyType = keyType;
			m.embeddedKey = embeddedKey;
			m.valueType = valueType;
			m.embeddedValue = embeddedValue;
			if (extensions != null)
			{
				m.extensions = new JdoExtension[extensions.Length];
				for (int i = 0; i < extensions.Length; i++)
				{
					m.extensions[i] = extensions[i].createCopy(m);
				}
			}
			return m;
		}

		/// <summary>
		/// Take the extensions of map into this one. Key and value types may not differ.
		/// </summary>
		public void synchronizeForHorizontal(JdoMap map)
		{
			if (!String.Equals(keyType, map.keyType) || !String.Equals(valueType, map.valueType))
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation(
					"May not override the key or value type of a map. \n" +
					"Attempting to change 'key-type' from " + map.keyType + " to " + keyType +
					" and 'value-type' from " + map.valueType + " to " + valueType);
			}
			if (map.extensions != null)
			{
				JdoExtension[] newExt = new JdoExtension[map.extensions.Length];
				for (int i = 0; i < map.extensions.Length; i++)
				{
					newExt[i] = map.extensions[i].createCopy(this);
				}
				if (extensions != null)
				{
					JdoExtension.synchronize3(extensions, newExt, Collections.EMPTY_SET, false);
				}
				else
				{
					extensions = newExt;
				}
			}
		}
	}
}
