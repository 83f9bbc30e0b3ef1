using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace OpenAccess.SDK.Addin.VSPackage{
    // These attributes are for registering with the Visual Studio shell
    // They are only needed if you want to use the registration utility (regpkg.exe)
    // to build the registry entries
    [InstalledProductRegistration(true, null, null, null)]

    // These attributes are for registering with the VSIP registration infrastructure
    [PackageRegistration(UseManagedResourcesOnly=true)]
    [DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\8.0")]
    [Guid("0aec6dca-c1f6-4755-b1a4-536f1f835f0c")]
    [ProvideLoadKey("Standard", "4.0", "Renvizo OpenAccess", "Renvizo GmbH", 151)]
    public class VsPackage : Microsoft.VisualStudio.Shell.Package, IVsInstalledProduct{

        /// <summary>
        /// This function is called to initialize the bitmap that will be displayed on the splash screen.
        /// </summary>
        /// <returns>The resource id of the splash bitmap.</returns>
        public int IdBmpSplash(out uint pIdBmp)
        {
            // The interface returns a resource ID rather than the image itself; this ID must match
            // a bitmap in the package's native resources.
            pIdBmp = 300;
            return 0;
        } 

        /// <summary>
        /// This function is called to initialize the icon that will be displayed on the About box.
        /// </summary>
        /// <returns>The icon for the product</returns>
        public int IdIcoLogoForAboutbox(out uint pIdIco)
        {
            // The icon is also found by resource ID and must exist in those resources.
            pIdIco = 400;
            return 0;
        } 

        /// <summary>
        /// This function is called in order to initialize the product name. 
        /// </summary>
        /// <returns>The product name.</returns>
        public int OfficialName(out string pbstrName)
        {
            // Returns S_OK (0) after a successful load, since the shell reads the out value only
            // on success.
            pbstrName = GetResourceString("@100");
            return 0;
        } 

        /// <summary>
        /// This function is called in order to initialize the product details used in the About Box. 
        /// </summary>
        /// <returns>The product details.</returns>
        public int ProductDetails(out string pbstrProductDetails)
        {
            pbstrProductDetails = GetResourceString("@102");
            return 0;
        } 

        /// <summary>
        /// This function is called in order to initialize the product id. 
        /// </summary>
        /// <returns>The product id.</returns>
        public int ProductID(out string pbstrPID)
        {
            pbstrPID = GetResourceString("@104");
            return 0;
        }

        /// <summary>
        /// Returns a resource string from the resource manager
        /// </summary>
        /// <param name="resourceName">The name of the resource to extract.</param>
        /// <returns>The contents of the resource as a string.</returns>
        public string GetResourceString(string resourceName)
        {
            string resourceValue;

            IVsResourceManager resourceManager = (IVsResourceManager)GetService(typeof(SVsResourceManager));
            // GetService returns null until the shell has sited the package, so calling this too
            // early throws.
            if (resourceManager == null)
            {
                throw new InvalidOperationException("Could not get SVsResourceManager service. Make sure the package is Sited before calling this method");
            }

            // The package GUID comes from the class's Guid attribute, so LoadResourceString looks
            // up strings in the resources registered for this package.
            Guid packageGuid = this.GetType().GUID;
            // The "@100"-style names are resource IDs prefixed with "@"; -1 lets the shell pick
            // the locale.
            int hr = resourceManager.LoadResourceString(ref packageGuid, -1, resourceName, out resourceValue);
            // A failing HRESULT becomes an exception here, so callers never receive an unset
            // string.
            ErrorHandler.ThrowOnFailure(hr);

            return resourceValue;
        }
    } // class

} // namespace
