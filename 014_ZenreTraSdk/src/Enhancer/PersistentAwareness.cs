/*
 * Copies the IL of an existing type's constructors and methods into generated builders, rewriting
 * field loads and stores, initobj, constructor calls and MemberwiseClone calls so that persistent
 * fields can be reached through generated accessor methods. MakePersistentAware reads the original
 * type through reflection and a ModuleReader. It copies custom attributes from the type, its
 * members and their parameters, redirecting attribute constructors to generated types where one
 * exists, and then hands each body to CopyMethodBody. CopyMethodBody replays the instructions one
 * by one onto an ILGenerator, defining one label per byte offset and reopening exception blocks at
 * their offsets. When symbols are present it also re-marks sequence points and local scopes, using
 * the shared beginCount field, which it resets for every method, so bodies must be copied one at a
 * time. PrepareOrigCctor does the same for a lone static constructor, copying it into a new
 * private static method.
 */
namespace ZenreTra.Sdk.Enhancer
{
	using System;
	using System.Diagnostics;
	using System.Diagnostics.SymbolStore;
	using System.Reflection;
	using System.Reflection.Emit;
	using System.Runtime.InteropServices;
	using OpenAccess.RT;
	using OpenAccess.SPI;
	using OpenAccess.SPI.dataobjects;
	using ZenreTra.Sdk.Reflector;
	using MethodBody = ZenreTra.Sdk.Reflector.MethodBody;
	/// <summary>
	/// Holds the generated assembly, debug symbols, error list and symbol-document map given at
	/// construction, plus per-method state that CopyMethodBody sets and the scope and assertion
	/// helpers read while a body is being copied.
	/// </summary>
	internal class PersistentAwareness
	{
		private EnhancedAssemblyBuilder genAssembly;
		/// <summary>
		/// May be null, in which case GetSymbols yields null and no sequence points or scopes are
		/// written.
		/// </summary>
		private SymbolInfo dbgInfos;
		private EnhancerErrorList errors;
		private AssemblyLoader assemblyLoader;
		private SymbolDocMap symdocs;
		/// <summary>
		/// Set by CopyMethodBody together with currentTypeName and read by AssertIsEnhanced to name
		/// the referencing method in its error message.
		/// </summary>
		private string currentMethodName;
		private string currentTypeName;
		/// <summary>
		/// Number of scopes opened with BeginScope and not yet closed; ProcessEndScope returns null
		/// once it drops to zero, which stops scope handling for the method.
		/// </summary>
		private int beginCount;
		public PersistentAwareness(EnhancedAssemblyBuilder genAss, SymbolInfo dbgInfos, AssemblyLoader assLoader, EnhancerErrorList errs, SymbolDocMap syms)
		{
			genAssembly = genAss;
			this.dbgInfos = dbgInfos;
			assemblyLoader = assLoader;
			errors = errs;
			symdocs = syms;
		}
		/// <summary>
		/// Returns null when there is no debug info or the token lookup throws, which turns off
		/// symbol emission in CopyMethodBody instead of failing the copy.
		/// </summary>
		private ISymbolMethod GetSymbols(MethodBody mb)
		{
			if (dbgInfos == null)
			{
				return null;
			}
			try
			{
				return dbgInfos.GetSymbolsForMethod(mb.MethodDefToken);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Only when exactly one static constructor is found does this create a private static void
		/// method named newname, copy that constructor's attributes and body into it and return its
		/// MethodBuilder; with zero or several matches it returns null and generates nothing.
		/// </summary>
		internal MethodInfo PrepareOrigCctor(EnhancedTypeBuilder info, ModuleBuilder module, string newname)
		{
			Type type = info.GetOriginalType();
			ConstructorInfo[] cctors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			ConstructorInfo orig_ctor = null;
			if (cctors.Length == 1)
			{
				orig_ctor = cctors[0];
			}
			else
			{
				return null;
			}
			ModuleReader reader = assemblyLoader.GetModuleReader(type.Module);
			ParameterInfo[] parameters = orig_ctor.GetParameters();
			genAssembly.GetParamTypes(parameters, Util.CanonicalFullName(type));
			GeneratedMethod genMethod = info.AddMethod(newname, MethodAttributes.Private | MethodAttributes.Static, 0, 0, typeof(void), new Type[0], parameters, null, false, UnmanagedType.I4, null);
			CustomAttributeInfo[] cattInfos = reader.GetCustomAttributes(orig_ctor);
			for (int i = 0; i < cattInfos.Length; ++i)
			{
				CustomAttributeInfo cattInfo = (CustomAttributeInfo)(cattInfos[i]);
				ConstructorInfo cinfo = cattInfo.ConstructorInfo;
				// If the attribute's own type is being generated, its constructor is looked up on
				// the generated type with mapped parameter types, so the attribute points at the
				// builder rather than the original type.
				IType attributeDeclaringType = genAssembly.GetGeneratedTypeByType(cinfo.DeclaringType);
				if (attributeDeclaringType != null)
				{
					cinfo = attributeDeclaringType.GetConstructor(0, genAssembly.GetParamTypes(cinfo.GetParameters(), attributeDeclaringType.FullName));
				}
				genMethod.SetCustomAttribute(cinfo, cattInfo.Values);
			}
			MethodBody mb = reader.GetMethodBody(orig_ctor);
			ILGenerator ilGen = genMethod.GetILGenerator();
			// With isConstructor true and initForStructs false, field accesses in the copy stay
			// direct until a call to a base-type constructor is seen, after which CopyMethodBody
			// switches to accessor calls.
			CopyMethodBody(".ctor", info, mb, ilGen, false, module, GetSymbols(mb), true, true, true);
			return genMethod.GetMethodBuilder();
		}

		/// <summary>
		/// Attributes are copied before bodies. Constructors are then copied with their generated
		/// counterparts looked up by attributes and mapped parameter types, and declared methods
		/// are copied by name and mapped parameter types.
		/// </summary>
		internal void MakePersistentAware(EnhancedTypeBuilder info, ModuleBuilder module)
		{
			Type type = info.GetOriginalType();
			ModuleReader reader = assemblyLoader.GetModuleReader(type.Module);
			// Copy Type attributes
			CustomAttributeInfo[] cattInfos = reader.GetCustomAttributes(type);
			for (int i = 0; i < cattInfos.Length; ++i)
			{
				CustomAttributeInfo cattInfo = (CustomAttributeInfo)(cattInfos[i]);
				ConstructorInfo cinfo = cattInfo.ConstructorInfo;
				IType attributeDeclaringType = genAssembly.GetGeneratedTypeByType(cinfo.DeclaringType);
				if (attributeDeclaringType != null)
				{
					cinfo = attributeDeclaringType.GetConstructor(0, genAssembly.GetParamTypes(cinfo.GetParameters(), Util.CanonicalFullName(cinfo.DeclaringType)));
				}
				info.SetCustomAttribute(cinfo, cattInfo.Values);
			}
			ConstructorInfo[] constrInfos;
			// Persistent types copy only instance constructors; other types also pick up their
			// static constructors here.
			if (info.IsPersistent)
			{
				constrInfos = type.GetConstructors(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			}
			else
			{
				constrInfos = type.GetConstructors(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			}

			for (int i = 0; i < constrInfos.Length; ++i)
			{
				ParameterInfo[] parameters = constrInfos[i].GetParameters();
				Type[] types = genAssembly.GetParamTypes(parameters, Util.CanonicalFullName(type));
				GeneratedMethod genCtor = info.GetGeneratedConstructor(constrInfos[i].Attributes, types);
				CopyParameterAttributes(reader, constrInfos[i], genCtor);
				ConstructorBuilder cb = genCtor.GetConstructorBuilder();
				cattInfos = reader.GetCustomAttributes(constrInfos[i]);
				for (int k = 0; k < cattInfos.Length; ++k)
				{
					CustomAttributeInfo cattInfo = (CustomAttributeInfo)(cattInfos[k]);
					ConstructorInfo cinfo = cattInfo.ConstructorInfo;
					IType attributeDeclaringType = genAssembly.GetGeneratedTypeByType(cinfo.DeclaringType);
					if (attributeDeclaringType != null)
					{
						cinfo = attributeDeclaringType.GetConstructor(0, genAssembly.GetParamTypes(cinfo.GetParameters(), attributeDeclaringType.FullName));
					}
					cb.SetCustomAttribute(cinfo, cattInfo.Values);
				}
				MethodBody mb = reader.GetMethodBody(constrInfos[i]);
				// Members without a body still get their parameter and member attributes, but no
				// IL is emitted.
				if (mb == null)
				{
					continue;
				}
				ILGenerator ilGen = cb.GetILGenerator();
				// The struct prologue is requested only for embedded persistent types; for them
				// field rewriting is on from the first instruction, while other constructors start
				// with direct field access.
				CopyMethodBody(".ctor", info, mb, ilGen, info.IsEmbedded && info.IsPersistent, module, GetSymbols(mb), true, false, true);
			}
			MethodInfo[] methodInfos;
			methodInfos = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);

			for (int i = 0; i < methodInfos.Length; ++i)
			{
				ParameterInfo[] parameters = methodInfos[i].GetParameters();
				Type[] types = genAssembly.GetParamTypes(parameters, Util.CanonicalFullName(type));
				GeneratedMethod origMethod2 = (GeneratedMethod)info.GetGeneratedMethod(methodInfos[i].Name, types);
				origMethod2.GetMethodBuilder();
				CopyParameterAttributes(reader, methodInfos[i], origMethod2);
				cattInfos = reader.GetCustomAttributes(methodInfos[i]);
				for (int j = 0; j < cattInfos.Length; ++j)
				{
					CustomAttributeInfo cattInfo = (CustomAttributeInfo)(cattInfos[j]);
					ConstructorInfo cinfo = cattInfo.ConstructorInfo;
					IType attributeDeclaringType = genAssembly.GetGeneratedTypeByType(cinfo.DeclaringType);
					if (attributeDeclaringType != null)
					{
						cinfo = attributeDeclaringType.GetConstructor(0, genAssembly.GetParamTypes(cinfo.GetParameters(), Util.CanonicalFullName(type)));
					}
					origMethod2.SetCustomAttribute(cinfo, cattInfo.Values);
				}
				MethodBody mb_2 = reader.GetMethodBody(methodInfos[i]);
				if (mb_2 == null)
				{
					continue;
				}
				// Methods already marked with EnhancedAttribute are copied with
				// makePersistentAware false, so their field accesses are left as they are.
				EnhancedAttribute[] atts = (EnhancedAttribute[])methodInfos[i].GetCustomAttributes(typeof(EnhancedAttribute), false);
				bool optimize = !(atts != null && atts.Length != 0);
				ILGenerator ilGen_2 = origMethod2.GetILGenerator();
				// isConstructor is false here, so field rewriting is active from the first
				// instruction exactly when optimize is true.
				CopyMethodBody(methodInfos[i].Name, info, mb_2, ilGen_2, false, module, GetSymbols(mb_2), optimize, methodInfos[i].IsStatic, false);
			}
		}
		/// <summary>
		/// Pairs source parameters with generated parameter builders by index and copies each
		/// parameter's custom attributes, skipping slots where either side is null.
		/// </summary>
		private void CopyParameterAttributes(ModuleReader reader, MethodBase sourceMethod, GeneratedMethod generatedMethod)
		{
			ParameterInfo[] parameters = sourceMethod.GetParameters();
			ParameterBuilder[] paramBuilders = generatedMethod.GetParameterBuilders();
			for (int i = 0; i < parameters.Length; ++i)
			{
				if (parameters[i] != null && paramBuilders[i] != null)
				{
					CustomAttributeInfo[] cattInfos = reader.GetCustomAttributes(parameters[i]);
					for (int j = 0; j < cattInfos.Length; ++j)
					{
						CustomAttributeInfo cattInfo = (CustomAttributeInfo)(cattInfos[j]);
						ConstructorInfo cinfo = cattInfo.ConstructorInfo;
						IType attributeDeclaringType = genAssembly.GetGeneratedTypeByType(cinfo.DeclaringType);
						if (attributeDeclaringType != null)
						{
							cinfo = attributeDeclaringType.GetConstructor(0, genAssembly.GetParamTypes(cinfo.GetParameters(), attributeDeclaringType.FullName));
						}
						paramBuilders[i].SetCustomAttribute(cinfo, cattInfo.Values);
					}
				}
			}
		}

		/// <summary>
		/// Byte length of an instruction in the original body: opcode size plus raw operand bytes,
		/// e.g. br.s is 1 + 1 = 2 and ldc.i4 is 1 + 4 = 5.
		/// </summary>
		private int InstructionLength(Instruction ins)
		{
			return ins.Code.Size + ((ins.GetOperandData() != null) ? ins.GetOperandData().Length : 0);
		}

		/// <summary>
		/// Writes the scope tree to the console, one "[start,end]" line per scope, indented four
		/// more spaces at each nesting level.
		/// </summary>
		private static void PrintScopes(ISymbolScope root, string indention)
		{
			Console.WriteLine(indention + "[" + root.StartOffset + "," + root.EndOffset + "]");
			ISymbolScope[] child = root.GetChildren();
			for (int i = 0; i < child.Length; ++i)
			{
				PrintScopes(child[i], indention + "    ");
			}
		}

		/// <summary>
		/// Opens the scope unless its range is empty and names its IL-offset locals, using
		/// AddressField1 as the index into the declared locals. It then descends into a first child
		/// that starts at the same offset, so nested scopes starting together open in one step.
		/// Otherwise it returns that first child as the next scope to wait for, or the scope itself
		/// when it has no children, so CopyMethodBody closes it once the offset reaches its end.
		/// </summary>
		private ISymbolScope ProcessBeginScope(ILGenerator ilGen, ISymbolScope scope, LocalBuilder[] allLocals)
		{
			// Zero-length scopes are not opened here; ProcessEndScope opens and closes them
			// together so BeginScope and EndScope stay paired.
			if(scope.StartOffset != scope.EndOffset)
			{
				ilGen.BeginScope();
				beginCount ++;
			}

			ISymbolVariable[] variables = scope.GetLocals();
			for (int i = 0; i < variables.Length; i ++)
			{
				if (variables[i].AddressKind == SymAddressKind.ILOffset)
				{
					try
					{
						allLocals[variables[i].AddressField1].SetLocalSymInfo(variables[i].Name);
					} catch (IndexOutOfRangeException)
					{
						// A local index outside the declared locals is reported as corrupt debug
						// information and aborts the copy.
						throw new Exception("Corrupt debug information found, aborting.");
					}
				}
			}
			ISymbolScope[] innerScopes = scope.GetChildren();
			if (innerScopes.Length == 0)
			{
				return scope;
			}
			if (innerScopes[0].StartOffset == scope.StartOffset)
			{
				return ProcessBeginScope(ilGen, innerScopes[0], allLocals);
			}
			return innerScopes[0];
		}

		/// <summary>
		/// Closes the given scope and chooses what to watch next. That is the following sibling if
		/// there is one; otherwise the parent, which is closed right away by recursion when it ends
		/// at the same offset or the copy has already passed its end.
		/// </summary>
		private ISymbolScope ProcessEndScope(ILGenerator ilGen, ISymbolScope scope, int currOffset)
		{
			int startOffset = scope.StartOffset;
			if(startOffset == scope.EndOffset)
			{
				ilGen.BeginScope();
				beginCount ++;
			}
			ilGen.EndScope();
			beginCount --;
			// Zero means every scope opened for this method has been closed, so there is nothing
			// left to track.
			if (beginCount == 0)
			{
				return null;
			}
			ISymbolScope parent = null;
			try
			{
				parent = scope.Parent;
			} catch (Exception)
			{
				// No parent scope? That's ok.
				return null;
			}
			ISymbolScope[] children = parent.GetChildren();
			ISymbolScope next = null;
			int j = 0;
			// Finds this scope among the parent's children by start offset and steps past it, e.g.
			// children starting at 0, 10 and 20 with this scope at 10 leave j at 2, so the next
			// scope is the one at 20; if none matches, j ends at the array length and there is no
			// sibling.
			for (; j < children.Length; j ++)
			{
				if (children[j].StartOffset == startOffset)
				{
					j ++;
					break;
				}
			}
			if (j < children.Length)
			{
				next = children[j];
			} 
			if (next != null)
			{
				return next;
			}
			int parentScopeEnd = parent.EndOffset;
			// Example: a scope and its parent both ending at offset 30 are closed in the same
			// step.
			if (parentScopeEnd == scope.EndOffset || parentScopeEnd <= currOffset)
			{
				return ProcessEndScope(ilGen, parent, currOffset);
			}
			return parent;
		}

		/// <summary>
		/// Replays one method body onto ilGen, mapping types, fields, methods and constructors to
		/// their generated builders. When field rewriting is active, persistent field accesses are
		/// replaced by accessor calls. Exception blocks, sequence points and scopes are rebuilt
		/// from the original offsets. Unknown operand shapes are recorded in the error list and
		/// thrown as EnhancerException.
		/// </summary>
		private void CopyMethodBody(string methodName, EnhancedTypeBuilder info, MethodBody methodBody, ILGenerator ilGen, bool initForStructs, ModuleBuilder module, ISymbolMethod methodSymbols, bool makePersistentAware, bool isStatic, bool isConstructor)
		{
			// The scope counter and context names are per method and must be reset before each
			// body.
			beginCount = 0;
			currentMethodName = methodName;
			currentTypeName = info.FullName;
			bool writeSymbols = (methodSymbols != null) && symdocs.EmitSymbolInformation;
			int[] offsets = null;
			ISymbolDocument[] documents = null;
			int[] lines = null;
			int[] cols = null;
			int[] ends = null;
			int[] endCols = null;
			int nextMethodSymbol = 0;
			int symbolCount = 0;
			ISymbolScope currentScope = null;
			if (writeSymbols)
			{
				// It is possible for a method to not have any debugging info (e.g. it only has
				// single-instruction methods.
				//
				int s = methodSymbols.SequencePointCount;
				symbolCount = s;
				offsets = new int[s];
				documents = new ISymbolDocument[s];
				lines = new int[s];
				cols = new int[s];
				ends = new int[s];
				endCols = new int[s];
				// Sequence points land in parallel arrays indexed by point number and are consumed
				// in order by nextMethodSymbol as the copy reaches each point's offset.
				methodSymbols.GetSequencePoints(offsets, documents, lines, cols, ends, endCols);
				currentScope = methodSymbols.RootScope;
			}
			if (initForStructs)
			{
				// Prologue for embedded persistent structs: stores 1 into
				// this.OpenAccessEnhancedFlags before any original instruction.
				ilGen.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
				ilGen.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_1);
				ilGen.Emit(System.Reflection.Emit.OpCodes.Stfld, info.GetField("OpenAccessEnhancedFlags"));
			}
			// Locals are declared in their original order so that local indexes in the copied
			// instructions and in the debug symbols refer to the same slots; locals whose type is
			// being generated use the builder type.
			Type[] locals = methodBody.GetLocals();
			LocalBuilder[] builders = new LocalBuilder[locals.Length];
			if (locals != null)
			{
				for (int i = 0; i < locals.Length; ++i)
				{
					Type actualType = locals[i];
					Type viBuilder = genAssembly.GetBuilderByType(actualType);
					if (viBuilder != null)
					{
						actualType = viBuilder;
					}
					builders[i] = ilGen.DeclareLocal(actualType);
				}
			}
			ExceptionHandler[] exHandlers = methodBody.GetExceptions();
			// One label per byte of original code lets branch, leave and switch operands, used
			// here as absolute offsets, index labels directly, e.g. CodeSize 12 gives labels 0 to
			// 11. Only the labels at instruction starts are ever marked.
			Label[] labels = new Label[methodBody.CodeSize];
			for (int i = 0; i < labels.Length; ++i)
			{
				labels[i] = ilGen.DefineLabel();
			}
			int offset = 0;
			// True means field accesses are rewritten. Ordinary methods get makePersistentAware
			// directly; constructors start with it off unless the struct prologue is emitted, and
			// it is switched on later at the base constructor call.
			bool ignoreDataAccess = makePersistentAware && (!isConstructor || initForStructs);
			FirstPass firstPass = new FirstPass(methodBody, ignoreDataAccess);
			Instruction[] inss = methodBody.GetInstructions();
			// instNo, counted over the same instruction array, tells the value-type helper which
			// instruction it is handling.
			ValueTypeAwareness valueTypeAwareness = new ValueTypeAwareness(genAssembly, ilGen, inss, errors, info, methodName);
			int instNo = 0;
			for (int insul = inss.Length, j = 0; j < insul; ++j)
			{
				Instruction origInst = inss[j];
				Instruction ins = firstPass.ConvertInstruction(origInst);
				if (writeSymbols)
				{
					// Each sequence point is marked only when its offset equals the start of the
					// current instruction.
					if (nextMethodSymbol < symbolCount && offsets[nextMethodSymbol] == offset)
					{
						ilGen.MarkSequencePoint(symdocs.GetWriter(documents[nextMethodSymbol]), lines[nextMethodSymbol], cols[nextMethodSymbol], ends[nextMethodSymbol], endCols[nextMethodSymbol]);
						++nextMethodSymbol;
					}
					// Closing comes before opening so that a scope ending at this offset is closed
					// before a sibling starting here is opened.
					if (currentScope != null && offset >= currentScope.EndOffset)
					{
						currentScope = ProcessEndScope(ilGen, currentScope, offset);
					}
					if (currentScope != null)
					{
						int startOffset = currentScope.StartOffset;
						// A scope start that falls inside the current instruction is treated as
						// starting at it, e.g. an instruction at 8 of length 5 opens a scope
						// starting at 10, since 8 < 10 and 13 > 10.
						if (offset == startOffset || (offset < startOffset && (offset + InstructionLength(origInst) > startOffset)))
						{
							currentScope = ProcessBeginScope(ilGen, currentScope, builders);
						}
					}
				}
				OpCode opcode = ins.Code;
				object operand = ins.Operand;
				bool thrown = false;
				bool leaveAppended = false;
				bool isTryBlockFinished = false;
				ilGen.MarkLabel(labels[offset]);
				// IL metadata lists nested handlers before enclosing ones, so walking backwards
				// opens outer try blocks before inner ones that begin at the same offset.
				for (int i = exHandlers.Length - 1; i >= 0; --i)
				{
					if (exHandlers[i].TryOffset == offset)
					{
						ilGen.BeginExceptionBlock();
					}
					if (exHandlers[i].FilterOffset == offset && exHandlers[i].Type == ExceptionHandlerType.Filter)
					{
						ilGen.BeginExceptFilterBlock();
					}
					if (exHandlers[i].HandlerOffset == offset)
					{
						switch (exHandlers[i].Type)
						{
							case ExceptionHandlerType.Catch:
							{
								Type viBuilder = genAssembly.GetBuilderByType(exHandlers[i].CatchType);
								if (viBuilder == null)
								{
									ilGen.BeginCatchBlock(exHandlers[i].CatchType);
								}
								else
								{
									ilGen.BeginCatchBlock(viBuilder);
								}
							}
								break;
							case ExceptionHandlerType.Filter : // Only available in VB.NET?
								// The handler that follows a filter is begun as a catch block with
								// a null type, as ILGenerator expects after
								// BeginExceptFilterBlock.
								ilGen.BeginCatchBlock(null);
								break;
							case ExceptionHandlerType.Finally:
								ilGen.BeginFinallyBlock();
								break;
							case ExceptionHandlerType.Fault:
								ilGen.BeginFaultBlock();
								break;
						}
					}
				}
				for (int i = 0; i < exHandlers.Length; ++ i)
				{
					// Detects the last instruction of a try region, e.g. try offset 4 with length
					// 10 and a 3-byte instruction at 11 gives 4 + 10 - 3 = 11.
					if (exHandlers[i].TryOffset + exHandlers[i].TryLength - InstructionLength(origInst) == offset)
					{
						isTryBlockFinished = true;
						// Leave marks the end of the _try_ block and should only appear as last instruction there.
						if (opcode.Equals(OpCodes.Leave) || opcode.Equals(OpCodes.Leave_S))
						{
							// A leave at the end of a try region is emitted here only when
							// FirstPass asks for it; otherwise it is dropped below because
							// ILGenerator inserts its own leave when the handler begins.
							if (firstPass.EmitDoubleLeave(ins) && !leaveAppended)
							{
								ilGen.Emit(opcode, labels[(int)operand]);
								leaveAppended = true;
							}
						}
					}
					// On the last instruction of a handler, throw, rethrow or the optional leave
					// is emitted before the block is closed and flagged so the dispatch below does
					// not emit it a second time.
					if (exHandlers[i].HandlerOffset + exHandlers[i].HandlerLength - InstructionLength(origInst) == offset)
					{
						if (opcode.Equals(OpCodes.Throw))
						{
							ilGen.Emit(OpCodes.Throw);
							thrown = true;
						}
						else if (opcode.Equals(OpCodes.Rethrow))
						{
							ilGen.Emit(OpCodes.Rethrow);
							thrown = true;
						}
						else if (opcode.Equals(OpCodes.Leave) || opcode.Equals(OpCodes.Leave_S))
						{
							if (firstPass.EmitDoubleLeave(ins))
							{
								ilGen.Emit(opcode, labels[(int)operand]);
							}
						}
						ilGen.EndExceptionBlock();
						isTryBlockFinished = true;
					}
				}
				// The offset is advanced before the operand dispatch, so errors recorded below
				// carry the offset just past the failing instruction.
				offset += InstructionLength(origInst);
				// When rewriting is active the value-type helper is told about the field address
				// first; the ldflda itself always targets the generated field.
				if (opcode.Equals(OpCodes.Ldflda))
				{
					FieldInfo fieldInfo = (FieldInfo)operand;
					if (ignoreDataAccess)
					{
						valueTypeAwareness.LoadFieldAddress(fieldInfo, instNo);
					}
					fieldInfo = genAssembly.GetGeneratedFieldInfo(fieldInfo);
					ilGen.Emit(OpCodes.Ldflda, fieldInfo);
				}
				else if (opcode.Equals(OpCodes.Throw))
				{
					if (!thrown)
					{
						ilGen.Emit(OpCodes.Throw);
					}
				}
				else if (opcode.Equals(OpCodes.Rethrow))
				{
					if (!thrown)
					{
						ilGen.Emit(OpCodes.Rethrow);
					}
				}
				else if (opcode.Equals(OpCodes.Stfld))
				{
					FieldInfo fieldInfo = (FieldInfo)operand;
					EmitStoreField(ilGen, fieldInfo, ignoreDataAccess);
				}
				else if (opcode.Equals(OpCodes.Ldfld))
				{
					FieldInfo fieldInfo = (FieldInfo)operand;
					EmitLoadField(ilGen, fieldInfo, ignoreDataAccess);
				}
				else if (opcode.Equals(OpCodes.Initobj))
				{
					Type type = (Type)operand;
					bool emitted = false;
					if (ignoreDataAccess)
					{
						// Did we have to load ValueProxy ptr (valuetype field)
						emitted = valueTypeAwareness.InitObject(type, instNo);
					}
					if (!emitted)
					{
						EmitInitObj(ilGen, type, ignoreDataAccess, Util.CanonicalFullName(info.GetOriginalType()), methodName);
					}
				}
				else if (opcode.OperandType == OperandType.ShortInlineBrTarget)
				{
					// A leave.s at the end of a finished try or handler is dropped because
					// ILGenerator already emits the exit branch for exception blocks.
					if ( !(opcode.Name == OpCodes.Leave_S.Name && isTryBlockFinished) )
					{
						ilGen.Emit(opcode, labels[(int)operand]);
					}
				}
				else if (opcode.OperandType == OperandType.InlineBrTarget)
				{
					if ( !(opcode.Name == OpCodes.Leave.Name && isTryBlockFinished) )
					{
						ilGen.Emit(opcode, labels[(int)operand]);
					}
				}
				else if (operand == null)
				{
					// endfinally and endfilter are dropped because ILGenerator emits them itself
					// when it ends or switches exception blocks.
					if ( !(opcode.Name == OpCodes.Endfinally.Name || 
						opcode.Name == OpCodes.Endfilter.Name) )
					{
						ilGen.Emit(opcode);
					}
				}
				else if (opcode.OperandType == OperandType.InlineNone)	// Do not know where it makes sense but MSFT has appended
				{
					if (opcode.Name != OpCodes.Endfinally.Name)
					{
						ilGen.Emit(opcode);
					}
				}
				else if (operand is sbyte)
				{
					ilGen.Emit(opcode, (sbyte)operand);
				}
				else if (operand is byte)
				{
					ilGen.Emit(opcode, (byte)operand);
				}
				else if (operand is short)
				{
					ilGen.Emit(opcode, (short)operand);
				}
				else if (operand is int)
				{
					// Short local-variable forms arrive with an int operand and are narrowed to
					// one byte; other int operands are emitted as 32-bit values.
					if (opcode.Equals(OpCodes.Stloc_S) || opcode.Equals(OpCodes.Ldloc_S) || opcode.Equals(OpCodes.Ldloca_S))
					{
						ilGen.Emit(opcode, System.Convert.ToByte(operand));
					}
					else
					{
						if(opcode.Name != OpCodes.Leave.Name)
							ilGen.Emit(opcode, (int)operand);
					}
				}
				else if (operand is long)
				{
					ilGen.Emit(opcode, (long)operand);
				}
				else if (operand is double)
				{
					ilGen.Emit(opcode, (double)operand);
				}
				else if (operand is float)
				{
					ilGen.Emit(opcode, (float)operand);
				}
				else if (operand is string)
				{
					ilGen.Emit(opcode, (string)operand);
				}
				else if (operand is System.Type)
				{
					// Type tokens are redirected to the generated builder when the type is being
					// generated.
					Type origType = ((Type)operand);
					Type genType = genAssembly.GetBuilderByType(origType);
					if (genType != null)
					{
						origType = genType;
					}
					ilGen.Emit(opcode, origType);
				}
				else if (operand is MethodInfo)
				{
					Type pcType = typeof(PersistenceCapable);
					MethodInfo methodInfo = (MethodInfo)operand;
					bool emitted = false;
					if (ignoreDataAccess)
					{
						// If getting proxy and member is method, may have to replace call to prevent stloc.0.<whatever>
						// First, if it's in valuetype fields, replace address and skip
						emitted = valueTypeAwareness.Call(methodInfo, instNo);
					}
					if (!emitted)
					{
						MethodInfo genMethod = genAssembly.GetGeneratedMethod(methodInfo);
						if (genMethod != null)
						{
							methodInfo = genMethod;
						}
						// Calls to Object.MemberwiseClone are redirected to the type's generated
						// clone method: embedded types use call with a PersistenceCapable
						// parameter and others use callvirt without parameters. If no such method
						// exists, the original call is kept.
						if(methodInfo == typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance|BindingFlags.NonPublic))
						{
							// call to Object.MemberwiseClone
							Type[] parameterTypes = null;
							if(info.IsEmbedded)
							{
								parameterTypes = new Type[]{pcType};
							}
							else
							{
								parameterTypes = null;
							}

							MethodInfo mInfo = info.GetMethod("OpenAccessEnhancedMemberwiseClone", parameterTypes);

							// Check if the method exists, it might not have been generated if the class is embedded
							// inside another
							if(mInfo != null)
							{
								if(info.IsEmbedded)
								{
									ilGen.Emit(OpCodes.Call, mInfo);
								}
								else
								{
									ilGen.Emit(OpCodes.Callvirt, mInfo);
								}
								emitted = true;
							}
						}
						if(!emitted)
						{
							ilGen.Emit(opcode, methodInfo);
						}
					}
				}
				else if (operand is ConstructorInfo)
				{
					ConstructorInfo constrInfo = (ConstructorInfo)operand;
					bool emitted = false;
					// If stating persistent, replace ctor to initialize directly with data proxies
					if (ignoreDataAccess)
					{
						emitted = valueTypeAwareness.Call(constrInfo, instNo);
					}
					if (!emitted)
					{
						EmitConstructorCall(ilGen, opcode, constrInfo, module);
					}
					// Reaching the base-type constructor call turns rewriting on for constructors,
					// so field stores before it stay direct and the ones after it use accessors.
					if (Util.CanonicalFullName(constrInfo.DeclaringType) == Util.CanonicalFullName(info.SystemType.BaseType))
					{
						ignoreDataAccess = makePersistentAware;
					}
				}
				else if (operand is FieldInfo)
				{
					FieldInfo fieldInfo = genAssembly.GetGeneratedFieldInfo((FieldInfo)operand);
					ilGen.Emit(opcode, fieldInfo);
				}
				else if (operand is System.Reflection.ParameterInfo)
				{
					ParameterInfo paramInfo = (ParameterInfo)operand;
					// Parameter operands become argument indexes; instance methods shift by one
					// because argument 0 is this, e.g. Position 2 becomes 3.
					if (isStatic)
					{
						ilGen.Emit(opcode, (byte)paramInfo.Position);
					}
					else
					{
						ilGen.Emit(opcode, (byte)(paramInfo.Position + 1));
					}
				}
				else if (operand is int[])
				{
					int[] offsets2 = (int[])operand;
					if (opcode.Equals(OpCodes.Switch))
					{
						// Each switch target offset is mapped to its label in the same order.
						Label[] labs = new Label[offsets2.Length];
						for (int labIdx = 0; labIdx < offsets2.Length; ++labIdx)
						{
							labs[labIdx] = labels[offsets2[labIdx]];
						}
						ilGen.Emit(opcode, labs);
					}
					else
					{
						string message = @"Unknown opCode " + opcode.Name + @" for int[] operand";
						EnhancerError err = new EnhancerError(null, message, -1, info.FullName, methodName, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
						errors.AddLocation(err, offset);
						throw new EnhancerException(err);
					}
				}
				else
				{
					string message = @"Unknown operand-type " + opcode.OperandType;
					EnhancerError err = new EnhancerError(null, message, -1, info.FullName, methodName, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
					errors.AddLocation(err, offset);
					throw new EnhancerException(err);
				}
				++instNo;
			}
			if (writeSymbols)
			{
				// Closes every scope still open after the last instruction so BeginScope and
				// EndScope calls balance.
				while (currentScope != null)
				{
					currentScope = ProcessEndScope(ilGen, currentScope, offset);
				}
			}
		}

		/// <summary>
		/// For array types being generated, resolves the constructor through module.GetArrayMethod
		/// on the builder type with mapped parameter types; all other constructors are mapped to
		/// their generated counterparts.
		/// </summary>
		private void EmitConstructorCall(ILGenerator ilGen, OpCode opCode, ConstructorInfo constrInfo, ModuleBuilder module)
		{
			MethodInfo arrInfo = null;
			if (constrInfo.DeclaringType.IsArray)
			{
				ParameterInfo[] infos = constrInfo.GetParameters();
				Type[] parameterTypes = genAssembly.GetParamTypes(infos, Util.CanonicalFullName(constrInfo.DeclaringType));
				Type arrayType = genAssembly.GetBuilderByType(constrInfo.DeclaringType);
				if (arrayType != null)
				{
					arrInfo = module.GetArrayMethod(arrayType, ".ctor", CallingConventions.Standard | CallingConventions.HasThis, typeof(void), parameterTypes);
				}
			}
			else
			{
				constrInfo = genAssembly.GetGeneratedConstructor(constrInfo);
			}
			if (arrInfo != null)
			{
				ilGen.Emit(opCode, arrInfo);
			}
			else
			{
				ilGen.Emit(opCode, constrInfo);
			}
		}

		/// <summary>
		/// Replaces stfld with a setter call only when rewriting is active, the field is not
		/// transient and its declaring type is persistent. The setter comes from the builder when
		/// the type is being generated, or from an OpenAccessEnhancedSet method on an already
		/// enhanced external type. Otherwise it stores to the same-named generated field or to the
		/// original one.
		/// </summary>
		private void EmitStoreField(ILGenerator ilGen, FieldInfo fieldInfo, bool replaceFieldAccess)
		{
			bool isTransientField = OpenAccess.SPI.ConfigCollector.IsTransient(fieldInfo);
			EnhancedTypeBuilder generatedType = null;
			Type declaringType = fieldInfo.DeclaringType;
			if (declaringType != null)
			{
				generatedType = (EnhancedTypeBuilder)genAssembly.GetGeneratedTypeByType(declaringType);
			} else
			{
				// A field without a declaring type is a module-level global and is rejected.
				throw new EnhancerException("Global fields are not supported: "+fieldInfo.Name);
			}
			if (replaceFieldAccess && !isTransientField && Util.IsPersistentType(declaringType))
			{
				MethodInfo setter = null;
				if (generatedType == null)
				{
					AssertIsEnhanced(declaringType);
					string setterName = "OpenAccessEnhancedSet"+fieldInfo.Name;
					// External types are looked up by the accessor naming convention, and a
					// missing setter is fatal.
					setter = declaringType.GetMethod(setterName);
					if (setter == null)
					{
						throw new FatalEnhancerException("No setter found for: " + declaringType.FullName +"." + fieldInfo.Name);
					}
				} else
				{
					setter = generatedType.GetSetMethod(fieldInfo.Name).GetMethodBuilder();
				}
				ilGen.Emit(OpCodes.Call, setter);
			}
			else
			{
				if (generatedType == null)
				{
					ilGen.Emit(OpCodes.Stfld, fieldInfo);
				} 
				else
				{
					FieldInfo genInfo = generatedType.GetField(fieldInfo.Name);
					ilGen.Emit(OpCodes.Stfld, genInfo);
				}
			}
		}

		/// <summary>
		/// Mirror of EmitStoreField for loads, using OpenAccessEnhancedGet accessors; the as-cast
		/// leaves generatedType null when the declaring type maps to something other than a
		/// GeneratedType, which sends it down the external-type path.
		/// </summary>
		private void EmitLoadField(ILGenerator ilGen, FieldInfo fieldInfo, bool replaceFieldAccess)
		{
			bool isTransientField = OpenAccess.SPI.ConfigCollector.IsTransient(fieldInfo);
			GeneratedType generatedType = null;
			Type declaringType = fieldInfo.DeclaringType;
			if (declaringType != null)
			{
				// Not all Fields (.pdb contents) can be mapped to builder, e.g. if declared in non first-layer
				// embedded types
				generatedType = genAssembly.GetGeneratedTypeByType(declaringType) as GeneratedType;
			} else
			{
				throw new EnhancerException("Global fields are not supported: "+fieldInfo.Name);
			}
			if (replaceFieldAccess && !isTransientField && Util.IsPersistentType(declaringType))
			{
				MethodInfo getter = null;
				if (generatedType == null)
				{
					AssertIsEnhanced(declaringType);
					string getterName = "OpenAccessEnhancedGet" + fieldInfo.Name;
					getter = declaringType.GetMethod(getterName);
					if (getter == null)
					{
						throw new FatalEnhancerException("No getter found for: " + declaringType.FullName +"."+ fieldInfo.Name);
					}
				} else
				{
					getter = generatedType.GetGetMethod(fieldInfo.Name).GetMethodBuilder();
				}
				ilGen.Emit(OpCodes.Call, getter);
			}
			else
			{
				if (generatedType == null)
				{
					ilGen.Emit(OpCodes.Ldfld, fieldInfo);
				} 
				else
				{ 
					FieldInfo genInfo = generatedType.GetField(fieldInfo.Name);
					ilGen.Emit(OpCodes.Ldfld, genInfo);
				}
			}
		}

		/// <summary>
		/// Types not being generated keep their initobj. Generated persistent types call
		/// OpenAccessEnhancedInitobj when rewriting is active, and in every other case the initobj
		/// targets the generated type's SystemType. A generated persistent type without that method
		/// is a fatal error even when rewriting is off.
		/// </summary>
		private void EmitInitObj(ILGenerator ilGen, Type type, bool replaceFieldAccess, string contextTypeName, string contextMethodName)
		{
			Type miBaseType = null;
			bool genTypeIsPersistent = false;
			MethodInfo initInfo = null;
			IType genType = genAssembly.GetGeneratedTypeByType(type);
			if (genType != null)
			{
				miBaseType = genType.SystemType;
				genTypeIsPersistent = genType.IsPersistent;
				if (genTypeIsPersistent)
				{
					initInfo = genType.GetMethod("OpenAccessEnhancedInitobj", null);
					if (initInfo == null)
					{
						throw new FatalEnhancerException("Internal error:  No OpenAccessEnhancedInitobj method for " + miBaseType.FullName);
					}
				}
			}
			if (miBaseType == null)
			{
				ilGen.Emit(OpCodes.Initobj, type);
			}
			else
			{
				if (replaceFieldAccess && genTypeIsPersistent)
				{
					ilGen.Emit(OpCodes.Call, initInfo);
				}
				else
				{
					ilGen.Emit(OpCodes.Initobj, miBaseType);
				}
			}
		}
		/// <summary>
		/// Fails the copy with an error naming the referenced type, its assembly and the current
		/// type and method when the type does not implement the persistence interface checked by
		/// GeneratedType.ImplementsPC.
		/// </summary>
		private void AssertIsEnhanced(Type pcType)
		{
			if (!GeneratedType.ImplementsPC(pcType))
			{
				string message = @"The persistent class '" + pcType.FullName + @"' from the assembly '" + pcType.Assembly + @"' referenced by '" + currentTypeName + @"." + currentMethodName + @"' is not enhanced. Please enhance the assembly " + pcType.Assembly;
				EnhancerError err = new EnhancerError(null, message, -1, currentTypeName, currentMethodName, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
				errors.AddLocation(err);
				throw new EnhancerException(err);
			}
		}
	}
}
