/*
 * Models an interface entry whose name lives in the element's "value" attribute. analyze loads the
 * class for the qualified name from the project, rejects and logs anything that is not an
 * interface, and caches the loaded class and its package. getCls and getClsPackage return those
 * cached values, which are null before analyze runs or after a failed load.
 */
using System;
using System.Runtime.CompilerServices;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdo.tools.workbench.model
{
/// <summary>
/// Model of an interface tag in a JDO metadata file.
/// </summary>
public class MdInterface : MdClassOrInterface
{
    private const int INTERFACE_KEY = 19;

    private OpenAccess.Sdk.CodeModelWrapper.Class cls;

    /// <summary>
    /// Package name of the class in 'cls'
    /// </summary>
    private String clsPackage;

    /// <summary>
    /// Icon for standard instances (not system classes)
    /// </summary>
    public const System.String ICON = "TreeInterface16.gif";

    public MdInterface(MdProject mdProject, MdPackage mdPackage, MdElement element) : base(mdProject, mdPackage, element)
    {
    }

    /// <summary>
    /// Creates a new INTERFACE_KEY extension with the given name and no parent element.
    /// </summary>
    public MdInterface(MdProject mdProject, MdPackage mdPackage, String name) : this(mdProject, mdPackage, XmlUtils.createExtension(INTERFACE_KEY, name, (MdElement) null))
    {
    }

    public override String getName()
    {
        String s = element.getAttributeValue("value");
        return s;
    }

    public override void  setName(String name)
    {
        element.setAttribute("value", name);
        XmlUtils.makeDirty(element);
    }

    public override OpenAccess.Sdk.CodeModelWrapper.Class getCls()
    {
        return cls;
    }

    public override String getClsPackage()
    {
        return clsPackage;
    }

    public override void  analyze(bool notifyDatastore)
    {
        cls = mdProject.loadClass(getQName());
        // A loaded class that is not an interface is dropped to null, so the package below is also
        // set to null.
        if (cls != null && !cls.isInterface())
        {
            cls = null;
            mdProject.getLogger().error(getQName() + " is a class (expected an interface)");
        }
        if (cls != null)
        {
            clsPackage = MdUtils.getPackage(cls.getName());
        }
        else
        {
            clsPackage = null;
        }
    }

    public override String getTreeIcon()
    {
        return ICON;
    }

    public override String getMappingInfo()
    {
        return "";
    }

    /// <summary>
    /// Reports no errors whatever analyze found.
    /// </summary>
    public override bool hasErrors()
    {
        return false;
    }
}
}
