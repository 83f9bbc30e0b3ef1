namespace OpenAccess.SPI.Util
{
	using System;
	using System.Reflection;
	using OpenAccess.RT;
	using System.IO;
	using System.Security;
	using System.Security.Policy;
	using System.Security.Permissions;

	/// <summary>
	/// Assembly load helper methods.
	/// </summary>
	public class AssemblyHelper
	{
		/// <summary>
		/// Load the full assembly based on the name and the pathname of the assembly where the type is being specified.
		/// </summary>
		public static System.Reflection.Assembly LoadWithVersionFromType(string name, System.Type type)
		{
			// Everything from the first comma of the given type's assembly name is kept. For
			// example, "Foo" becomes "Foo, Version=…, Culture=…, PublicKeyToken=…", so only an
			// assembly with the same version, culture and key token will load.
			string typeName = type.Assembly.FullName;
			// This is very, very ugly: Cut off the specific version information
			// because the assembly may be another one.
			int index = typeName.IndexOf(',');
			if (index == -1)
				typeName = "";
			else 
				typeName = typeName.Substring (index);

			return Load (name + typeName);
		}

		/// <summary>
		/// Load the assembly.
		/// </summary>
		public static System.Reflection.Assembly Load(string name)
		{
			ClassHelper.Debug("Load " + name);
			System.Reflection.Assembly asm = System.Reflection.Assembly.Load(name);
			ClassHelper.Debug("After Load " + name);
			return asm;
		}

		/// <summary>
		/// Load the assembly.
		/// </summary>
		public static System.Reflection.Assembly Load(System.Reflection.AssemblyName name)
		{
			ClassHelper.Debug("Load " + name.FullName);
			System.Reflection.Assembly asm = System.Reflection.Assembly.Load(name);
			ClassHelper.Debug("After Load " + name.FullName);
			return asm;
		}	

		/// <summary>
		/// Load the assembly from the given file.
		/// </summary>
		public static System.Reflection.Assembly LoadFrom(string name)
		{
			ClassHelper.Debug("LoadFrom " + name);
			System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(name);
			ClassHelper.Debug("After LoadFrom " + name);
			return asm;
		}
		
		/// <summary>
		/// Return a Stream from a resource in the given assembly that has the right name
		/// </summary>
		public static Stream GetResourceStream(string assemblyName, string resName, bool sepDomain)
		{
			ResourceExtracter ex = new ResourceExtracter(assemblyName, resName);
			byte[] data = null;
			if (sepDomain)
			{
				// The assembly is loaded inside a throwaway domain, which is unloaded afterwards.
				// The bytes come back through the calling domain's data slot.
				AppDomain thisDomain = AppDomain.CreateDomain("LicenseVerification", null);
				try
				{
					CrossAppDomainDelegate del = new CrossAppDomainDelegate(ex._GetResource);
					thisDomain.DoCallBack(del);
				}
				finally
				{
					AppDomain.Unload(thisDomain);
					// This runs in finally, so the domain is unloaded even when the callback
					// throws, and the exception still propagates.
					data = ex._GetResourceData();
				}
			}
			else
			{
				data = ex.__GetResourceData();
			}
			// Null covers a missing assembly or resource and a short read.
			if (data == null)
			{
				return null;
			}
			return new MemoryStream (data);
		}

		/// <summary>
		/// The rest string of our assembly name.
		/// </summary>
		/// <returns>The assembly name without the version, culture and public key token.</returns>
		public static string RestOfName() 
		{
			string relName = typeof(AssemblyHelper).Assembly.FullName;
			int index = relName.IndexOf(',');
			if (index == -1)
			{
				return "";
			}
			else
			{
				return relName.Substring(index);
			}
		}

		public static string LicenseFileAssemblyName()
		{
			return "OpenAccess.License, Version=1.0.0.0, Culture=neutral, PublicKeyToken=2fe4be32b426f80a, Custom=null";
		}

		[Serializable]
		internal class ResourceExtracter
		{
			internal ResourceExtracter(string assn, string resn)
			{
				// The extracter is serializable and runs as a copy in the new domain. The parent
				// domain reference still points back, so SetData lands in the caller's domain.
				this.parent = AppDomain.CurrentDomain;
				this.assemblyName = assn; 
				this.resourceName = resn;
				// The key includes both names, so different resources use different slots.
				this.valName = "ResourceExtractor:" + assn + "." + resn;
			}
			internal byte[] _GetResourceData()
			{
				return (byte[]) parent.GetData(valName);
			}
			public void _GetResource()
			{
				byte[] data = null;
				try
				{
					data = __GetResourceData();
				}
				finally
				{
					// The slot is always written, with null on failure, which also clears any
					// earlier value under the same key.
					parent.SetData(valName, data);
				}
			}
			internal byte[] __GetResourceData()
			{
				try
				{
					System.Reflection.Assembly asm = AssemblyHelper.Load(assemblyName);
					if (asm != null)
					{
						// A missing resource yields a null stream. The exception that follows is
						// caught below and returns null.
						Stream strm = asm.GetManifestResourceStream(resourceName);
						int length = (int)strm.Length;
						byte[] data = new byte[length];
						// Only a single Read is made; fewer bytes than the stream length gives
						// null rather than partial data.
						int readlen = strm.Read(data, 0, length);
						if (readlen == length)
						{
							return data;
						}
					}
					return null;
				}
				catch (Exception)
				{
					return null;
				}
			}

			internal System.AppDomain parent;
			internal string assemblyName;
			internal string resourceName;
			internal string valName;
		}
	}
}
