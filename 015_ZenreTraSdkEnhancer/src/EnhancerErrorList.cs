/*
 * Collects the messages produced while enhancing an assembly and counts the ones flagged as
 * errors. It can also fill in a source file, line and column for a message from the debug symbols
 * of the input module. Callers load symbols with LoadDebugSymbols and set InputAssembly before
 * adding located messages. While the symbols, assembly, loader or class name is missing, location
 * lookup returns without touching the message. AddLocation finds the class by name and reads each
 * matching method body through the loader's module reader. AddLocationForMethodBody then copies
 * one sequence point into the message, and UnloadDebugSymbols disposes the reader and drops the
 * loader, which turns location lookup off.
 */
using System;
using System.Collections;
using System.Diagnostics.SymbolStore;
using System.Reflection;

using ZenreTra.Sdk.Reflector;
using MethodBody = ZenreTra.Sdk.Reflector.MethodBody;

namespace ZenreTra.Sdk.Enhancer
{
    [Serializable]
    public class EnhancerErrorList
    {
        /// <summary>
        /// Counts only messages added through Add whose IsError is true; AddCompilationInfo stores
        /// its info message without counting it.
        /// </summary>
        int numErrors;

        // dbgInfos can be null in console mode
        // The list is handed back to the parent domain; the symbol reader and the loader stay in
        // the enhancing domain (neither can be serialized, set or not).
        [NonSerialized] SymbolInfo dbgInfos;

        Assembly inAssembly;
        [NonSerialized] AssemblyLoader assemblyLoader;

        // All the errors are stored here
        ArrayList errors = new ArrayList();

        public EnhancerErrorList(AssemblyLoader assLoader)
        {
            this.assemblyLoader = assLoader;
        }

        public void LoadDebugSymbols(string moduleFileName)
        {
            //
            // Load debug symbols manually.
            //
            try
            {
                // Any failure to read the symbol file leaves dbgInfos null, so later AddLocation
                // calls leave messages without a location.
                dbgInfos = new SymbolInfo(moduleFileName);
            }
            catch (Exception)
            {
                dbgInfos = null;
            }
        }

        public Assembly InputAssembly
        {
            set
            {
                inAssembly = value;
            }
        }

        /// <summary>
        /// The backing list itself is returned, so entries added afterwards also appear in a list a
        /// caller already holds.
        /// </summary>
        public ArrayList ErrorList
        {
            get {
                return errors;
            }
        }

        public int NumberOfErrors
        {
            get {
                return numErrors;
            }
        }

        public void AddCompilationInfo(string fileName, string msg)
        {
            EnhancerError msgObj = new EnhancerError(fileName, msg, EnhancerError.MSGTYPE.TYPE_INFO);
            AddLocation(msgObj);
            errors.Add(msgObj);
        }


        public void Add(EnhancerError newErr)
        {
            errors.Add(newErr);

            if (newErr.IsError)
                numErrors++;
        }

        public void UnloadDebugSymbols()
        {
            assemblyLoader = null;
            if (dbgInfos != null)
                dbgInfos.Dispose();
            dbgInfos = null;
        }

        public void AddLocation(EnhancerError err)
        {
            // An offset of -1 means no IL position is known; AddLocationForMethodBody then decides
            // between the first sequence point and the message's own line.
            AddLocation(err, -1);
        }

        internal void AddLocation(EnhancerError err, int offset)
        {
            if (err.ClassName == null || dbgInfos == null || inAssembly == null)
                return;
            
            System.Type type = inAssembly.GetType(err.ClassName);
            if (type == null)
                return;

            if (this.assemblyLoader == null)
                return;

            ModuleReader moduleReader = assemblyLoader.GetModuleReader(type.Module);
            if (moduleReader == null)
                return;

            // A null method name or a constructor name visits every constructor GetConstructors
            // returns. A null name also falls through to the method scan below, so every declared
            // method is visited as well, and the last body whose symbols load decides the
            // location.
            if (err.MethodName == null || err.MethodName == ".ctor" || err.MethodName == ".cctor")
            {
                ConstructorInfo[] constructors = type.GetConstructors();
                foreach (ConstructorInfo constructor in constructors)
                {
                    // A body or symbol read that throws is skipped so the remaining constructors
                    // are still tried.
                    try
                    {
                        MethodBody methodBody = moduleReader.GetMethodBody(constructor);
                        AddLocationForMethodBody(methodBody, err, offset);
                    }
                    catch (Exception)
                    { }
                }
            }

            {
                MethodInfo[] methods = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (MethodInfo method in methods)
                {
                    if (method.DeclaringType == type)
                    {
                        if (err.MethodName == null || err.MethodName == method.Name)
                        {
                            try
                            {

                                MethodBody methodBody = moduleReader.GetMethodBody(method);
                                AddLocationForMethodBody(methodBody, err, offset);

                            }
                            catch (Exception)
                            { }
                        }
                    }
                }
            }
        }

        private void AddLocationForMethodBody(MethodBody methodBody, EnhancerError err, int offset)
        {
            if (methodBody == null || dbgInfos == null)
                return;

            ISymbolMethod method_dbgInfos = dbgInfos.GetSymbolsForMethod(methodBody.MethodDefToken);

            int seqpoints = method_dbgInfos.SequencePointCount;
            int[] offsets = new int[seqpoints];
            ISymbolDocument[] docs = new ISymbolDocument[seqpoints];
            int[] lines = new int[seqpoints];
            int[] columns = new int[seqpoints];

            int[] endLines = new int[seqpoints];
            int[] endColumns = new int[seqpoints];

            // The six arrays are sized to SequencePointCount and filled in parallel, so entry i in
            // each array describes the same sequence point.
            method_dbgInfos.GetSequencePoints(offsets, docs, lines, columns, endLines, endColumns);

            if (docs.Length > 0)
            {
                int index = 0;
                // With an IL offset, the last sequence point at or before the offset is taken;
                // offsets 0, 8, 20 and offset 10 give index 1. If every point lies past the
                // offset, index stays 0.
                if (offset >= 0)
                {
                    for (int i = 0; i < seqpoints; i++)
                    {
                        if (offsets[i] > offset)
                        {
                            break;
                        }
                        index = i;
                    }
                }
                else if (err.Line != -1 && lines[0] >= err.Line)
                {
                    // we have all the information from source file
                    // and do not need to correct!
                    index = -1;
                }
                
                if (index != -1)
                {
                    // The symbol document URL becomes the file name; line and column come from the
                    // same sequence point.
                    err.FileName = docs[index].URL;
                    err.Line = lines[index];
                    err.Column = columns[index];
                }
            }
        }
    }
}
