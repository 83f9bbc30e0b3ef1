using System;
using System.Runtime.CompilerServices;
using System.Collections;
using OpenAccess.Sdk.CodeModelWrapper;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdo.tools.workbench.model
{

/// <summary>
/// MdValue for generics defn etc, allow for some special treatment eg. MdGenericsValue allow you to pick from
/// any generic type and if the generic type is from the same package as the covered element then the package part
/// is stripped off of the value before it is set into the XML.
/// </summary>
public class MdGenericValue : MdValue{

    /// <summary>
    /// package of the type for this generic
    /// </summary>
    public String packageName;

    /// <summary>
    /// Construct a new MdGenericValue of the passed text (the value of the resulting xml) of the passed type
    /// </summary>
    /// <param name="text">the inital text - if null will use the genericType name</param>
    /// <param name="genericType">the type for this generic - this is the type that is loaded into the picklist</param>
    public MdGenericValue(String text, MdPackage mdPackage, Class genericType) : base(text){

        // the package is from the type of the generic
        packageName = mdPackage.getName() + ".";
        // The pick list and the default text both use the generic type's full name, so a stripped
        // value no longer matches the list directly.
        String name = genericType.getName();

        // the deftext must be the name
        setDefText(name);

        // create this picklist - we only need the one type on the list
        java.util.ArrayList l = new java.util.ArrayList();
        l.add(name);
        setPickList(l);
    }

    public override bool isValid(){
        // Null text is valid; otherwise the text must match the pick list either as given or with
        // the package prefix added back, since setText may have stripped it.
        return !(text != null && !pickList.contains(text) && !pickList.contains(packageName + text));
    }

    /// <summary>
    /// If the passed text is for an element of the packageName then just use the ClassName when setting
    /// the value
    /// </summary>
    /// <param name="text">
    /// </param>
    public override void  setText(String text){

        int packageNameLength = System.String.Copy(packageName).Length;
        // Only a name directly in the package is shortened: with a packageName of "a.b.",
        // "a.b.Foo" becomes "Foo", but "a.b.c.Foo" is kept whole because its last dot is not at
        // index 3.
        if (text != null && text.StartsWith(packageName, StringComparison.Ordinal) && text.LastIndexOf('.') == packageNameLength - 1){
            text = text.Substring(packageNameLength);
        }

        base.setText(text);
    }
}
}
