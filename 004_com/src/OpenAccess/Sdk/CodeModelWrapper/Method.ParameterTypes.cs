namespace OpenAccess.Sdk.CodeModelWrapper {

    public sealed partial class Method {

        /// <summary>
        /// The parameter types of a reflected method; code model functions throw.
        /// </summary>
        public Class[] getParameterTypes() {
            if (methodBehind == null) {
                throw new java.lang.UnsupportedOperationException();
            }
            java.lang.Class[] types = methodBehind.getParameterTypes();
            Class[] result = new Class[types.Length];
            for (int index = 0; index < types.Length; index++) {
                result[index] = Class.wrap(types[index]);
            }
            return result;
        }
    }
}
