using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using System.Runtime.InteropServices;

namespace ZenreTra.Sdk.Reflector
{
	/// <summary>
	/// Reads what reflection does not show of a loaded module: the stored custom attributes with
	/// their encoded arguments, marshalling, native imports, explicit overrides, field data and
	/// the decoded IL of method bodies. The metadata tables are read with System.Reflection.Metadata
	/// from the module's file; tokens are resolved against the loaded module.
	/// </summary>
	public sealed class ModuleReader
	{
		private static OpCode[] oneByteOpCodes = new OpCode[0x100];
		private static OpCode[] twoByteOpCodes = new OpCode[0x100];

		private Module module;
		private PEReader peReader;
		private MetadataReader metadata;

		static ModuleReader()
		{
			foreach (FieldInfo field in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				OpCode code = (OpCode) field.GetValue(null);
				ushort value = (ushort) code.Value;
				if (code.Size == 1)
					oneByteOpCodes[value] = code;
				else
					twoByteOpCodes[value & 0xFF] = code;
			}
		}

		/// <summary>
		/// Assemblies the module refers to are found by the runtime while tokens are resolved,
		/// through the resolve handler the assembly provider installs for the run.
		/// </summary>
		public ModuleReader(Module module, IAssemblyProvider assemblyProvider)
		{
			this.module = module;
			// The image is read whole, so the file is not held open while the enhancer replaces it.
			byte[] image = File.ReadAllBytes(module.FullyQualifiedName);
			peReader = new PEReader(new MemoryStream(image));
			metadata = peReader.GetMetadataReader();
		}

		public PEFileKinds PEFileKinds
		{
			get
			{
				PEHeaders headers = peReader.PEHeaders;
				if (headers.IsDll)
					return PEFileKinds.Dll;
				if (headers.PEHeader.Subsystem == Subsystem.WindowsGui)
					return PEFileKinds.WindowApplication;
				return PEFileKinds.ConsoleApplication;
			}
		}

		#region Custom attributes

		public CustomAttributeInfo[] GetCustomAttributesForAssembly()
		{
			return ReadCustomAttributes(EntityHandle.AssemblyDefinition);
		}

		public CustomAttributeInfo[] GetCustomAttributesForModule()
		{
			return ReadCustomAttributes(EntityHandle.ModuleDefinition);
		}

		/// <summary>
		/// Types, fields, methods, constructors, properties and events.
		/// </summary>
		public CustomAttributeInfo[] GetCustomAttributes(MemberInfo member)
		{
			return ReadCustomAttributes(MetadataTokens.EntityHandle(member.MetadataToken));
		}

		public CustomAttributeInfo[] GetCustomAttributes(ParameterInfo parameter)
		{
			ParameterHandle handle = FindParameter((MethodBase) parameter.Member, parameter.Position + 1);
			if (handle.IsNil)
				return new CustomAttributeInfo[0];
			return ReadCustomAttributes(handle);
		}

		private CustomAttributeInfo[] ReadCustomAttributes(EntityHandle parent)
		{
			ArrayList list = new ArrayList();
			foreach (CustomAttributeHandle handle in metadata.GetCustomAttributes(parent))
			{
				CustomAttribute attribute = metadata.GetCustomAttribute(handle);
				ConstructorInfo ctor = (ConstructorInfo) ResolveToken(MetadataTokens.GetToken(attribute.Constructor), null, null);
				list.Add(new CustomAttributeInfo(ctor, metadata.GetBlobBytes(attribute.Value)));
			}
			return (CustomAttributeInfo[]) list.ToArray(typeof(CustomAttributeInfo));
		}

		#endregion

		#region Marshalling, native imports, overrides, field data

		public bool GetMarshal(FieldInfo field, out UnmanagedType unmanagedType)
		{
			FieldDefinition definition = metadata.GetFieldDefinition((FieldDefinitionHandle) MetadataTokens.EntityHandle(field.MetadataToken));
			return ReadMarshal(definition.GetMarshallingDescriptor(), out unmanagedType);
		}

		/// <summary>
		/// The marshalling of the method's return value.
		/// </summary>
		public bool GetMarshal(MethodInfo method, out UnmanagedType unmanagedType)
		{
			return GetMarshal(FindParameter(method, 0), out unmanagedType);
		}

		public bool GetMarshal(ParameterInfo parameter, out UnmanagedType unmanagedType)
		{
			return GetMarshal(FindParameter((MethodBase) parameter.Member, parameter.Position + 1), out unmanagedType);
		}

		private bool GetMarshal(ParameterHandle handle, out UnmanagedType unmanagedType)
		{
			if (handle.IsNil)
			{
				unmanagedType = default(UnmanagedType);
				return false;
			}
			return ReadMarshal(metadata.GetParameter(handle).GetMarshallingDescriptor(), out unmanagedType);
		}

		/// <summary>
		/// The first byte of a marshalling descriptor is the native type, whose codes are those
		/// of UnmanagedType.
		/// </summary>
		private bool ReadMarshal(BlobHandle descriptor, out UnmanagedType unmanagedType)
		{
			if (descriptor.IsNil)
			{
				unmanagedType = default(UnmanagedType);
				return false;
			}
			unmanagedType = (UnmanagedType) metadata.GetBlobReader(descriptor).ReadByte();
			return true;
		}

