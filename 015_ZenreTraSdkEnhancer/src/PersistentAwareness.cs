/*
 * Copies each constructor and method of an original type into a generated type through
 * Reflection.Emit, rewriting the IL on the way. Reads of persistent fields become getter calls and
 * writes become setter calls, references to regenerated types are pointed at their builders, and
 * custom attributes and debug symbols are carried over. MakePersistentAware drives the copy of a
 * type's constructors and declared methods, and PrepareOrigCctor moves a lone static constructor
 * into a private static method; both hand each body to CopyMethodBody. CopyMethodBody walks the
 * original instructions once, mapping byte offsets to labels, reopening exception blocks and
 * symbol scopes at matching offsets, and delegating value-type handling to ValueTypeAwareness. The
 * per-body fields currentMethodName, currentTypeName and beginCount are reset at the start of each
 * body, so bodies must be copied one after another, never interleaved.
 */
using System;
using System.Diagnostics.SymbolStore;
using System.Reflection;
using System.Reflection.Emit;

using ZenreTra.Sdk.Reflector;
using MethodBody = ZenreTra.Sdk.Reflector.MethodBody;
using ExceptionHandler = ZenreTra.Sdk.Reflector.ExceptionHandler;

namespace ZenreTra.Sdk.Enhancer {
	/// <summary>
	/// External awareness for enhanced and unenhanced persistence capable classes.
	/// </summary>
	internal class PersistentAwareness {

		// stores generated assemblies
		private EnhancedAssemblyBuilder genAssembly;
		// stores available debug information
		private SymbolInfo dbgInfos;
		// errors during transformatio
		private EnhancerErrorList errors;
		/// <summary>
		/// Supplies the ModuleReader for a module, which yields the raw IL bodies and attribute
		/// data that are copied.
		/// </summary>
		private AssemblyLoader assemblyLoader;
		/// <summary>
		/// Decides whether symbol information is emitted at all and maps each source document of
		/// the original symbols to a writer for the output.
		/// </summary>
		private SymbolDocMap symdocs;
		/// <summary>
		/// Set at the start of every CopyMethodBody; only the not-enhanced error message reads it
		/// to name where the failing reference was found.
		/// </summary>
		private string currentMethodName;
		private string currentTypeName;
		/// <summary>
		/// Net count of BeginScope minus EndScope calls for the current body; ProcessEndScope stops
		/// walking scopes once it falls back to zero.
		/// </summary>
		private int beginCount;

		// constructor
		public PersistentAwareness(EnhancedAssemblyBuilder genAss, SymbolInfo dbgInfos, AssemblyLoader assLoader, EnhancerErrorList errs, SymbolDocMap syms) {
			// Collaborators are stored as given; dbgInfos may be null, which GetSymbols treats as
			// a type without debug information.
			this.genAssembly = genAss;
			this.dbgInfos = dbgInfos;
			this.assemblyLoader = assLoader;
			this.errors = errs;
			this.symdocs = syms;
		}

