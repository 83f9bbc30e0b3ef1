/*
 * Holds one interface's reflected class together with the name read from it when the object is
 * built; clone and string conversion go through the J# object runtime helpers.
 */
namespace com.valvirel.core.metadata
{
    public sealed class InterfaceMetaData
    {
        /// <summary>
        /// Class wrapper passed to the constructor; it is kept as given and never replaced.
        /// </summary>
        public readonly OpenAccess.Reflect.Class cls;
        /// <summary>
        /// Name read once through cls.getName() in the constructor, so it is not refreshed if the
        /// class wrapper later reports a different name.
        /// </summary>
        public readonly string qname;

        public InterfaceMetaData(OpenAccess.Reflect.Class cls)
        {
            this.cls = cls;
            // A null cls throws here on the getName call, so no instance is ever created without a
            // class.
            this.qname = cls.getName();
        }

        public object MemberwiseClone()
        {
            // The result of this call is discarded, and the copy returned is the shallow copy made
            // by base.MemberwiseClone.
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
    }
}