		public PInvokeMethodInfo GetPInvokeMethodInfo(MethodInfo method)
		{
			MethodImport import = GetMethodDefinition(method).GetImport();
			string dllName = metadata.GetString(metadata.GetModuleReference(import.Module).Name);
			return new PInvokeMethodInfo(dllName, metadata.GetString(import.Name), (UInt16) import.Attributes);
		}

		/// <summary>
		/// The method that the given method explicitly overrides (an entry of its type's override
		/// table), or null.
		/// </summary>
		public MethodInfo GetMethodOverride(MethodInfo method)
		{
			if (method.DeclaringType == null)
				return null;
			TypeDefinition type = metadata.GetTypeDefinition((TypeDefinitionHandle) MetadataTokens.EntityHandle(method.DeclaringType.MetadataToken));
			foreach (MethodImplementationHandle handle in type.GetMethodImplementations())
			{
				MethodImplementation implementation = metadata.GetMethodImplementation(handle);
				if (MetadataTokens.GetToken(implementation.MethodBody) == method.MetadataToken)
					return ResolveToken(MetadataTokens.GetToken(implementation.MethodDeclaration), method.DeclaringType, method) as MethodInfo;
			}
			return null;
		}

		/// <summary>
		/// The initial value of a field mapped to data in the image, or null for other fields.
		/// </summary>
		public byte[] GetInitializedData(FieldInfo field)
		{
			if ((field.Attributes & FieldAttributes.HasFieldRVA) == 0)
				return null;
			FieldDefinition definition = metadata.GetFieldDefinition((FieldDefinitionHandle) MetadataTokens.EntityHandle(field.MetadataToken));
			int size = GetDataSize(field.FieldType);
			return peReader.GetSectionData(definition.GetRelativeVirtualAddress()).GetReader(0, size).ReadBytes(size);
		}

		private int GetDataSize(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
				case TypeCode.SByte:
				case TypeCode.Byte:
					return 1;
				case TypeCode.Char:
				case TypeCode.Int16:
				case TypeCode.UInt16:
					return 2;
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Single:
					return 4;
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Double:
					return 8;
			}
			// The data types the compilers make have no fields, only a declared size.
			if (type.Module == module)
			{
				TypeLayout layout = metadata.GetTypeDefinition((TypeDefinitionHandle) MetadataTokens.EntityHandle(type.MetadataToken)).GetLayout();
				if (layout.Size > 0)
					return layout.Size;
			}
			return Marshal.SizeOf(type);
		}

		private MethodDefinition GetMethodDefinition(MethodBase method)
		{
			return metadata.GetMethodDefinition((MethodDefinitionHandle) MetadataTokens.EntityHandle(method.MetadataToken));
		}

		/// <summary>
		/// The parameter row with the given sequence number (0 is the return value), or a nil
		/// handle when the method stores none for it.
		/// </summary>
		private ParameterHandle FindParameter(MethodBase method, int sequenceNumber)
		{
			foreach (ParameterHandle handle in GetMethodDefinition(method).GetParameters())
			{
				if (metadata.GetParameter(handle).SequenceNumber == sequenceNumber)
					return handle;
			}
			return default(ParameterHandle);
		}

		#endregion

		#region Method bodies

		/// <summary>
		/// Null for methods without IL (abstract, extern, native).
		/// </summary>
		public MethodBody GetMethodBody(MethodBase method)
		{
			System.Reflection.MethodBody body = method.GetMethodBody();
			if (body == null)
				return null;
			byte[] il = body.GetILAsByteArray();

			Type[] locals = new Type[body.LocalVariables.Count];
			foreach (LocalVariableInfo local in body.LocalVariables)
				locals[local.LocalIndex] = local.LocalType;

			ArrayList handlers = new ArrayList();
			foreach (ExceptionHandlingClause clause in body.ExceptionHandlingClauses)
			{
				switch (clause.Flags)
				{
					case ExceptionHandlingClauseOptions.Clause:
						handlers.Add(new ExceptionHandler(ExceptionHandlerType.Catch, clause.TryOffset, clause.TryLength, clause.HandlerOffset, clause.HandlerLength, clause.CatchType));
						break;
					case ExceptionHandlingClauseOptions.Filter:
						handlers.Add(new ExceptionHandler(ExceptionHandlerType.Filter, clause.TryOffset, clause.TryLength, clause.HandlerOffset, clause.HandlerLength, clause.FilterOffset));
						break;
					case ExceptionHandlingClauseOptions.Finally:
						handlers.Add(new ExceptionHandler(ExceptionHandlerType.Finally, clause.TryOffset, clause.TryLength, clause.HandlerOffset, clause.HandlerLength));
						break;
					default:
						handlers.Add(new ExceptionHandler(ExceptionHandlerType.Fault, clause.TryOffset, clause.TryLength, clause.HandlerOffset, clause.HandlerLength));
						break;
				}
			}

			return new MethodBody(method, il.Length, ReadInstructions(method, il), locals,
				(ExceptionHandler[]) handlers.ToArray(typeof(ExceptionHandler)));
		}

