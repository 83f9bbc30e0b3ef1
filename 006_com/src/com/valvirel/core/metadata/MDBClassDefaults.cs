/*
 * Carries three class-level settings as public mutable fields, with clone and string conversion
 * done through the J# object runtime helpers.
 */
namespace com.valvirel.core.metadata
{
    public class MDBClassDefaults
    {
        public bool readOnly;
        public int cacheStrategy;
        public bool refsInDefaultFetchGroup;

        public virtual object MemberwiseClone()
        {
            // The helper's result is discarded, and the returned object is the shallow
            // field-by-field copy from base.MemberwiseClone.
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
    }
}
