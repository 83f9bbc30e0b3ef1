using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using ZenreTra.Sdk.Reflector;

namespace ZenreTra.Sdk.Enhancer
{
    /// <summary>
    /// Handler for type resolve events raised while generated types are being created; it enhances
    /// value types on demand so they can be finished.
    /// </summary>
    internal class ResolveHelper
    {
        private EnhancedAssemblyBuilder genAsm;
        private ModuleBuilder module;
        private SymbolInfo dbgInfos;

        /// <summary>
        /// Must be called before the handler is attached; until then callback dereferences null
        /// fields.
        /// </summary>
        internal void Configure(EnhancedAssemblyBuilder genAsm, ModuleBuilder module, SymbolInfo dbgInfos)
        {
            this.genAsm = genAsm;
            this.module = module;
            this.dbgInfos = dbgInfos;
        }

        /**
         * a resolve callback, which is used for enhancing the src.
         */
        public Assembly callback(Object sender, ResolveEventArgs resArgs)
        {
            ArrayList assemblyTypes = new ArrayList();

            // we handle only not enhupdated, but embedded types from again the same assembly:
            IType type = genAsm.GetGeneratedTypeByName(resArgs.Name);
            if (type is EnhancedTypeBuilder) {
                assemblyTypes.Add(type);
            }

            // try a new version, too, for embedded types
            System.Collections.IDictionaryEnumerator iter = genAsm.GetGeneratedTypes();
            while (iter.MoveNext()) {
                EnhancedTypeBuilder generatedType = (EnhancedTypeBuilder) iter.Value;
                String testStr = generatedType.FullName + "+" + resArgs.Name;
                // This cast throws InvalidCastException if a nested match is a generated type that
                // is not an EnhancedTypeBuilder.
                type = (EnhancedTypeBuilder) genAsm.GetGeneratedTypeByName(testStr);
                if (type != null) {
                    assemblyTypes.Add(type);
                }
            }

            foreach (EnhancedTypeBuilder generatedType in assemblyTypes) {
                // Only value types that are not yet finished are enhanced here; reference types
                // and finished types are just reported as found.
                if (!generatedType.Finished && generatedType.SystemType.IsValueType) {
                    try {
                        genAsm.EnhanceClass(generatedType, module, dbgInfos);
                    } catch (TypeLoadException) {
                        // A TypeLoadException skips this type and the remaining candidates are
                        // still tried.
                        continue;
                    } catch (Exception e) {
                        // can't rethrow, so store exception here:
                        genAsm.exceptionInResolveHandler = e;
                        // it doesn't work to throw the exception here, thus stop looping.
                        break;
                    }
                }
            }
            // Returning the generated assembly whenever a candidate was found, even if enhancing
            // failed, lets the runtime retry the lookup there; null means not handled.
            if (assemblyTypes.Count > 0) {
                return module.Assembly;
            }
            return null;
        }

    }
}
