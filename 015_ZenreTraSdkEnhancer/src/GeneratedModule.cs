/*
 * Base class holding the ModuleBuilder that CreateModule defines in an assembly; Builder and
 * myBuilder stay null until CreateModule is called.
 */
using System.Reflection.Emit;

namespace ZenreTra.Sdk.Enhancer
{
    internal class GeneratedModule
    {
        protected ModuleBuilder myBuilder;

        internal GeneratedModule()
        {
        }

        internal void CreateModule(AssemblyBuilder assembly, string moduleName, string modulePath, bool withDebugSymbols)
        {
            myBuilder = assembly.DefineDynamicModule(moduleName, modulePath, withDebugSymbols);
        }

        internal ModuleBuilder Builder
        {
            get { return myBuilder; }
        }
    }
}
