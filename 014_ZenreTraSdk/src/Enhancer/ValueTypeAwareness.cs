using System;
using System.Reflection;
using System.Collections;
using System.Reflection.Emit;
using ZenreTra.Sdk;
using ZenreTra.Sdk.Reflector;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// Rewrites one method body: when a built-in value-type field of a persistent type has its
	/// address taken, the consuming call or initobj is replaced by a static wrapper that reports
	/// the read and stores the result back through the field's setter.
	/// </summary>
	internal class ValueTypeAwareness
	{
		private ILGenerator		ilGen;
		private EnhancedAssemblyBuilder genAssembly;
		private Instruction[]	instructions;
		private EnhancerErrorList	errors;
		
		/// <summary>
		/// Hashtable containing VTContext instances.
		/// The VTContext instances are added to the table 
		/// if an addesss of a value type is loaded.
		/// The key in the Hashtable is the offset of thbe 
		/// instruction that uses the value type.
		/// </summary>
		private System.Collections.Hashtable	vtContexts = new System.Collections.Hashtable();
		private EnhancedTypeBuilder generatedType;
		private string methodName;

		/// <summary>
		/// The ILGenerator is the one emitting the rewritten method, so the Dup opcodes emitted
		/// below land in that method's body.
		/// </summary>
		internal ValueTypeAwareness(EnhancedAssemblyBuilder ass, ILGenerator gen, Instruction[] instr,
			EnhancerErrorList errorList, EnhancedTypeBuilder genType, string method)
		{
			genAssembly = ass;
			ilGen = gen;
			instructions = instr;
			errors = errorList;
			generatedType = genType;
			methodName = method;
		}

		/// <summary>
		/// Called when the rewritten method reaches an ldflda. Only built-in value-type fields
		/// declared by a persistent type are tracked; every other field is left as it is.
		/// </summary>
		internal void LoadFieldAddress(FieldInfo fieldInfo, int offset)
		{
			Type fieldType = fieldInfo.FieldType;

			if (IsBuiltInValueType (fieldType))
			{
				Type declType = fieldInfo.DeclaringType;
				if (declType != null && Util.IsPersistentType (declType))
				{
					// found one
					int argNo = -1;
					// The search starts at the instruction after the ldflda, with the field
					// address as the only tracked stack slot. Null means the end of the method
					// came before the address was consumed.
					Instruction consumeInstr 
						= this.GetConsumingInstruction(offset+1, ref argNo);
					if (consumeInstr == null)
						return;
	
					OpCode opCode = consumeInstr.Code;
					if (opCode.Equals(OpCodes.Initobj) || IsBuiltInTypeCall(consumeInstr))
					{
						// The owning object is duplicated under the field address so that the
						// wrapper receives both the owner (to call the setter) and the field
						// address.
						ilGen.Emit (OpCodes.Dup);

						/// remember this VTContext for later
						VTContext vtc = new VTContext(consumeInstr.Offset, fieldInfo.Name);
						vtc.AddFieldName (0, fieldInfo.Name);
						vtc.CallvirtAlternativeType = fieldInfo.FieldType;
						// Hashtable.Add throws on a duplicate key, so a second ldflda whose
						// address is consumed by the same initobj or built-in call fails here.
						vtContexts.Add(consumeInstr.Offset, vtc);

						// generated type of declType:
						Type genType = this.genAssembly.GetBuilderByType(declType);
						if (genType != null)
						{
							// The wrapper's first parameter and its setter lookup must use the
							// generated type when one exists, because the setter is emitted on it.
							vtc.pcOwnerType = genType;
						} 
						else
						{
							vtc.pcOwnerType = declType;
						}
						vtc.pcOriginalOwnerType = declType;
						return;
					}
					else if (opCode.Equals(OpCodes.Cpobj)
						|| opCode.Equals(OpCodes.Ldobj)
						|| opCode.Equals(OpCodes.Stobj))
					{
						// For now we don't know how to handle these.
						string txt = 
							"Internal error: " + opCode
							+ " found in " + this.generatedType.FullName + "." + this.methodName
							+ " at offset " + consumeInstr.Offset;
						EnhancerError error 
							= new EnhancerError(null, txt, -1, this.generatedType.FullName, this.methodName, null, null, 
								EnhancerError.MSGTYPE.TYPE_ERROR);
						this.errors.AddLocation (error, consumeInstr.Offset);
						throw new EnhancerException (error);
					}
					else if (opCode.FlowControl == FlowControl.Call)
					{
						// it is a call
						MethodBase methodBase = (MethodBase) consumeInstr.Operand;
						ParameterInfo [] paramInfos = methodBase.GetParameters();
						int chkArgNo = argNo;
						// argNo counts the implicit "this" for instance calls, while GetParameters
						// does not, so the index is shifted by one. Example: argNo 2 on an
						// instance call is paramInfos[1].
						if (IsInstanceCall (methodBase))
						{
							chkArgNo --;
						}
						ParameterInfo paramInfo = paramInfos [chkArgNo];
						// A by-ref parameter that is not out may or may not be written, so
						// tracking is only guaranteed for out parameters. The call is still
						// wrapped, but a warning is recorded.
						if (!paramInfo.IsOut)
						{
							// unfortunately we don't get something like "IsAddress"
							// So, we don't know for sure if someone takes the address of the field to make changes on it.
							// One way would be inspecting the native code, the other way would be inspecting 
							// the CIL code.
							// the cil-code includes one good hint:
							// lists like array.SetValue or list.Add always pass the value per value as parameter.
							// Therefore all these calls must take a parameter of the type object.
							// Did I say already that all sane methods would be out-params of they would want to change
							// a value of the type?
							string txt = "Cannot track changes for the field " + declType.FullName + "." + fieldInfo.Name + " in the call of " + consumeInstr.Operand;
							EnhancerError error 
								= new EnhancerError(null, 
								txt, 
								-1, this.generatedType.FullName, this.methodName, 
								null, null, EnhancerError.MSGTYPE.TYPE_WARNING);
							this.errors.AddLocation (error, consumeInstr.Offset);
							this.errors.Add (error);
						}
						// Several tracked fields can feed the same call, so all of them share one
						// context keyed by the call's offset, and each adds its own argument
						// number.
						VTContext vtc 
							= (VTContext) this.vtContexts [consumeInstr.Offset];
						if (vtc == null)
						{
							vtc = new VTContext (consumeInstr.Offset, fieldInfo.Name);
							this.vtContexts.Add (consumeInstr.Offset, vtc);
						}

						// generated type of declType:
						Type genType = this.genAssembly.GetBuilderByType(declType);
						if (genType == null)
						{
							genType = declType;
						}

						vtc.AddArgumentNumber (argNo, genType, declType);
						vtc.AddFieldName (argNo, fieldInfo.Name);
						ilGen.Emit (OpCodes.Dup);
					}				
				}
			}
		}

		internal bool InitObject (Type type, int iInstr)
		{
			// Called when the rewriter reaches an initobj. A context exists only if
			// LoadFieldAddress recorded that initobj as the consumer of a tracked field address.
			// On false the caller emits the original initobj.
			VTContext vtc = (VTContext) this.vtContexts [instructions [iInstr].Offset];

			if (vtc != null)
			{
				MethodInfo meth = null;
				meth = GetOrCreateWrappedInitObj (vtc, type);
				ilGen.Emit (OpCodes.Call, meth);
				return true;
			}
			return false;
		}

		internal bool Call(MethodBase methodBase, int iInstr)
		{
			Instruction instr = instructions [iInstr];
			// CallvirtAlternativeType always returns null, so the alternative type passed here is
			// null in every case.
			bool isCallvirt = instr.Code.Equals (OpCodes.Callvirt);

			VTContext vtc = (VTContext) this.vtContexts [instr.Offset];
			if (vtc != null)
			{
				MethodInfo meth = GetOrCreateWrappedMethod(vtc, methodBase, instr.Code, 
					isCallvirt ? vtc.CallvirtAlternativeType : null);
				ilGen.Emit (OpCodes.Call, meth);
				return true;
			}
			return false;
		}

		private string MakeWrapperMethodName (string typeName, string enclosingTypeName, string methodName, string fieldName)
		{
			// The wrapper name encodes the called type, the owner, the method and the field, so
			// identical combinations reuse one wrapper. Dots and nested-type plus signs become
			// underscores. Example: type A.B+C, owner P, method M, field f gives
			// OpenAccessEnhancedWrap_A_B_C_P_M_f.
			string wrpMthdName = "OpenAccessEnhancedWrap_" + typeName.Replace('.', '_').Replace('+', '_') + "_" + enclosingTypeName.Replace('.', '_').Replace('+', '_') + "_" + methodName + "_" + fieldName;
			return wrpMthdName;
		}

		/// <summary>
		/// Builds a static wrapper (owner, ref field) that replaces initobj. It stores a
		/// default-initialised value through the field setter instead of writing the field
		/// directly.
		/// </summary>
		private MethodInfo GetOrCreateWrappedInitObj (VTContext vtc, Type forType)
		{
			GeneratedType gt = this.generatedType;
			string wrpMthdName = this.MakeWrapperMethodName(Util.CanonicalFullName (forType), 
				Util.CanonicalFullName (vtc.pcOwnerType), "OpenAccessEnhancedInitObject", vtc.fldNameAtLdflda);
			Type[] wrpMthdParams = new Type[2];
			if (vtc.pcOwnerType.IsValueType)
			{
				wrpMthdParams [0] = GetReferenceType (vtc.pcOriginalOwnerType);
			}
			else
			{
				wrpMthdParams [0] = vtc.pcOwnerType;
			}
			// The by-ref type is found by name, so forType must be resolvable through
			// Type.GetType. This holds for the built-in types accepted by IsBuiltInValueType.
			wrpMthdParams [1] = Type.GetType (forType.FullName + "&", true) ;

			GeneratedMethod wrpMthd 
				= gt.GetGeneratedMethod(wrpMthdName, wrpMthdParams);
			if (wrpMthd == null)
			{ 
				MethodAttributes attribs 
					= MethodAttributes.Private 
					| MethodAttributes.Static;

				wrpMthd = gt.AddMethod (wrpMthdName, attribs, null, wrpMthdParams);
				ILGenerator wrpIL = wrpMthd.GetILGenerator();
				
				wrpIL.DeclareLocal(forType);
				wrpIL.Emit (OpCodes.Ldloca_S, (byte) 0);
				wrpIL.Emit (OpCodes.Initobj, forType);
				wrpIL.Emit (OpCodes.Ldarg, (short) 0);
				wrpIL.Emit (OpCodes.Ldloc_0);

				IType genIType = this.genAssembly.GetGeneratedTypeByType(vtc.pcOwnerType);
				MethodInfo settMeth;
				// With no generated type, the setter is looked up by its conventional name on the
				// owner type itself.
				if (genIType == null)
				{
					settMeth = vtc.pcOwnerType.GetMethod (
						"OpenAccessEnhancedSet" + vtc.FieldName(0), 
						BindingFlags.Public | BindingFlags.NonPublic 
						| BindingFlags.Static | BindingFlags.Instance);
				}
				else
				{
					settMeth = genIType.GetSetMethod (vtc.FieldName (0)).GetMethodBuilder();
				}

				wrpIL.Emit (OpCodes.Call, settMeth);
				wrpIL.Emit (OpCodes.Ret);
			}
			return wrpMthd.GetMethodBuilder();
		}

		private MethodInfo GetOrCreateWrappedMethod (VTContext vtc, 
			MethodBase forMethod, OpCode callOpCode, Type alternativeType)
		{
			// A method with no declaring type cannot host a wrapper name or a call, so it is
			// rejected.
			Type invocationType = forMethod.DeclaringType;
			if (invocationType == null)
			{
				throw new EnhancerException ("Global methods are not supported: " + forMethod.Name);
			}
			// Get the generated type instead of its generated basetype
			IType genIType = this.genAssembly.GetGeneratedTypeByType (invocationType);
			if (genIType != null)
			{
				invocationType = genIType.SystemType;
			}
			
			GeneratedType gt = this.generatedType;
			string wrpMthdName = null;
			ParameterInfo [] paramInfos = forMethod.GetParameters();
			Type [] paramTypes = this.genAssembly.GetParamTypes (paramInfos, Util.CanonicalFullName(invocationType));
			bool instanceCall = IsInstanceCall (forMethod);
			
			// pcOwnerType is set only on the initobj/built-in-call path, which selects the wrapper
			// shape (owner, ref value, args...). The plain call path interleaves owner and
			// argument pairs instead.
			if (vtc.pcOwnerType != null)
			{
				wrpMthdName = MakeWrapperMethodName (Util.CanonicalFullName (invocationType),  
					Util.CanonicalFullName (vtc.pcOwnerType), forMethod.Name, vtc.fldNameAtLdflda);
				paramTypes = this.MakeBuiltInWrapperArgs (paramTypes, vtc, invocationType, alternativeType);
			}
			else
			{
				wrpMthdName = MakeWrapperMethodName (Util.CanonicalFullName (invocationType), "", forMethod.Name, vtc.fldNameAtLdflda);
				paramTypes = this.MakeWrapperArgs (paramTypes, vtc, instanceCall, invocationType);
			}
			GeneratedMethod wrpMthd 
				= gt.GetGeneratedMethod(wrpMthdName, paramTypes);
			if (wrpMthd == null)
			{
				// add wrapper method and body
				Type wrpRetType = null;
				MethodInfo methodInfo = forMethod as MethodInfo;
				// Constructors have no return type. On the built-in path the constructed value
				// goes back through the setter, so that wrapper returns void.
				if (methodInfo != null)
				{
					wrpRetType = this.genAssembly.GetReturnType (methodInfo.ReturnType);
				}
				else if (vtc.pcOwnerType == null)
				{
					wrpRetType = invocationType;
				}
					
				MethodAttributes attribs 
					= MethodAttributes.Private 
					| MethodAttributes.Static;

				wrpMthd = gt.AddMethod (wrpMthdName, attribs, wrpRetType, paramTypes);
				EmitWrapperMethodBody (wrpMthd, forMethod, vtc, callOpCode);
			}
			return wrpMthd.GetMethodBuilder();
		}

		private static bool IsInstanceCall (MethodBase meth)
		{
			if ((!meth.IsStatic) && !(meth is ConstructorInfo))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Three passes: report a read for each tracked non-out argument, load the arguments for
		/// the original call, then push out-results back through setters.
		/// </summary>
		private void EmitWrapperMethodBody (GeneratedMethod wrapperMethod, 
			MethodBase origMethod, VTContext vtc, OpCode callOpCode)
		{
			if (vtc.pcOwnerType != null)
			{
				this.EmitBuiltInWrapperMethodBody (wrapperMethod, origMethod, vtc, callOpCode);
				return;
			}

			ILGenerator ilGen = wrapperMethod.GetILGenerator();

			ArrayList argNos = vtc.ArgumentNumbers;

			int nofParams = origMethod.GetParameters().Length; // Number of parameters without "this"
			// Load def values
			Type pcHelperType = typeof (OpenAccess.RT.PCHelper);
			System.Reflection.MethodInfo preReadMethod 
				= pcHelperType.GetMethod ("PreRead");
			System.Reflection.MethodInfo preWriteMethod 
				= pcHelperType.GetMethod ("PreWrite");

			int argi = 0;
			bool isInstCall = IsInstanceCall (origMethod);
			int startP = 0;
			if (isInstCall)
			{
				startP = 1;
			}
			// The wrapper argument index advances by one per original slot plus one for each
			// tracked pair, as laid out by MakeWrapperArgs.
			for (int p=0; p < nofParams + startP; p++)
			{
				if (vtc.ArgumentNumbers.Contains (p))
				{
					ParameterInfo [] paraInfos = origMethod.GetParameters();
					ParameterInfo paraInfo = paraInfos [p - startP];
					if (!paraInfo.IsOut)
					{
						ilGen.Emit (OpCodes.Ldarg, (short) argi);
						Type argType = vtc.ArgumentType (p);
						if (argType.IsValueType)
						{
							ilGen.Emit (OpCodes.Ldobj, argType);
							ilGen.Emit (OpCodes.Box, argType);
						}
						ilGen.Emit (OpCodes.Ldstr, vtc.FieldName(p));
						ilGen.Emit (OpCodes.Call, preReadMethod);
					}
					argi ++;
				}
				argi ++;
			}

			// Load arguments
			argi = 0;
			int localNo = 0;
			if (isInstCall)
			{
				ilGen.Emit (OpCodes.Ldarg, (short) argi ++);
			}
			for (int n=0; n < nofParams; n++)
			{
				if (vtc.ArgumentNumbers.Contains (n + startP))
				{
					argi ++;
					ParameterInfo [] paraInfos = origMethod.GetParameters();
					ParameterInfo paraInfo = paraInfos [n];
					if (!paraInfo.IsOut)
					{
						ilGen.Emit (OpCodes.Ldarg, (short) argi);
					}
					else
					{
						// Ists an out method:
						// This really only works with builtin types.
						// User value types will never be found be that search, because their base
						// type is not a value type (legal alias for System.ValueType).
						// Therefore we captures all builtin types that support to create a reference type
						// with an & at the end of the name.
						// The local is declared with the type name stripped of the &.
						string typeName = Util.CanonicalFullName (paraInfo.ParameterType);

						int ampIndex = typeName.IndexOf ('&');
						if (ampIndex > 0)
						{
							typeName = typeName.Substring (0, ampIndex);
						}
						Type locType = Type.GetType (typeName);
						ilGen.DeclareLocal (locType);
						ilGen.Emit (OpCodes.Ldloca_S, (byte) localNo++);
					}
				}
				else
				{
					ilGen.Emit (OpCodes.Ldarg, (short) argi);
				}
				argi ++;
			}
			
			// Call the original method.
			if (origMethod is MethodInfo)
			{
				MethodInfo origMethodInfo = (MethodInfo) origMethod;
				MethodInfo genMethodInfo 
					= this.genAssembly.GetGeneratedMethod (origMethodInfo);
				if (genMethodInfo !=  null)
				{
					origMethodInfo = genMethodInfo;
				}
				ilGen.Emit (callOpCode, origMethodInfo);
			}
			else
			{ // speical case for ConstructorInfo and built in value types:
				ConstructorInfo origConstructor 
					= this.genAssembly.GetGeneratedConstructor ((ConstructorInfo) origMethod);
				ilGen.Emit (callOpCode, origConstructor);
			}

			// Store updated user value type fields back.
			argi = 0;
			localNo = 0;
			for (int n=0; n < nofParams + startP; n++)
			{
				if (vtc.ArgumentNumbers.Contains (n))
				{
					Type argType = vtc.ArgumentType (n);
					ParameterInfo [] paraInfos = origMethod.GetParameters();
					ParameterInfo paraInfo = paraInfos [n - startP];
					if (paraInfo.IsOut)
					{
						ilGen.Emit (OpCodes.Ldarg, (short) argi);
						argi ++;
						if (argType.IsValueType)
						{
							ilGen.Emit (OpCodes.Ldobj, argType);
						}
						ilGen.Emit (OpCodes.Ldloc, (short) localNo++);
						argi ++;
						IType genIType = this.genAssembly.GetGeneratedTypeByType (argType);
						MethodInfo settMeth;
						if (genIType == null)
						{
							settMeth = argType.GetMethod (
								"OpenAccessEnhancedSet" + vtc.FieldName(n), 
								BindingFlags.Public | BindingFlags.NonPublic 
								| BindingFlags.Static | BindingFlags.Instance);
						}
						else
						{
							settMeth = genIType.GetSetMethod (vtc.FieldName (n)).GetMethodBuilder ();
						}
						ilGen.Emit (OpCodes.Call, settMeth);
					}
					else
					{
						argi += 2;
					}
				}
				else
				{
					argi ++;
				}
			}
			ilGen.Emit (OpCodes.Ret);
		}

		/// <summary>
		/// Example: an instance call to M(int a, int b) with only argument 1 tracked yields [decl,
		/// ownerType, int, int]. The owner type is inserted before each tracked argument.
		/// </summary>
		private Type[] MakeWrapperArgs (Type [] origArgs, VTContext vtc, bool instanceCall, Type methodDeclType)
		{
			ArrayList argNos = vtc.ArgumentNumbers;
			int nofArgs = origArgs.Length + argNos.Count;
			if (instanceCall)
			{
				nofArgs ++;
			}
			
			Type[] wrapArgs = new Type[nofArgs];
			int outp = 0;
			int startP = 0;
			if (instanceCall)
			{
				wrapArgs [outp++] = methodDeclType;
				startP = 1;
			}
			for (int n=0; n < origArgs.Length; n++)
			{
				if (argNos.Contains (n + startP))
				{
					Type argType = vtc.ArgumentType (n + startP);
					if (argType.IsValueType)
					{
						wrapArgs [outp++] = GetReferenceType (vtc.OrigArgumentType (n + startP));
					}
					else
					{
						wrapArgs [outp++] = argType;
					}
				}
				wrapArgs [outp++] = origArgs [n];
			}
			return wrapArgs;
		}

		/// <summary>
		/// Parameter layout is (owner, ref value, original args...). Argument 0 is the owner and
		/// argument 1 is the address of the built-in value.
		/// </summary>
		private void EmitBuiltInWrapperMethodBody (GeneratedMethod wrapperMethod, 
			MethodBase origMethod, VTContext vtc, OpCode callOpCode)
		{
			ILGenerator ilGen = wrapperMethod.GetILGenerator();
			int nofParams = origMethod.GetParameters().Length; // Number of parameters 
		
			// Load the preread method
			Type pcHelperType = typeof (OpenAccess.RT.PCHelper);
			System.Reflection.MethodInfo preReadMethod 
				= pcHelperType.GetMethod ("PreRead");
			System.Reflection.MethodInfo preWriteMethod 
				= pcHelperType.GetMethod ("PreWrite");

			if (origMethod is MethodInfo)
			{
				// Only methods assign their new value back to the base class
				// Constructors are not allowed to do that.
				ilGen.Emit (OpCodes.Ldarg, (short) 0);
				
				// Handle the case of built in value types:
				if (vtc.pcOwnerType.IsValueType)
				{
					ilGen.Emit (OpCodes.Ldobj, vtc.pcOwnerType);
					ilGen.Emit (OpCodes.Box, vtc.pcOwnerType);
				}
				ilGen.Emit (OpCodes.Ldstr, vtc.FieldName(0));
				ilGen.Emit (OpCodes.Call, preReadMethod);
			}
			
			// Set arguments
			
			// prepare and load instance parameter
			int argi = 1;
			// For a constructor the value is built in local 0 and then passed to the setter. A
			// method instead runs on the field address passed as argument 1.
			if (origMethod is ConstructorInfo)
			{
				ilGen.DeclareLocal (origMethod.DeclaringType);
				ilGen.Emit (OpCodes.Ldloca_S, (byte) 0);
			}
			else
			{
				ilGen.Emit (OpCodes.Ldarg, (short) argi);
			}
			argi ++;
			
			// load real parameters
			for (int n=0; n < nofParams; n++)
			{
				ilGen.Emit (OpCodes.Ldarg, (short) argi ++);
			}
			
			// Call the original method.
			if (origMethod is MethodInfo)
			{
				MethodInfo origMethodInfo = (MethodInfo) origMethod;
				MethodInfo genMethodInfo 
					= this.genAssembly.GetGeneratedMethod (origMethodInfo);
				if (genMethodInfo !=  null)
				{
					origMethodInfo = genMethodInfo;
				}
				ilGen.Emit (callOpCode, origMethodInfo);
			}
			else
			{ 
				// speical case for ConstructorInfo and built in value types:
				ConstructorInfo origConstructor 
					= this.genAssembly.GetGeneratedConstructor ((ConstructorInfo) origMethod);
				ilGen.Emit (callOpCode, origConstructor);

				// set value back to object:
				// load "this"
				ilGen.Emit (OpCodes.Ldarg, (short) 0);
				ilGen.Emit (OpCodes.Ldloc_0);
				IType genIType = this.genAssembly.GetGeneratedTypeByType(vtc.pcOwnerType);
				MethodInfo settMeth;
				if (genIType == null)
				{
					settMeth = vtc.pcOwnerType.GetMethod (
						"OpenAccessEnhancedSet" + vtc.FieldName(0), 
						BindingFlags.Public | BindingFlags.NonPublic 
						| BindingFlags.Static | BindingFlags.Instance);
				}
				else
				{
					settMeth = genIType.GetSetMethod (vtc.FieldName (0)).GetMethodBuilder();
				}
				ilGen.Emit (OpCodes.Call, settMeth);
			}
			
			// return value
			ilGen.Emit (OpCodes.Ret);
		}

		private Type[] MakeBuiltInWrapperArgs (Type [] origArgs, VTContext vtc, Type methodDeclType, Type alternativeType)
		{
			// Two extra leading slots: the owner and the by-ref built-in value.
			int nofArgs = origArgs.Length + 2;
		
			Type[] wrapArgs = new Type[nofArgs];
			int outp = 0;
			if (vtc.pcOwnerType.IsValueType)
			{
				wrapArgs [outp++] = this.GetReferenceType (vtc.pcOriginalOwnerType);
			}
			else
			{
				wrapArgs [outp++] = vtc.pcOwnerType;
			}
			if (alternativeType == null)
				wrapArgs [outp++] = Type.GetType (methodDeclType.FullName + "&", true) ;
			else
				wrapArgs [outp++] = Type.GetType (alternativeType.FullName + "&", true) ;
			
			for (int n=0; n < origArgs.Length; n++)
			{
				wrapArgs [outp++] = origArgs [n];
			}
			return wrapArgs;
		}

		/// <summary>
		/// Looks up the by-ref type in the type's own assembly and prefers a builder type, so that
		/// signatures match types still under construction.
		/// </summary>
		private Type GetReferenceType (Type forType)
		{
			Type sysRefType = forType.Assembly.GetType(forType.FullName + "&", true);
			Type builderRefType = genAssembly.GetBuilderByType (sysRefType);
			if (builderRefType != null)
			{
				return builderRefType;
			}
			else
			{
				return sysRefType;
			}
		}

		/// <summary>
		/// Only these exact types are tracked. Other primitives such as bool, float, double and
		/// TimeSpan are not matched.
		/// </summary>
		private static bool IsBuiltInValueType (Type type)
		{
			if (type == null)
				return false;
			if (type.Equals (typeof (DateTime))
				|| type.Equals (typeof (Guid))
				|| type.Equals (typeof (decimal))
				|| type.Equals (typeof (char))
				|| type.Equals (typeof (byte))
				|| type.Equals (typeof (sbyte))
				|| type.Equals (typeof (short))
				|| type.Equals (typeof (int))
				|| type.Equals (typeof (long))
				|| type.Equals (typeof (ushort))
				|| type.Equals (typeof (uint))
				|| type.Equals (typeof (ulong)))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// True only for a plain call to a method declared on a built-in value type, which is the
		/// case a wrapper over the field address can handle. callvirt does not qualify.
		/// </summary>
		private static bool IsBuiltInTypeCall (Instruction instr)
		{
			OpCode opCode = instr.Code;
			Object operand = instr.Operand;

			if (opCode.Equals(OpCodes.Call))
			{
				MethodBase method = (MethodBase) operand;
				Type declType = method.DeclaringType;
				if (declType != null)
				{
					if (IsBuiltInValueType(declType))
					{
						return true;
					}
				}
			}
			return false;
		}

		//
		// Used to find the consuming instruction of a value type. This consuming
		// instruction must be of type call or initobj and CANNOT be a branch instruction
		// A value type instance is pushed on the stack by:
		// - pushing an address (ldloca)
		// - loading the newobj.
		// These are mostly high level languages like C#. The instance will be consumed
		// because usually high level languages supply initobj or constructor calls the 
		// assign the "new" value-type variable.
		//
		private Instruction GetConsumingInstruction (
			int startInstrIndex,
			ref int argNo)
		{
			// Top = 1 because after the LdFld a VALUE_TYPE is
			// loaded on the evalution stack
			int top = 1;
			Instruction instr = null;

			// Stack depth is simulated linearly from the ldflda. Pops are applied before pushes,
			// so the instruction that brings the depth to zero or below consumed the address. The
			// overshoot gives its argument position: depth 1 minus 3 pops is -2, so argNo is 2.
			for (int i = startInstrIndex; (i < this.instructions.Length && instr == null); 
				i++)
			{
				// don't track instructions with alternative flow control
				OpCode opCode = instructions [i].Code;
				// Linear simulation is only valid without jumps, so any branch before the consumer
				// aborts the enhancement.
				if (opCode.FlowControl == FlowControl.Branch
					|| opCode.FlowControl == FlowControl.Cond_Branch)
				{
					int offset = instructions [ i ].Offset;
					string txt = "Internal error: Cannot track changes for branch (offset " 
						+ offset + ").";
					EnhancerError error 
						= new EnhancerError(null, txt, -1, this.generatedType.FullName, 
						this.methodName, null, null, EnhancerError.MSGTYPE.TYPE_ERROR);
					this.errors.AddLocation (error, offset);
					throw new EnhancerException (error);
				}
				
				top += this.GetStackPopOffset (instructions[i]);
				if (top <= 0)
				{
					// found the consuming instruction
					instr = instructions[i];
					argNo = -top;
				}
				// add what the instruction loads on the evaluation stack:
				top += this.GetStackPushOffset (instructions[i]);
			}
			return instr;
		}

		private int GetStackPopOffset (Instruction instr)
		{
			OpCode opcode = instr.Code;

			switch (opcode.StackBehaviourPop)
			{
				case StackBehaviour.Pop0:
					return 0;
				
				case StackBehaviour.Pop1:
				case StackBehaviour.Popi:
				case StackBehaviour.Popref:
					// 1 argument
					return -1;
				
				case StackBehaviour.Pop1_pop1:
				case StackBehaviour.Popi_pop1:
				case StackBehaviour.Popi_popi:
				case StackBehaviour.Popi_popi8:
				case StackBehaviour.Popi_popr4:
				case StackBehaviour.Popi_popr8:
				case StackBehaviour.Popref_pop1:
				case StackBehaviour.Popref_popi:
					// 2 arguments
					return -2;

				case StackBehaviour.Popi_popi_popi:
				case StackBehaviour.Popref_popi_popi:
				case StackBehaviour.Popref_popi_popi8:
				case StackBehaviour.Popref_popi_popr4:
				case StackBehaviour.Popref_popi_popr8:
				case StackBehaviour.Popref_popi_popref:
					return -3;

				
				// For newobj, "this" is not on the stack, so only the parameters are popped.
				case StackBehaviour.Varpop:
				{
					int argum = 0;
					
					object operand = instr.Operand;
					if (operand != null)
					{
						// Check if a method is the operand.
						// Add instance ref
						if (operand is MethodBase)
						{
							MethodBase meth = (MethodBase) operand;

							if (!meth.IsStatic)
							{
								if (!instr.Code.Equals (OpCodes.Newobj))
								{
									argum--;
								}
							}
							argum-= meth.GetParameters().Length;
						}
						// Constructorcalls remove their parameters from the stack if they 
						// are called.
						else if (operand is ConstructorInfo)
						{
							ConstructorInfo consr = (ConstructorInfo) operand;
							argum-= consr.GetParameters().Length;
						}
						else
						{
							object[] p = new object[4];
							p[0] = "Unexpected operand: ";
							p[1] = instr.Code;
							p[2] = " ";
							p[3] = operand;
							throw new FatalEnhancerException(string.Concat(p));
						}
					}
					else
					{
						throw new FatalEnhancerException ("Unexpected: StackBehaviour.Varpop without operand: " + instr.Code);
					}
					return argum;
				}
				
				default:
					throw new FatalEnhancerException("Internal error: Unknown StackBehaviourPop" 
						+ opcode.StackBehaviourPop);
			}
		}

		private int GetStackPushOffset (Instruction instr)
		{
			OpCode opcode = instr.Code;

			switch (opcode.StackBehaviourPush)
			{
				case StackBehaviour.Push0:
					return 0;
		
				case StackBehaviour.Push1:
				case StackBehaviour.Pushi:
				case StackBehaviour.Pushi8:
				case StackBehaviour.Pushr4:
				case StackBehaviour.Pushr8:
				case StackBehaviour.Pushref:
					return 1;
		
				case StackBehaviour.Push1_push1:
					return 2;
		
				// Calls push a result only for non-void returns. A constructor operand pushes only
				// under newobj.
				case StackBehaviour.Varpush:
				{
					int retStack = 0;
					object operand = instr.Operand;
					if (operand != null)
					{
						if (operand is MethodInfo)
						{
							MethodInfo meth = (MethodInfo) operand;
							// Non void musct have a "return value" on the stack
							if (meth.ReturnType != null
								&& (!meth.ReturnType.Equals (typeof (void))))
							{
								retStack ++;
							}
						}
						else if (operand is ConstructorInfo)
						{
							// Only newobj pushes the created instance.
							if (instr.Code.Equals (OpCodes.Newobj))
							{
								retStack ++;
							}
						}
						else
						{
							object[] p = new object[4];
							p[0] = "Unexpected operand: ";
							p[1] = instr.Code;
							p[2] = " ";
							p[3] = operand;
							throw new FatalEnhancerException(string.Concat(p));
						}
					}
					else
					{
						throw new FatalEnhancerException ("Unexpected: StackBehaviour.Varpush without operand: "
							+ instr.Code);
					}
					return retStack;
				}

				default:
					throw new FatalEnhancerException("Internal error: Illegal StackBehaviourPush" 
						+ opcode.StackBehaviourPush);
			}
		}
	}

	/// <summary>
	/// Collects, per consuming instruction, the tracked argument positions and their field names
	/// and types. Position 0 holds the field name for the initobj and built-in-call path.
	/// </summary>
	internal class VTContext
	{
		private	int		consumingOffset;
		private Hashtable	fieldNames = new Hashtable();

		// I need the generated types of the instances
		// because of the case that no wrapper methods
		// can be written. I.e. 
		//
		// ldloca        V_0                        (00000376)
		// initobj      System.TimeSpan         (0000037B)
		// 
		// initobj can normally not be wrapped with a wrapper method.
		private Hashtable	argumentTypes = new Hashtable();

		// I need to know the original types to because if methods flip
		// around the references the persistent capable base class will not
		// find the exact match necessary for assigning the local instance.
		// E.g. invocation.GetArguments stores a new reference in the persistent
		// capable base class and the original local type (i.e. object [] is replaced
		// later after the wrapped method call.
		private Hashtable	origArgumentTypes = new Hashtable();

		// set if it is an instance method of a user value type
		public Type		pcOwnerType = null;
		internal string fldNameAtLdflda;
		public Type pcOriginalOwnerType;

		internal VTContext(int offsetOfConsumingInstr, string fldName)
		{
			this.consumingOffset = offsetOfConsumingInstr;
			this.argumentNumbers = new ArrayList();
			this.fldNameAtLdflda = fldName;
		}

		internal void AddFieldName (int argNo, string newFieldName)
		{
			this.fieldNames [argNo] = newFieldName;
		}

		internal void AddArgumentNumber (int newArgNo, Type argType, Type origArgType)
		{
			this.argumentNumbers.Add (newArgNo);
			this.argumentTypes [newArgNo] = argType;
			this.origArgumentTypes [newArgNo] = origArgType;
		}

		internal string FieldName (int i)
		{
			return (string) this.fieldNames[i];
		}

		private ArrayList	argumentNumbers;

		internal ArrayList ArgumentNumbers
		{
			get 
			{
				return this.argumentNumbers;
			}
		}

		internal Type ArgumentType (int argNo)
		{
			return (Type) this.argumentTypes [argNo];
		}

		internal Type OrigArgumentType (int argNo)
		{
			return (Type) this.origArgumentTypes [argNo];
		}

		internal int ConsumingOffset
		{
			get
			{
				return this.consumingOffset;
			}
		}
		
		private Type callvirtAlternativeType;

		/// <summary>
		/// The getter always returns null regardless of what was set.
		/// </summary>
		internal Type CallvirtAlternativeType
		{
			get
			{
				return null;
			}
			set
			{
				this.callvirtAlternativeType = value;
			}
		}
	}
}