		/// <summary>
		/// Looks up the symbol method by the body's metadata token, so a body copied without PDB
		/// data still gets its IL, only without sequence points or scopes.
		/// </summary>
		private ISymbolMethod GetSymbols(MethodBody mb) {
			if (dbgInfos == null) {
				return null;
			}

			// Any failure of the symbol reader is swallowed and yields null, the same outcome as
			// having no symbols.
			try {
				return dbgInfos.GetSymbolsForMethod(mb.MethodDefToken);
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// Copies the type's static constructor into a new private static void method called
		/// newname and returns that method's builder for the caller to invoke. The body is copied
		/// as a static constructor without struct init, so field access starts out direct.
		/// </summary>
		internal MethodInfo PrepareOrigCctor(EnhancedTypeBuilder info, ModuleBuilder module, string newname) {
			ConstructorInfo[] constructors;


			Type origType = info.GetOriginalType();
			// Only static binding flags are given, so this returns type initializers, not instance
			// constructors.
			constructors = origType.GetConstructors(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			ConstructorInfo constructor = null;
			// Exactly one static constructor is required; none or several make the method return
			// null without generating anything.
			if (constructors.Length == 1) {
				constructor = constructors[0];
			} else {
				return null;
			}

			ModuleReader reader = assemblyLoader.GetModuleReader(origType.Module);
			
			// get method params
			ParameterInfo[] methodParams = constructor.GetParameters();
			genAssembly.GetParamTypes(methodParams, Util.CanonicalFullName(origType));

			// The new method returns void, takes no parameter types and is not hide-by-sig;
			// methodParams comes from a static constructor, which has no parameters.
			GeneratedMethod generatedMethod = info.AddMethod(
				newname,
				MethodAttributes.Private | MethodAttributes.Static,
				System.Reflection.MethodImplAttributes.IL,
				0,
				typeof(void),
				new Type[0],
				methodParams,
				null,
				false /*hideBySig*/,
				System.Runtime.InteropServices.UnmanagedType.I4,
				null);

			// process attributes
			CustomAttributeInfo[] customAttributes = reader.GetCustomAttributes(constructor);
			// An attribute whose type is itself being regenerated is rebound to the matching
			// constructor on the generated type, so the output refers to the new type rather than
			// the original; any other attribute keeps its constructor unchanged.
			foreach (CustomAttributeInfo customAttr in customAttributes) {
				ConstructorInfo constructorInfo = customAttr.ConstructorInfo;
				IType gType = genAssembly.GetGeneratedTypeByType(constructorInfo.DeclaringType);
				if (gType != null) {
					constructorInfo = gType.GetConstructor(
						MethodAttributes.PrivateScope,
						genAssembly.GetParamTypes(constructorInfo.GetParameters(), gType.FullName)
						);
				}
				generatedMethod.SetCustomAttribute(constructorInfo, customAttr.Values);
			}

			// get method body
			MethodBody methodBody = reader.GetMethodBody(constructor);
			// GetSymbols yields null without symbol data, which turns off sequence points and
			// scopes in the copy.
			System.Diagnostics.SymbolStore.ISymbolMethod origMethod = GetSymbols(methodBody);
			ILGenerator ilGenerator = generatedMethod.GetILGenerator();
			// The ".ctor" name is what generic-parameter lookups and error messages see for this
			// body, not newname.
			CopyMethodBody(".ctor", info, methodBody, ilGenerator, false, module, origMethod, true, true, true);

			return generatedMethod.GetMethodBuilder();
		}

		/// <summary>
		/// Does the actual work.
		/// </summary>
		internal void MakePersistentAware(EnhancedTypeBuilder info, ModuleBuilder module) {
			// Copies class attributes first, then constructors, then every method declared
			// directly on the original type. Each member is matched to a builder that the
			// EnhancedTypeBuilder already declared for the same translated signature, so those
			// declarations must exist before this runs.
			Type oldType = info.GetOriginalType();
			ModuleReader reader = assemblyLoader.GetModuleReader(oldType.Module);

			// copy class attributes
			CustomAttributeInfo[] customClassAttributes = reader.GetCustomAttributes(oldType);
			foreach (CustomAttributeInfo customAttr in customClassAttributes) {
                ConstructorInfo constructorInfo = customAttr.ConstructorInfo;
                // Unlike the other attribute loops, parameter types here are resolved against the
                // attribute constructor's original declaring type name rather than the generated
                // type's name.
                IType gType = genAssembly.GetGeneratedTypeByType(constructorInfo.DeclaringType);
                if (gType != null) {
                    constructorInfo = gType.GetConstructor(
                        MethodAttributes.PrivateScope,
                        genAssembly.GetParamTypes(constructorInfo.GetParameters(), Util.CanonicalFullName(constructorInfo.DeclaringType))
                        );
                }
				info.SetCustomAttribute(constructorInfo, customAttr.Values);
			}


			#region constructors

			// Handle constructors, generate them for the new class

			ConstructorInfo[] constructors;
			// A persistent type gets only its instance constructors copied here; a non-persistent
			// type also has its static constructor copied along with them.
			if (info.IsPersistent) {
				constructors = oldType.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			} else {
				constructors = oldType.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public);
			}
			ConstructorInfo constructor;
			for (int nConstructors = 0; nConstructors < constructors.Length; nConstructors++) {

				constructor = constructors[nConstructors];
				ParameterInfo[] methodParams = constructor.GetParameters();
				
				// Parameter types that belong to regenerated types are swapped for their builders,
				// so the signature matches the constructor the generated type already declared.
				Type[] methodParamTypes = genAssembly.GetParamTypes(methodParams, Util.CanonicalFullName(oldType));

				GeneratedMethod generatedConstr = info.GetGeneratedConstructor(constructor.Attributes, methodParamTypes);

				// Parameter attributes are copied before the constructor's own attributes and
				// body.
				CopyParameterAttributes(reader, constructor, generatedConstr);

				ConstructorBuilder cb = generatedConstr.GetConstructorBuilder();
				// process attributes
				customClassAttributes = reader.GetCustomAttributes(constructors[nConstructors]);
				foreach (CustomAttributeInfo customAttr in customClassAttributes) {
                    ConstructorInfo constructorInfo = customAttr.ConstructorInfo;
                    IType gType = genAssembly.GetGeneratedTypeByType(constructorInfo.DeclaringType);
                    if (gType != null) {
                        constructorInfo = gType.GetConstructor(
                            MethodAttributes.PrivateScope,
                            genAssembly.GetParamTypes(constructorInfo.GetParameters(), gType.FullName)
                            );
                    }
                    cb.SetCustomAttribute(constructorInfo, customAttr.Values);
				}

				MethodBody methodBody = reader.GetMethodBody(constructors[nConstructors]);
				// A constructor without an IL body gets no body copied here.
				if (methodBody != null) {
					
					System.Diagnostics.SymbolStore.ISymbolMethod origMethod = GetSymbols(methodBody);
					ILGenerator ilGenerator = cb.GetILGenerator();
					// Struct init is requested only for embedded persistent types, which then
					// rewrite field access from the first instruction; other constructors start
					// with direct access and switch to rewriting once the base constructor call is
					// copied.
					CopyMethodBody(
						".ctor",
						info,
						methodBody,
						ilGenerator,
						info.IsEmbedded && info.IsPersistent,
						module,
						origMethod,
						true,
						false,
						true);

				}
			}
			#endregion

			#region methods
			// Handle methods, generate them for the new class
			MethodInfo[] methods = oldType.GetMethods(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
			for (int nMethods = 0; nMethods < methods.Length; nMethods++) {

				MethodInfo method = methods[nMethods];

				ParameterInfo[] methodParams = method.GetParameters();
				Type[] methodParamTypes = genAssembly.GetParamTypes(methodParams, Util.CanonicalFullName(oldType));

				// The builder is found by name plus translated parameter types, so overloads map
				// one to one as long as their translated signatures stay distinct.
				GeneratedMethod generatedMethod = info.GetGeneratedMethod(method.Name, methodParamTypes);

				generatedMethod.GetMethodBuilder();

				CopyParameterAttributes(reader, method, generatedMethod);

				// process attributes
				customClassAttributes = reader.GetCustomAttributes(methods[nMethods]);
				foreach (CustomAttributeInfo customAttr in customClassAttributes) {
                    ConstructorInfo constructorInfo = customAttr.ConstructorInfo;
                    IType gType = genAssembly.GetGeneratedTypeByType(constructorInfo.DeclaringType);
                    if (gType != null) {
                        constructorInfo = gType.GetConstructor(
                            MethodAttributes.PrivateScope,
                            genAssembly.GetParamTypes(constructorInfo.GetParameters(), Util.CanonicalFullName(oldType))
                            );
                    }
					generatedMethod.SetCustomAttribute(constructorInfo, customAttr.Values);
				}

				MethodBody methodBody = reader.GetMethodBody(methods[nMethods]);
				if (methodBody != null) {



					// A method that already carries EnhancedAttribute is copied with mustCopy
					// false, so its field loads and stores are emitted as direct field access
					// instead of accessor calls.
					OpenAccess.RT.EnhancedAttribute[] enhancedAttr =
						(OpenAccess.RT.EnhancedAttribute[])methods[nMethods].GetCustomAttributes(typeof(OpenAccess.RT.EnhancedAttribute), false);
					bool mustCopy = !(enhancedAttr != null && enhancedAttr.Length > 0);
					
					System.Diagnostics.SymbolStore.ISymbolMethod origMethod = GetSymbols(methodBody);


					ILGenerator ilGenerator = generatedMethod.GetILGenerator();
					// Passing IsStatic decides how ParameterInfo operands are turned into argument
					// indexes.
					CopyMethodBody(
						methods[nMethods].Name,
						info,
						methodBody,
						ilGenerator,
						false,
						module,
						origMethod,
						mustCopy,
						methods[nMethods].IsStatic,
						false);
				}

			

			}
			#endregion
		}

		/// <summary>
		/// Pairs source and generated parameters by position, so the generated method needs at
		/// least as many parameter builders as the source has parameters; a null entry on either
		/// side skips that position.
		/// </summary>
		private void CopyParameterAttributes(ModuleReader reader, MethodBase sourceMethod, GeneratedMethod generatedMethod) {
			ParameterInfo[] sourceParams = sourceMethod.GetParameters();
			ParameterBuilder[] genParams = generatedMethod.GetParameterBuilders();

			for (int nParams = 0; nParams < sourceParams.Length; nParams++) {
				if (sourceParams[nParams] != null && genParams[nParams] != null) {
					CustomAttributeInfo[] customClassAttributes = reader.GetCustomAttributes(sourceParams[nParams]);
					foreach (CustomAttributeInfo customAttr in customClassAttributes) {
                        ConstructorInfo constructorInfo = customAttr.ConstructorInfo;
                        // Same rebinding as for type and method attributes: attributes of
                        // regenerated types point at the generated constructor.
                        IType gType = genAssembly.GetGeneratedTypeByType(constructorInfo.DeclaringType);
                        if (gType != null) {
                            constructorInfo = gType.GetConstructor(MethodAttributes.PrivateScope,
                                genAssembly.GetParamTypes(constructorInfo.GetParameters(), gType.FullName));
                        }
                        genParams[nParams].SetCustomAttribute(constructorInfo, customAttr.Values);
					}
				}
			}
		}

		/// <summary>
		/// Size in bytes of the original instruction: opcode bytes plus raw operand bytes. For
		/// example ldc.i4 is 1 + 4 = 5 and br.s is 1 + 1 = 2. It advances the running offset and
		/// detects the last instruction of a try or handler.
		/// </summary>
		private int InstructionLength(Instruction ins) {
			if (ins.GetOperandData() != null) {
				return ins.Code.Size + ins.GetOperandData().Length;
			} else {
				return ins.Code.Size;
			}
		}

		/// <summary>
		/// Writes each scope's [start,end] range to the console and recurses into children with
		/// four more spaces of indent per level.
		/// </summary>
		private static void PrintScopes(ISymbolScope root, String indention) {
			System.Console.WriteLine(indention + "[" + root.StartOffset + "," + root.EndOffset + "]");
			ISymbolScope[] childrenScopes = root.GetChildren();
			foreach (ISymbolScope child in childrenScopes) {
				PrintScopes(child, indention + "    ");
			}
		}

		/// <summary>
		/// Opens an IL scope for a symbol scope, names the locals it declares, and descends while
		/// the first child starts at the same offset, because nested scopes that begin on one
		/// instruction must be opened outermost first. It returns the scope to watch next: the
		/// innermost one opened when it has no children, or the first child that starts later.
		/// </summary>
		private ISymbolScope ProcessBeginScope(ILGenerator ilGen, ISymbolScope scope, LocalBuilder[] allLocals) {

			// Empty ranges get no BeginScope here; ProcessEndScope opens one for them just before
			// closing it, which keeps beginCount balanced.
			if (scope.StartOffset != scope.EndOffset) {
				ilGen.BeginScope();
				beginCount++;
			}

			ISymbolVariable[] vars = scope.GetLocals();
			foreach (ISymbolVariable var in vars) {
				// For IL-offset locals the first address field is the slot index into the declared
				// locals; a slot outside the table aborts the whole copy with an exception.
				if (var.AddressKind == SymAddressKind.ILOffset) {
					try {
						allLocals[var.AddressField1].SetLocalSymInfo(var.Name);
					} catch (IndexOutOfRangeException) {
						throw new Exception("Corrupt debug information found, aborting.");
					}
				}
			}


			// go deeper
			ISymbolScope[] children = scope.GetChildren();

			if (children.Length == 0)
				return scope;

			// Example: scope [0,40] whose first child is [0,12] opens both here; if that child
			// were [4,12] it is returned unopened and begins when the copy reaches offset 4.
			if (children[0].StartOffset == scope.StartOffset) {
				return ProcessBeginScope(ilGen, children[0], allLocals);
			} else {
				return children[0];
			}
		}

		/// <summary>
		/// Closes the IL scope of the given symbol scope and finds the next scope to watch: the
		/// sibling that follows it in the parent's children, or else the parent itself. The parent
		/// is also closed, recursively, when it ends at the same offset or has already ended by
		/// currOffset. Null means no scope remains open or the parent could not be read.
		/// </summary>
		private ISymbolScope ProcessEndScope(ILGenerator ilGen, ISymbolScope scope, int currOffset) {
			// Holds the scope's start offset; it identifies the scope among its parent's children
			// below.
			int endOffset = scope.StartOffset;

			// scopes that start and end at the same offset, are irrelevant
			if (endOffset == scope.EndOffset) {
				// Counterpart of the skip in ProcessBeginScope: an empty scope is opened here so
				// that the EndScope that follows has a partner.
				ilGen.BeginScope();
				beginCount++;
			}

			ilGen.EndScope();
			beginCount--;
			// Back at zero, every scope opened for this body is closed, so tracking ends.
			if (beginCount == 0) {
				return null;
			}

			ISymbolScope parentScope = null;
			// A failing Parent lookup, for instance at the top scope, ends scope tracking for this
			// body.
			try {
				parentScope = scope.Parent;
			}
			catch (Exception) {
				return null;
			}
			ISymbolScope[] children = parentScope.GetChildren();
			ISymbolScope nextScope = null;

			// find next scope
			int i = 0;
			// The index is advanced past the matching child. Example: children start at 0, 10 and
			// 20 and the closed scope starts at 10, so i becomes 2 and the child at 20 comes next;
			// closing the last child leaves i equal to Length and no sibling.
			for (; i < children.Length; i++) {
				if (children[i].StartOffset == endOffset) {
					i++;
					break;
				}
			}
			// if we did not find the scope we are searching, the scope is out of range already.
			if (i < children.Length) {
				nextScope = children[i];
			}

			// we found a scope that starts at our current stack top ending position
			if (nextScope != null) {
				return nextScope;
			}


			// what if our next scope is out of range of the parent scope, process it as well
			int parentEndOffset = parentScope.EndOffset;
			// Example: closing [10,30] inside parent [0,30] closes the parent too, as both end at
			// 30; with parent [0,50] and currOffset 28 the parent is returned and stays open.
			if (parentEndOffset == scope.EndOffset || parentEndOffset <= currOffset) {
				return ProcessEndScope(ilGen, parentScope, currOffset);
			}

			return parentScope;

		}

		/// <summary>
		/// Re-emits one original IL body into ilGen instruction by instruction. Branch targets
		/// become labels, exception clauses become ILGenerator exception blocks, and sequence
		/// points and scopes are replayed when symbols are available. Field access, initobj, calls
		/// and constructor calls are rewritten for generated and persistent types.
		/// makePersistentAware enables accessor rewriting, isStatic shifts argument indexes, and
		/// isConstructor delays rewriting until the base constructor call.
		/// </summary>
		private void CopyMethodBody(
			String methodName,
			EnhancedTypeBuilder info,
			MethodBody methodBody,
			ILGenerator ilGen,
			bool initForStructs,
			ModuleBuilder module,
			ISymbolMethod methodSymbols,
			bool makePersistentAware,
			bool isStatic,
			bool isConstructor) {

			// Shared per-body state is reset here, so scope counting and error context never carry
			// over from the previous body.
			beginCount = 0;
			currentMethodName = methodName;
			currentTypeName = info.FullName;
			// Symbols are replayed only when the method has them and the symbol map is set to emit
			// them.
			bool emitDebugInfo = (methodSymbols != null) && symdocs.EmitSymbolInformation;

			int[] sourceOffsets = null;
			ISymbolDocument[] sourceDocs = null;
			int[] sourceLines = null;
			int[] sourceColumns = null;
			int[] sourceEndLines = null;
			int[] sourceEndColumns = null;
			int nextOffsetStart = 0;
			int offsetCount = 0;

			ISymbolScope rootScope = null;
			Type constrainedType = null;

			if (emitDebugInfo) {
				int sequencePoints = methodSymbols.SequencePointCount;
				offsetCount = sequencePoints;
				sourceOffsets = new int[sequencePoints];
				sourceDocs = new ISymbolDocument[sequencePoints];
				sourceLines = new int[sequencePoints];
				sourceColumns = new int[sequencePoints];
				sourceEndLines = new int[sequencePoints];
				sourceEndColumns = new int[sequencePoints];
				// Fills six parallel arrays, one entry per sequence point; the loop below consumes
				// them strictly in array order, marking a point when its offset equals the current
				// one.
				methodSymbols.GetSequencePoints(sourceOffsets, sourceDocs, sourceLines, sourceColumns, sourceEndLines, sourceEndColumns);

				rootScope = methodSymbols.RootScope;
			}


			// Before any original instruction runs, 1 is stored into the type's enhanced-flags
			// field on the instance being constructed.
			if (initForStructs) {
				// Determine whether we are enhanced
				ilGen.Emit(OpCodes.Ldarg_0);
				ilGen.Emit(OpCodes.Ldc_I4_1);
				ilGen.Emit(OpCodes.Stfld, info.GetField("OpenAccessEnhancedFlags"));
			}

			// init local variables table

			Type[] localVars = methodBody.GetLocals();
			LocalBuilder[] localVarTable = new LocalBuilder[localVars.Length];
            if (localVars != null) {
                for (int nLocal = 0; nLocal < localVars.Length; nLocal++) {
                    Type localType = localVars[nLocal];
                    Type resultType;
                    // Generic parameters are resolved by name within the original type and this
                    // method; other types map to their builders when regenerated, and a type with
                    // no match keeps its original.
                    if (localType.IsGenericParameter) {
                        resultType = genAssembly.LookupGenericTypeParameterBuilder(localType.ToString(), Util.CanonicalFullName(info.GetOriginalType()), methodName);
                    } else {
                        resultType = genAssembly.GetBuilderByType(localType);
                    }
                    if (resultType != null) {
                        localType = resultType;
                    }
                    localVarTable[nLocal] = ilGen.DeclareLocal(localType);
                }
            }

			// Exceptions
			ExceptionHandler[] exceptionHandler = methodBody.GetExceptions();


			// define labels
			Label[] newLabels = new Label[methodBody.CodeSize];
			// One label per byte of original code lets a branch operand, which holds an original
			// offset, index the table directly. Only labels at instruction starts get marked; for
			// example CodeSize 12 gives 12 labels.
			for (int ii = 0; ii < newLabels.Length; ii++) {
				newLabels[ii] = ilGen.DefineLabel();
			}

			int codeOffset = 0;
			// replace only our classes
			bool makePersistentAwareLocal = makePersistentAware && (!isConstructor || initForStructs);
			// Converts each original instruction before emission and decides whether a leave at
			// the end of a protected region is emitted explicitly.
			FirstPass firstHelper = new FirstPass(methodBody, makePersistentAwareLocal);

			// the current instruction that is assembled from a number
			// of original instructions
			Instruction ins;
			// get all the original instructions
			Instruction[] insGetter = methodBody.GetInstructions();

			ValueTypeAwareness vta = new ValueTypeAwareness(genAssembly, ilGen, insGetter, errors, info, methodName);
			int vtaCounter = 0; // counts instructions, the vta must know the actual position of an instruction by offset, so we have to count the instructions this way

			// process original instructions one by one
			for (int ii = 0, numCodeData = insGetter.Length; ii < numCodeData; ii++) {

				Instruction oldInstr = insGetter[ii];
				ins = firstHelper.ConvertInstruction(oldInstr);

				// update next sequence point
				if (emitDebugInfo) {
					// Points are matched by exact offset against the offset of the current
					// instruction.
					if (nextOffsetStart < offsetCount) {
						if (sourceOffsets[nextOffsetStart] == codeOffset) {
							ilGen.MarkSequencePoint(symdocs.GetWriter(sourceDocs[nextOffsetStart]), sourceLines[nextOffsetStart], sourceColumns[nextOffsetStart], sourceEndLines[nextOffsetStart], sourceEndColumns[nextOffsetStart]);
							nextOffsetStart++;
						}
					}

					// end scope
					if (rootScope != null && codeOffset >= rootScope.EndOffset)
						rootScope = ProcessEndScope(ilGen, rootScope, codeOffset);

					// begin new scope
					if (rootScope != null) {
						int thisStartOffset = rootScope.StartOffset;
						// A scope is opened when the instruction starts at its start offset or
						// spans it. Example: an instruction at 8 with length 5 covers bytes 8 to
						// 12, so a scope starting at 10 opens here.
						if (codeOffset == thisStartOffset || (codeOffset < thisStartOffset && (codeOffset + InstructionLength(oldInstr)) > thisStartOffset)) {
							rootScope = ProcessBeginScope(ilGen, rootScope, localVarTable);
						}
					}
				}

				OpCode opCode = ins.Code;
				Object operand = ins.Operand;
				// Set when a throw or rethrow was already emitted inside the closing handler, so
				// the regular emit below skips it.
				bool skipReturn = false;
				// Keeps one leave per instruction when several clauses share the same try end.
				bool skipLeaveS1 = false;
				// Set at any try or handler end, so the ordinary leave emit below is suppressed
				// there.
				bool skipLeaveS2 = false;

				// mark label
				ilGen.MarkLabel(newLabels[codeOffset]);

				// Exception blocks
				// begins
				for (int i1 = exceptionHandler.Length - 1; i1 >= 0; i1--) {

					// Walking the clause table backwards opens enclosing try blocks before nested
					// ones, since ECMA-335 lists inner clauses first; clauses sharing a try offset
					// each get a BeginExceptionBlock.
					if (exceptionHandler[i1].TryOffset == codeOffset) {
						ilGen.BeginExceptionBlock();
					}

					if ((exceptionHandler[i1].FilterOffset == codeOffset) && (exceptionHandler[i1].Type == ExceptionHandlerType.Filter)) {
						ilGen.BeginExceptFilterBlock();
					}

					// handler offset
					if (exceptionHandler[i1].HandlerOffset == codeOffset) {
						// Handlers begin at their handler offset, which closes the preceding try
						// or filter part in ILGenerator.
						switch (exceptionHandler[i1].Type) {

							case ExceptionHandlerType.Catch: {
								// A catch type that is regenerated is replaced by its builder.
								Type resultType = genAssembly.GetBuilderByType(exceptionHandler[i1].CatchType);
								if (resultType == null) {
									ilGen.BeginCatchBlock(exceptionHandler[i1].CatchType);
								} else {
									ilGen.BeginCatchBlock(resultType);
								}
							} break;
							case ExceptionHandlerType.Finally:
								ilGen.BeginFinallyBlock();
								break;
							case ExceptionHandlerType.Fault:
								ilGen.BeginFaultBlock();
								break;
							case ExceptionHandlerType.Filter:
								// After BeginExceptFilterBlock, ILGenerator expects the filter's
								// handler to be started with a null catch type.
								ilGen.BeginCatchBlock(null);
								break;
						} // end switch
					}
				}
				// ends
				for (int i1 = 0; i1 < exceptionHandler.Length; i1++) {

					// try offset
					if (exceptionHandler[i1].TryOffset + exceptionHandler[i1].TryLength - InstructionLength(oldInstr) == codeOffset) {
						// Detects the last instruction of the try region. Example: try at 4 with
						// length 16 ends before 20; a 2-byte leave.s at offset 18 satisfies 4 + 16
						// - 2 = 18.
						skipLeaveS2 = true;
						if (opCode.Equals(OpCodes.Leave) || opCode.Equals(OpCodes.Leave_S)) {
							// FirstPass decides whether this leave is written explicitly in
							// addition to the one ILGenerator emits when the next handler begins.
							if (firstHelper.EmitDoubleLeave(ins)) {
								if (!skipLeaveS1) {
									ilGen.Emit(opCode, newLabels[(int)operand]);
									skipLeaveS1 = true;
								}
							}
						}
					}

					// handler offset
					if (exceptionHandler[i1].HandlerOffset + exceptionHandler[i1].HandlerLength - InstructionLength(oldInstr) == codeOffset) {
						// Throw
						if (opCode.Equals(OpCodes.Throw)) {
							// A throw or rethrow ending the handler is emitted before
							// EndExceptionBlock so it stays inside the handler; skipReturn stops a
							// second copy later.
							ilGen.Emit(OpCodes.Throw);
							skipReturn = true;
						} else if (opCode.Equals(OpCodes.Rethrow)) {
							ilGen.Emit(OpCodes.Rethrow);
							skipReturn = true;
						} else if (opCode.Equals(OpCodes.Leave) || opCode.Equals(OpCodes.Leave_S)) {
							if (firstHelper.EmitDoubleLeave(ins)) {
								ilGen.Emit(opCode, newLabels[(int)operand]);
							}
						}

						// Closes the exception block at the handler's last instruction, which lets
						// ILGenerator write its own leave or endfinally.
						ilGen.EndExceptionBlock();
						skipLeaveS2 = true;
					}
				}

				// The offset is advanced before emission, so errors reported below carry the
				// offset just past the failing instruction.
				codeOffset += InstructionLength(oldInstr);

				if (opCode.Equals(OpCodes.Ldflda)) {
					FieldInfo pi = (FieldInfo)operand;
					// ValueTypeAwareness sees the original FieldInfo and the instruction's
					// position before the field is swapped for the generated one.
					if (makePersistentAwareLocal) {
						// need to call this before GetGeneratedFieldInfo()
						// because the VTA needs the original FieldInfo
						vta.LoadFieldAddress(pi, vtaCounter);
					}

					pi = genAssembly.GetGeneratedFieldInfo(pi);

					ilGen.Emit(OpCodes.Ldflda, pi);
				} else if (opCode.Equals(OpCodes.Throw)) {

					if (!skipReturn) {
						ilGen.Emit(OpCodes.Throw);
					}
				} else if (opCode.Equals(OpCodes.Rethrow)) {

					if (!skipReturn) {
						ilGen.Emit(OpCodes.Rethrow);
					}
				} else if (opCode.Equals(OpCodes.Stfld)) {
					FieldInfo pi = (FieldInfo)operand;
					// Stores may become setter calls; see EmitStoreField.
					EmitStoreField(ilGen, pi, makePersistentAwareLocal);
				} else if (opCode.Equals(OpCodes.Ldfld)) {
					FieldInfo pi = (FieldInfo)operand;
					EmitLoadField(ilGen, pi, makePersistentAwareLocal);
				} else if (opCode.Equals(OpCodes.Initobj)) {
					Type type = (Type)operand;

					bool abortThis = false;

					if (makePersistentAwareLocal) {
						// A true result means ValueTypeAwareness already emitted a replacement, so
						// no initobj is written.
						abortThis = vta.InitObject(type, vtaCounter);
					}

					if (!abortThis) {
						EmitInitObj(ilGen, type, makePersistentAwareLocal, Util.CanonicalFullName(info.GetOriginalType()), methodName);
					}
				} else {
					// Branch operands hold original target offsets and are mapped through the
					// label table; leaves at a protected-region end are dropped because the
					// exception block emits them.
					if (opCode.OperandType == OperandType.ShortInlineBrTarget) {
						if (!(opCode.Name.Equals(OpCodes.Leave_S.Name) && skipLeaveS2)) {
							ilGen.Emit(opCode, newLabels[(int)operand]);
						}
					} else if (opCode.OperandType == OperandType.InlineBrTarget) {
						if (!(opCode.Name.Equals(OpCodes.Leave.Name) && skipLeaveS2)) {
							ilGen.Emit(opCode, newLabels[(int)operand]);
						}
					} else if (operand != null) {
						if (opCode.OperandType == OperandType.InlineNone) {
							// Endfinally is dropped because EndExceptionBlock writes it for the
							// copied block.
							if (!opCode.Name.Equals(OpCodes.Endfinally.Name)) {
								ilGen.Emit(opCode);
							}
						} else if (operand is System.SByte) {
							ilGen.Emit(opCode, (sbyte)operand);
						} else if (operand is System.Byte) {
							ilGen.Emit(opCode, (byte)operand);
						} else if (operand is System.Int16) {
							ilGen.Emit(opCode, (short)operand);
						} else if (operand is System.Int32) {
							// The short local-variable forms need a byte operand, so the int index
							// is narrowed.
							if (opCode.Equals(OpCodes.Stloc_S) || opCode.Equals(OpCodes.Ldloc_S) || opCode.Equals(OpCodes.Ldloca_S)) {
								ilGen.Emit(opCode, Convert.ToByte(operand));
							} else if (!opCode.Name.Equals(OpCodes.Leave.Name)) {  // don't emit leaves with int. the ints are corrupt
								ilGen.Emit(opCode, (int)operand);
							}
						} else if (operand is System.Int64) {
							ilGen.Emit(opCode, (long)operand);
						} else if (operand is System.Double) {
							ilGen.Emit(opCode, (double)operand);
						} else if (operand is System.Single) {
							ilGen.Emit(opCode, (float)operand);
						} else if (operand is System.String) {
							ilGen.Emit(opCode, (string)operand);
						} else if (operand is System.Type) {
							Type type = (Type)operand;

							Type resultType;
							
							// Type operands go through the same mapping as local types: generic
							// parameters by name, others to their builders when regenerated.
							if (type.IsGenericParameter) {
								resultType = genAssembly.LookupGenericTypeParameterBuilder(type.ToString(), Util.CanonicalFullName(info.GetOriginalType()), methodName);
							} else {
								resultType = genAssembly.GetBuilderByType(type);
							}
							if (resultType != null) {
								type = resultType;
							}


							// The constrained prefix is held back and emitted right before the
							// next method call, where it can be dropped if the call is replaced.
							if (opCode.Equals(OpCodes.Constrained)) {
								if (constrainedType != null) {
									throw new EnhancerException("not supported yet: two constrained opcodes without intermediate callvirt");
								}
								constrainedType = type;
							} else {

								ilGen.Emit(opCode, type);
							}
							
						} else if (operand is MethodInfo) {
							Type pcType = typeof(OpenAccess.SPI.dataobjects.PersistenceCapable);
							MethodInfo meth = (MethodInfo)operand;
							bool skipEmitOpCode = false;

							if (makePersistentAwareLocal) {
								// A true result means the call was replaced, so the pending
								// constrained prefix is discarded as well.
								skipEmitOpCode = vta.Call(meth, vtaCounter);
								if (skipEmitOpCode) {
									constrainedType = null;
								}
							}

							if (!skipEmitOpCode) {
								// if a value type was given with the "constrained" OpCode
								// output this special opcode first
								if (constrainedType != null) {
									ilGen.Emit(OpCodes.Constrained, constrainedType);
									constrainedType = null;
								}

								// load generic members
								if (!meth.IsGenericMethod) {
									MethodInfo genMeth = genAssembly.GetGeneratedMethod(meth);
									if (genMeth != null) {
										meth = genMeth;
									}
								}

								// make sure every MemberwiseClone is using the new method
								MethodInfo oaMemberwiseClone = typeof(Object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
								if (meth == oaMemberwiseClone) {

									Type[] paramTypes = null;
									if (info.IsEmbedded) {
										paramTypes = new Type[] {pcType};
									} else {
										paramTypes = null;
									}

									// call to OpenAccessEnhancedMemberwiseClone() 
									MethodInfo customMemberwiseClone = info.GetMethod("OpenAccessEnhancedMemberwiseClone", paramTypes);
									
									if (customMemberwiseClone != null) {

										if (info.IsEmbedded) {
											ilGen.Emit(OpCodes.Call, customMemberwiseClone);
										} else {
											ilGen.Emit(OpCodes.Callvirt, customMemberwiseClone);
										}

										skipEmitOpCode = true;
									}
								}

								if (!skipEmitOpCode) {
									ilGen.Emit(opCode, meth);
								}
							}

						} else if (operand is ConstructorInfo) {
							ConstructorInfo constrInfo = (ConstructorInfo)operand;

						

							bool skipEmitOpCode = false;

							if (makePersistentAwareLocal) {
								skipEmitOpCode = vta.Call(constrInfo, vtaCounter);
							}

							if (!skipEmitOpCode) {
								// emit original call, when VTA did not emit a substitute
								EmitConstructorCall(ilGen, opCode, constrInfo, module);
							}

							// Once the base-type constructor call is copied, rewriting switches to
							// the makePersistentAware setting for the rest of the body.
							if (Util.CanonicalFullName(constrInfo.DeclaringType) == Util.CanonicalFullName(info.SystemType.BaseType)) {
								makePersistentAwareLocal = makePersistentAware;
							}

						} else if (operand is FieldInfo) {
							FieldInfo fieldInfo = (FieldInfo)operand;
							// Remaining field opcodes such as ldsfld or stsfld are retargeted to
							// the generated field without accessor rewriting.
							FieldInfo genFieldInfo = genAssembly.GetGeneratedFieldInfo(fieldInfo);
							ilGen.Emit(opCode, genFieldInfo);
						} else if (operand is ParameterInfo) {
							ParameterInfo pars = (ParameterInfo)operand;
							// Instance methods reserve argument 0 for this: Position 1 becomes
							// argument 2 in an instance method and 1 in a static one. The byte
							// cast keeps only the low 8 bits.
							if (isStatic) {
								ilGen.Emit(opCode, (byte)pars.Position);
							} else {
								ilGen.Emit(opCode, (byte)(pars.Position + 1));
							}

						} else if (operand is int[]) {
							int[] intVals = (int[])operand;
							// Each switch target is an original offset, mapped through the label
							// table in order.
							if (opCode.Equals(OpCodes.Switch)) {
								Label[] Labels2 = new Label[intVals.Length];
								for (int ind = 0; ind < intVals.Length; ind++) {
									Labels2[ind] = newLabels[intVals[ind]];
								}

								ilGen.Emit(opCode, Labels2);
							} else {
								String s = "Unknown opCode " + opCode.Name + " for int[] operand";
								EnhancerError ext = new EnhancerError(null, s, -1, info.FullName, methodName, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
								// The error is recorded with its offset before the copy is aborted
								// by the exception.
								errors.AddLocation(ext, codeOffset);

								throw new EnhancerException(ext);
							}
						} else {
							String s = "Unknown operand-type " + opCode.OperandType;
							EnhancerError ext = new EnhancerError(null, s, -1, info.FullName, methodName, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
							errors.AddLocation(ext, codeOffset);

							throw new EnhancerException(ext);
						}
					} else {
						// Endfinally and endfilter are dropped because ILGenerator writes them
						// when closing the handler or starting the filter's handler.
						if (!opCode.Name.Equals(OpCodes.Endfinally.Name) && !opCode.Name.Equals(OpCodes.Endfilter.Name)) {
							ilGen.Emit(opCode);
						}
					}
				}


				// When a persistent struct value is followed by a field load,
				// store it in a temporary local and load the local's address instead.
				if (IsOpCodeReturningPersistentStruct(opCode, operand)) {
					// Applies only when the next original instruction is ldfld on a non-transient
					// field of a persistent value type; the temporary local uses the generated
					// type when one exists, and its address replaces the value on the stack.
					if (makePersistentAwareLocal && ii < numCodeData - 1) {
						if (insGetter[ii + 1].Code.Equals(OpCodes.Ldfld)) {
							FieldInfo pi = (FieldInfo)insGetter[ii + 1].Operand;
							Type declType = pi.DeclaringType;
							bool isTransient = OpenAccess.SPI.ConfigCollector.IsTransient(pi);
							if (isTransient == false && Util.IsPersistentType(declType) && declType.IsValueType) {
								EnhancedTypeBuilder g = (EnhancedTypeBuilder)genAssembly.GetGeneratedTypeByType(declType);
								LocalBuilder store = ilGen.DeclareLocal((g == null ? declType : g.SystemType));
								ilGen.Emit(OpCodes.Stloc, store);
								ilGen.Emit(OpCodes.Ldloca_S, store);
							}
						}
					}
				}

				// Counts original instructions, so ValueTypeAwareness can find the current one in
				// its own copy of the instruction array.
				vtaCounter++;

			} // done processing instructions

			// Scopes still open after the last instruction are closed one by one until
			// ProcessEndScope reports none left.
			if (emitDebugInfo) {
				while (rootScope != null) {
					rootScope = ProcessEndScope(ilGen, rootScope, codeOffset);
				}
			}
		}

		/// <summary>
		/// Unbox.any always counts, whatever its type; ldfld, call and callvirt count only when the
		/// field type or return type is a persistent value type, and a call to a constructor never
		/// does.
		/// </summary>
		internal static bool IsOpCodeReturningPersistentStruct(OpCode opCode, object operand) {
			if (opCode.Equals(OpCodes.Unbox_Any)) {
				return true;
			} else if (opCode.Equals(OpCodes.Ldfld)) {
				FieldInfo field = (FieldInfo)operand;
				return field.FieldType.IsValueType && Util.IsPersistentType(field.FieldType);
			} else if (opCode.Equals(OpCodes.Call) || opCode.Equals(OpCodes.Callvirt)) {
				if (operand is MethodInfo) {
					Type rt = ((MethodInfo)operand).ReturnType;
					return rt != null && rt.IsValueType && Util.IsPersistentType(rt);
				} else {
					return false;
				}
			} else {
				return false;
			}
		}

		// emit constructorcall
		private void EmitConstructorCall(ILGenerator ilGen, OpCode opCode, ConstructorInfo constrInfo, ModuleBuilder module) {
			// Array constructors of regenerated array types are rebuilt via GetArrayMethod on the
			// builder type; if the array type is not regenerated, methodInfo stays null and the
			// original constructor is emitted. Other constructors are swapped for the generated
			// one.
			MethodInfo methodInfo = null;
			if (constrInfo.DeclaringType.IsArray) {
				ParameterInfo[] pi = constrInfo.GetParameters();
				Type[] typeInfo = genAssembly.GetParamTypes(pi, Util.CanonicalFullName(constrInfo.DeclaringType));
				Type resultType;
				resultType = genAssembly.GetBuilderByType(constrInfo.DeclaringType);

				if (resultType != null) {
					methodInfo = module.GetArrayMethod(
						resultType,
						".ctor",
						CallingConventions.Standard | CallingConventions.HasThis,
						typeof(void),
						typeInfo);
				}
			} else {
				constrInfo = genAssembly.GetGeneratedConstructor(constrInfo);
			}

			if (methodInfo != null) {
				ilGen.Emit(opCode, methodInfo);
			} else {
				ilGen.Emit(opCode, constrInfo);
			}
		}

		// emit store
		private void EmitStoreField(ILGenerator ilGen, FieldInfo fieldInfo, bool replaceFieldAccess) {
			// A non-transient field of a persistent type becomes a setter call when rewriting is
			// on. A regenerated declaring type uses its generated setter; any other type must
			// already implement the persistence interface and expose a public setter named after
			// the field. Every other case emits stfld on the generated field, or on the original
			// one for external types.
			bool isTransient = OpenAccess.SPI.ConfigCollector.IsTransient(fieldInfo);
			EnhancedTypeBuilder info = null;

			Type declaringType = fieldInfo.DeclaringType;
			
			if (declaringType != null) {
				info = (EnhancedTypeBuilder)genAssembly.GetGeneratedTypeByType(declaringType);
			} else {
				// A field without a declaring type stops the copy.
				throw new EnhancerException("Global fields are not supported: " + fieldInfo.Name);
			}

			// replace field access with setter calls
			if (replaceFieldAccess && !isTransient && Util.IsPersistentType(declaringType)) {
				MethodInfo meth = null;

				// enhanced type
				if (info == null) {
					// Throws after recording an error when the external persistent type is not
					// enhanced.
					this.AssertIsEnhanced(declaringType);
					// accessor method is available by contract 
					String name = "OpenAccessEnhancedSet" + fieldInfo.Name;
					meth = declaringType.GetMethod(name);
					if (meth == null) {
						throw new FatalEnhancerException("No setter found for: " + declaringType.FullName + "." + fieldInfo.Name);
					}
				} else { // type generated
					// generated method
					meth = info.GetSetMethod(fieldInfo.Name).GetMethodBuilder();
				}

				ilGen.Emit(OpCodes.Call, meth);

				// direct field access
			} else {
				if (info != null) {
					FieldInfo genFieldInfo = info.GetField(fieldInfo.Name);
					ilGen.Emit(OpCodes.Stfld, genFieldInfo);
				} else {
					// external type
					ilGen.Emit(OpCodes.Stfld, fieldInfo);
				}
			}
		}

		// emit load
		private void EmitLoadField(ILGenerator ilGen, FieldInfo fieldInfo, bool replaceFieldAccess) {
			// Mirrors EmitStoreField for loads: non-transient persistent fields go through a
			// getter when rewriting is on, everything else uses ldfld on the generated or original
			// field.
			bool isTransient = OpenAccess.SPI.ConfigCollector.IsTransient(fieldInfo);
			GeneratedType info = null;

			Type declaringType = fieldInfo.DeclaringType;
			if (declaringType != null) {
				info = genAssembly.GetGeneratedTypeByType(declaringType) as GeneratedType;
			} else {
				throw new EnhancerException("Global fields are not supported: " + fieldInfo.Name);
			}

			// replace field access with getter calls
			if (replaceFieldAccess && !isTransient && Util.IsPersistentType(declaringType)) {
				MethodInfo meth = null;

				// enhanced type
				if (info == null) {
					this.AssertIsEnhanced(declaringType);
					// accessor method is available by contract 
					String name = "OpenAccessEnhancedGet" + fieldInfo.Name;
					meth = declaringType.GetMethod(name);
					if (meth == null) {
						throw new FatalEnhancerException("No getter found for: " + declaringType.FullName + "." + fieldInfo.Name);
					}
				} else {
					meth = info.GetGetMethod(fieldInfo.Name).GetMethodBuilder();
				}

				ilGen.Emit(OpCodes.Call, meth);
				// direct field access
			} else {
				if (info != null) {
					FieldInfo genFieldInfo = info.GetField(fieldInfo.Name);
					ilGen.Emit(OpCodes.Ldfld, genFieldInfo);
				} else {
					ilGen.Emit(OpCodes.Ldfld, fieldInfo);
				}
			}
		}



		/// <summary>
		/// Chooses between three outputs: plain initobj on the original type when nothing is
		/// regenerated, a call to the persistent type's reset method when rewriting is on, or
		/// initobj on the generated type otherwise. A persistent generated type without that reset
		/// method stops the copy.
		/// </summary>
		private void EmitInitObj(ILGenerator ilGen, Type type, bool replaceFieldAccess, string contextTypeName, string contextMethodName) {
			Type embeddedType = null;
			bool isPersistent = false;
			MethodInfo resetter = null;

			if (type.IsGenericParameter) {
				embeddedType = genAssembly.LookupGenericTypeParameterBuilder(type.ToString(), contextTypeName, contextMethodName);
			} else {
				IType g = genAssembly.GetGeneratedTypeByType(type);
				if (g != null) {
					embeddedType = g.SystemType;
					isPersistent = g.IsPersistent;
					if (isPersistent) {
						resetter = g.GetMethod("OpenAccessEnhancedInitobj", null);
						if (resetter == null) {
							throw new FatalEnhancerException("Internal error:  No OpenAccessEnhancedInitobj method for "+embeddedType.FullName);
						}
					}
				}
			}

			if (embeddedType == null) {
				ilGen.Emit(OpCodes.Initobj, type);
			} else if (replaceFieldAccess && isPersistent) {
				ilGen.Emit(OpCodes.Call, resetter);
			} else {
				ilGen.Emit(OpCodes.Initobj, embeddedType);
			}
		}

		/// <summary>
		/// Returns when the type implements the persistence interface; otherwise it builds a
		/// message naming the type, its assembly and the method being copied.
		/// </summary>
		private void AssertIsEnhanced(Type pcType) {
			if (GeneratedType.ImplementsPC(pcType)) {
				return;
			}
			string message =
				"The persistent class '"
				+ pcType.FullName
				+ "' from the assembly '"
				+ pcType.Assembly
				+ "' referenced by '"
				+ this.currentTypeName
				+ "."
				+ this.currentMethodName
				+ "' is not enhanced. Please enhance the assembly "
				+ pcType.Assembly;
			EnhancerError error = new EnhancerError(null, message, -1, this.currentTypeName, this.currentMethodName, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
			// The error is added to the shared list before the exception is thrown, so it is
			// reported even though the copy aborts.
			this.errors.AddLocation(error);
			throw new EnhancerException(error);
		}



	}
}
