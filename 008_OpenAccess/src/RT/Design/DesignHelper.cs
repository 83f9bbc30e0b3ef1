/*
 * Picks out the components of one exact type from a designer container and pairs each with its
 * site name. The host or component overload finds the container's collection and hands it to the
 * collection overload. Its result can be passed to BuildKeyDataList, which wraps each entry as a
 * key and value pair.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace OpenAccess.RT.Design
{
	public class DesignHelper
	{
		public DesignHelper()
		{
		}

		/// <summary>
		/// Compares full type names, so subclasses of basetype are not matched; a null collection
		/// yields an empty list.
		/// </summary>
		public static ArrayList GetFilteredComponents(ComponentCollection components, Type basetype)
		{
			ArrayList list = new ArrayList();
			if (components != null) 
			{
				foreach (object c in components)
					if (c.GetType().FullName == basetype.FullName)
						list.Add(c);
			}
			return list;
		}

		public static ArrayList GetFilteredComponents(IDesignerHost host, IComponent component, Type basetype)
		{
			ComponentCollection comps = null;
			// A given component's own container takes precedence over the host's.
			if (component != null)
				comps = component.Site.Container.Components;
			else if (host != null)
				comps = host.Container.Components;
			return GetFilteredComponents(comps, basetype);
		}

		public static ArrayList BuildKeyDataList(ArrayList components)
		{
			ArrayList list = new ArrayList();
			if (components != null)
			{
				foreach (object c in components)
				{
					// Each item is expected to be a sited Component, whose site name becomes the
					// key.
					string key = ((Component) c).Site.Name;
					KeyDataAsStringAndObject k = new KeyDataAsStringAndObject(key, c);
					list.Add(k);
				}
			}
			return list;
		}
	}

	public class KeyDataAsStringAndObject
	{
		private string key;
		private object data;

		public KeyDataAsStringAndObject(string k, object v)
		{
			key = k;
			data = v;
		}

		public string Key
		{
			get {return key;}
		}

		public object Data
		{
			get {return data;}
		}

		/// <summary>
		/// Returns the same object as Data.
		/// </summary>
		public object Value
		{
			get {return data;}
		}
	}
}
