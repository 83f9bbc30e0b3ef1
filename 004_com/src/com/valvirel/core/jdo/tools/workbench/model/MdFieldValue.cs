using System;
using System.Runtime.CompilerServices;
using System.Collections;
using com.valvirel.core.metadata;

namespace com.valvirel.core.jdo.tools.workbench.model
{

/// <summary>
/// <p> Represents a MdField value. This allows us to pick the name of a field into a model field rather then typing the name
/// in.</p>
/// </summary>
public class MdFieldValue : MdValue {

    /// <summary>
    /// <var> mdClass </var> is the MdClass that this MdFieldValue picks the from picklist from.
    /// </summary>
    public MdClass mdClass;

    public MdFieldValue(String text, MdClass mdClass, String type, bool col) : base(text){

        this.mdClass = mdClass;
        this.initPickList(mdClass, type, col);
    }

    /// <summary>
    /// <p> Initialize the PickList of this MdValue with all the fields in the passed MdClass of the passed type and all the elements
    /// of the passed col status </p>
    ///
    /// @param mdClass
    /// @param type - the type we to use as a criteria
    /// @param col - allow collection types
    /// </summary>
    private void  initPickList(MdClass mdClass, String type, bool col){

        // early out if we dont have a MdClass
        if (mdClass == null)
        {
            setPickList(PickLists.EMPTY);
            return;
        }

        // Fields are collected from this class and then each persistent superclass in turn, so
        // inherited fields are offered too.
        java.util.ArrayList l = new java.util.ArrayList();
        for (MdClass md = mdClass; md != null; md = md.getPcSuperclassMdClass()){

            java.util.List fl = md.getFieldList();
            int n = fl.size();
            for (int i = 0; i < n; i++){
                MdField f = (MdField) fl.get(i);

                // get rid of any fields that are not useful in this context.
                if (f is MdSpecialField){
                    continue;
                }
                if (f.isPrimaryKeyField()){
                    continue;
                }
                String typeStr = f.getTypeStr();
                // A field whose type string matches the requested type is added once and skips the
                // collection test, so it is not listed twice.
                if (type != null && String.Equals(typeStr, type)){
                    l.add(f.getName());
                    continue;
                }
                if (col){
                    int category = f.category;
                    // With col set, category 7 fields and non-embedded category 8 fields are
                    // offered whatever their type.
                    if (category == 7 || (category == 8 && !f.isEmbedded())){
                        l.add(f.getName());
                    }
                }
            }
        }
        // The names are sorted so the pick list reads alphabetically across the whole hierarchy,
        // not in declaration order per class.
        java.util.Collections.sort(l);
        setPickList(l);
    }
}
}
