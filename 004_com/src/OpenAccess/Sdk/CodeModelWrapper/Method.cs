/*
 * Wraps a method that is backed either by an EnvDTE CodeFunction from the code model or by a
 * reflected Java method. Each constructor sets exactly one of the two backings and leaves the
 * other null. Each accessor branches on which one is present. Invocation works only for the
 * reflected form.
 */
namespace OpenAccess.Sdk.CodeModelWrapper {
    using com.ms.vjsharp.lang;

    using EnvDTE;

    public sealed partial class Method {
        /// <summary>
        /// The null check on one of these two fields selects the code path in every method below.
        /// </summary>
        private readonly EnvDTE.CodeFunction codeFunctionBehind;
        private readonly java.lang.reflect.Method methodBehind;


        public Method(EnvDTE.CodeFunction method) {
            codeFunctionBehind = method;
            methodBehind = null;
        }

        public Method(java.lang.reflect.Method method) {
            methodBehind = method;
            codeFunctionBehind = null;
        }

        public Class getReturnType() {
            throw new java.lang.UnsupportedOperationException();
        }

        public object invoke(object obj, object[] args) {
            object result;
            if (methodBehind != null) {
                result = methodBehind.invoke(obj, args);
            } else {
                // A code-model function has no runtime method behind it, so it cannot be invoked.
                throw new java.lang.UnsupportedOperationException();
            }

            return result;
        }

        public int getModifiers() {
            int result;
            if (methodBehind != null) {
                result = methodBehind.getModifiers();
            } else {
                // For code-model functions, the modifier value is built from the static flag and
                // access level through Class.getModifier.
                bool shared = codeFunctionBehind.IsShared;
                vsCMAccess codeFunctionAccess = codeFunctionBehind.Access;
                result = Class.getModifier(shared, false, false, codeFunctionAccess);
            }

            return result;
        }

        public string getName() {
            string result;
            // The code-model name is checked first; otherwise the reflected method's name is used.
            if (codeFunctionBehind != null) {
                result = codeFunctionBehind.Name;
            } else {
                result = methodBehind.getName();
            }

            return result;
        }


        public new object MemberwiseClone() {
            ObjectImpl.clone(this);
            object clone = base.MemberwiseClone();
            return clone;
        }

        public override string ToString() {
           return ObjectImpl.jloToString(this);
        }
    }
}