		/// <summary>
		/// Operands: branch targets as absolute offsets (int, int[] for switch), strings resolved,
		/// metadata tokens kept as int (Instruction.Operand resolves them), short local indexes as
		/// int, short argument indexes as the ParameterInfo (a byte for 'this'), long variable
		/// indexes as short, constants in their own type.
		/// </summary>
		private Instruction[] ReadInstructions(MethodBase method, byte[] il)
		{
			ArrayList instructions = new ArrayList();
			ParameterInfo[] parameters = method.GetParameters();
			int pos = 0;
			while (pos < il.Length)
			{
				int offset = pos;
				byte first = il[pos++];
				OpCode code = (first == 0xFE) ? twoByteOpCodes[il[pos++]] : oneByteOpCodes[first];

				int operandSize = GetOperandSize(code, il, pos);
				byte[] operandData = null;
				if (operandSize > 0)
				{
					operandData = new byte[operandSize];
					Array.Copy(il, pos, operandData, 0, operandSize);
				}
				int next = pos + operandSize;

				object operand = null;
				switch (code.OperandType)
				{
					case OperandType.ShortInlineBrTarget:
						operand = next + (sbyte) il[pos];
						break;
					case OperandType.InlineBrTarget:
						operand = next + BitConverter.ToInt32(il, pos);
						break;
					case OperandType.InlineSwitch:
						int[] targets = new int[BitConverter.ToInt32(il, pos)];
						for (int i = 0; i < targets.Length; i++)
							targets[i] = next + BitConverter.ToInt32(il, pos + 4 + 4 * i);
						operand = targets;
						break;
					case OperandType.ShortInlineI:
						if (code.Equals(OpCodes.Unaligned))
							operand = il[pos];
						else
							operand = (sbyte) il[pos];
						break;
					case OperandType.InlineI:
						operand = BitConverter.ToInt32(il, pos);
						break;
					case OperandType.InlineI8:
						operand = BitConverter.ToInt64(il, pos);
						break;
					case OperandType.ShortInlineR:
						operand = BitConverter.ToSingle(il, pos);
						break;
					case OperandType.InlineR:
						operand = BitConverter.ToDouble(il, pos);
						break;
					case OperandType.InlineString:
						operand = module.ResolveString(BitConverter.ToInt32(il, pos));
						break;
					case OperandType.ShortInlineVar:
						int index = il[pos];
						if (code.Equals(OpCodes.Ldarg_S) || code.Equals(OpCodes.Ldarga_S) || code.Equals(OpCodes.Starg_S))
						{
							// Argument 0 of an instance method is 'this', which has no ParameterInfo.
							int position = method.IsStatic ? index : index - 1;
							if (position >= 0 && position < parameters.Length)
								operand = parameters[position];
							else
								operand = (byte) index;
						}
						else
						{
							operand = index;
						}
						break;
					case OperandType.InlineVar:
						operand = BitConverter.ToInt16(il, pos);
						break;
					case OperandType.InlineField:
					case OperandType.InlineMethod:
					case OperandType.InlineSig:
					case OperandType.InlineTok:
					case OperandType.InlineType:
						operand = BitConverter.ToInt32(il, pos);
						break;
				}

				instructions.Add(new Instruction(this, method, offset, code, operand, operandData));
				pos = next;
			}
			return (Instruction[]) instructions.ToArray(typeof(Instruction));
		}

		private static int GetOperandSize(OpCode code, byte[] il, int pos)
		{
			switch (code.OperandType)
			{
				case OperandType.InlineNone:
					return 0;
				case OperandType.ShortInlineBrTarget:
				case OperandType.ShortInlineI:
				case OperandType.ShortInlineVar:
					return 1;
				case OperandType.InlineVar:
					return 2;
				case OperandType.InlineI8:
				case OperandType.InlineR:
					return 8;
				case OperandType.InlineSwitch:
					return 4 + 4 * BitConverter.ToInt32(il, pos);
				default:
					return 4;
			}
		}

		#endregion

		/// <summary>
		/// Resolves a metadata token of this module in the generic context of the given type and
		/// method: a Type, FieldInfo or MethodBase, or the signature bytes of a stand-alone
		/// signature.
		/// </summary>
		public object ResolveToken(int token, Type declaringType, MethodInfo method)
		{
			Type[] typeArguments = (declaringType != null && declaringType.IsGenericType) ? declaringType.GetGenericArguments() : null;
			Type[] methodArguments = (method != null && method.IsGenericMethod) ? method.GetGenericArguments() : null;
			try
			{
				if (MetadataTokens.EntityHandle(token).Kind == HandleKind.StandaloneSignature)
					return module.ResolveSignature(token);
				return module.ResolveMember(token, typeArguments, methodArguments);
			}
			catch (FileNotFoundException e)
			{
				throw new ModuleReaderException("Unable to find assembly reference " + e.FileName, e);
			}
		}
	}
}
