/*
 * Keeps a registry of project providers, shared by all callers, with each provider stored under a
 * caller-chosen key. A null key is redirected to a private sentinel object, and that sentinel
 * entry is the default provider. findProjectProvider searches candidate objects, such as UI
 * components, for a provider before falling back to that default.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	public class MdProjectProviderManager
	{
		
		public static MdProjectProvider getDefaultProjectProvider()
		{
			MdProjectProvider t_getDefaultProjectProvider = getProjectProvider(NULL_KEY);
			return t_getDefaultProjectProvider;
		}
		
		/// <summary>
		/// A null key reads the same entry as getDefaultProjectProvider. If nothing is registered
		/// under the key, the result is null.
		/// </summary>
		public static MdProjectProvider getProjectProvider(System.Object key)
		{
			if (key == null)
			{
				key = NULL_KEY;
			}
			MdProjectProvider t_getProjectProvider = (MdProjectProvider) providers.get(key);
			return t_getProjectProvider;
		}
		
		/// <summary>
		/// Putting a provider under a key that is already used replaces the earlier provider. A
		/// null key sets the default provider.
		/// </summary>
		public static void  setProjectProvider(MdProjectProvider projectProvider, System.Object key)
		{
			if (key == null)
			{
				key = NULL_KEY;
			}
			providers.put(key, projectProvider);
		}
		
		/// <summary>
		/// The elements are tried in array order, and the first one that yields a provider wins. If
		/// none does, including when the array is empty, the default is returned, which is null if
		/// no default has been set.
		/// </summary>
		public static MdProjectProvider findProjectProvider(System.Object[] o)
		{
            for (int i = 0; i < o.Length; i++)
            {
                Object obj = o[i];
                MdProjectProvider pp = findProjectProvider(obj);
                if (pp != null)
                {
                    MdProjectProvider t_findProjectProvider = pp;
                    return t_findProjectProvider;
                }
            }
            MdProjectProvider t_findProjectProvider2 = getDefaultProjectProvider();
			return t_findProjectProvider2;
		}
		
		/// <summary>
		/// Accepts a provider directly. For a Component, it returns the nearest provider in its
		/// parent chain, starting with the component itself. Any other object yields null.
		/// </summary>
		private static MdProjectProvider findProjectProvider(Object o)
		{
			if (o is MdProjectProvider)
			{
				MdProjectProvider t_findProjectProvider = (MdProjectProvider) o;
				return t_findProjectProvider;
			}
			else if (o is java.awt.Component)
			{
                java.awt.Component c = (java.awt.Component)o;
                for (; c != null; c = c.getParent())
				{
					if ((object)c is MdProjectProvider)
					{
                        MdProjectProvider t_findProjectProvider2 = (MdProjectProvider)(object)c;
						return t_findProjectProvider2;
					}
                }
            }
			MdProjectProvider t_findProjectProvider3 = null;
			return t_findProjectProvider3;
		}
		private static java.util.HashMap providers = new java.util.HashMap();
		
		/// <summary>
		/// A private plain object, so no caller-supplied key can match it by accident.
		/// </summary>
		private static readonly System.Object NULL_KEY = new System.Object();
	}
}
