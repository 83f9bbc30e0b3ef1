// Stands in for the IDE's side of a VS package: it offers the package its resource manager
// (SVsResourceManager, the package's own resources) and reads the splash screen and About box
// entries through IVsInstalledProduct. The package is not sited: siting needs the IDE's WPF
// shell, which Mono does not have; the service is put into the package's service container
// instead. See HostProxy.cs.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Resources;
using Microsoft.VisualStudio.Shell.Interop;

namespace IdeHost
{
	/// <summary>
	/// The IDE's resource manager for packages with managed resources: a resource "@n" of a
	/// package, a string, bitmap or icon, is the entry n of the resources VSPackage of its assembly.
	/// </summary>
	public class ResourceManagerStandIn : StandIn
	{
		private Assembly packageAssembly;

		public ResourceManagerStandIn(Assembly _packageAssembly)
		{
			packageAssembly = _packageAssembly;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(IVsResourceManager) }; }
		}

		public int LoadResourceString(ref Guid guidPackage, int culture, string resourceName, out string pbstrValue)
		{
			ResourceManager resources = new ResourceManager("VSPackage", packageAssembly);
			pbstrValue = resources.GetString(resourceName.TrimStart('@'));
			return pbstrValue == null ? unchecked((int)0x80004005) : 0;
		}

		/// <summary>The package's bitmap or icon of that resource id, or null.</summary>
		public Image LoadImage(uint id)
		{
			object image = new ResourceManager("VSPackage", packageAssembly).GetObject(id.ToString());
			if (image is Icon)
				return ((Icon)image).ToBitmap();
			return image as Image;
		}
	}

	public class PackageSite
	{
		/// <summary>
		/// What the IDE shows of the package on its splash screen and in its About box:
		/// name, details, product id, and the size of the splash bitmap and About icon.
		/// </summary>
		public static string[] DescribeInstalledProduct(object package)
		{
			ResourceManagerStandIn resources = new ResourceManagerStandIn(package.GetType().Assembly);
			((IServiceContainer)package).AddService(typeof(SVsResourceManager), resources.Proxy);
			IVsInstalledProduct product = (IVsInstalledProduct)package;
			string name, details, id;
			uint splash, icon;
			product.OfficialName(out name);
			product.ProductDetails(out details);
			product.ProductID(out id);
			product.IdBmpSplash(out splash);
			product.IdIcoLogoForAboutbox(out icon);
			return new string[] {
				"OfficialName: " + name,
				"ProductDetails: " + details,
				"ProductID: " + id,
				"splash bitmap @" + splash + ": " + Describe(resources.LoadImage(splash)),
				"About box icon @" + icon + ": " + Describe(resources.LoadImage(icon)) };
		}

		private static string Describe(Image image)
		{
			return image == null ? "missing" : image.Width + "x" + image.Height;
		}
	}
}
