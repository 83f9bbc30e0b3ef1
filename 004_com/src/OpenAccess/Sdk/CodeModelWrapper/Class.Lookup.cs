using System;

namespace OpenAccess.Sdk.CodeModelWrapper
{
    public sealed partial class Class
    {
        /** The wrapper cache starts empty; Object is the first class wrapped, as the fallback
         * superclass of design types.
         */
        static Class() {
            cache = new java.util.HashMap();
            ObjectClass = _Cachify(java.lang.Class.FromType(typeof(object)));
        }

        /** Like loadClass, but returns <b>null</b> instead of throwing when the class is not
         * found.
         */
        public static OpenAccess.Sdk.CodeModelWrapper.Class loadClassNoExc(String fullClsName, EnvDTE.CodeModel[] codeModels, bool mayBePartialName) {
            try {
                return OpenAccess.Sdk.CodeModelWrapper.Class.loadClass(fullClsName, codeModels, mayBePartialName);
            }
            catch (java.lang.ClassNotFoundException) {
                return null;
            }
        }

        /** Finds a declared method by name and parameter types. Only works for live classes,
         * as design types have no methods listed.
         */
        public Method getDeclaredMethod(String name, Class[] args) {
            if (this.classBehind == null) {
                throw new java.lang.NoSuchMethodException(name);
            }
            java.lang.Class[] parameterTypes = new java.lang.Class[args == null ? 0 : args.Length];
            for (int index = 0; index < parameterTypes.Length; index++) {
                parameterTypes[index] = args[index].classBehind;
            }
            return new OpenAccess.Sdk.CodeModelWrapper.Method(this.classBehind.getDeclaredMethod(name, parameterTypes));
        }

        /** Finds a public constructor. Only works for live classes.
         */
        public Constructor getConstructor(Class[] args) {
            if (this.classBehind == null) {
                throw new java.lang.NoSuchMethodException();
            }
            java.lang.Class[] parameterTypes = new java.lang.Class[args == null ? 0 : args.Length];
            for (int index = 0; index < parameterTypes.Length; index++) {
                parameterTypes[index] = args[index].classBehind;
            }
            return new OpenAccess.Sdk.CodeModelWrapper.Constructor(this.classBehind.getConstructor(parameterTypes));
        }
    }
}
