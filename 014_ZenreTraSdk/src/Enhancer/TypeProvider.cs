using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Reflection;


using ZenreTra.Sdk.Reflector;



namespace ZenreTra.Sdk.Enhancer {
	// {809C652E-7396-11D2-9771-00A0C9B4D50C}
	[ComImport]
	[Guid("809C652E-7396-11D2-9771-00A0C9B4D50C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMetaDataDispenser {
		/// <summary>
		/// Placeholder slots keep the vtable order of the COM interface; removing or reordering
		/// them would shift OpenScope to the wrong slot.
		/// </summary>
		void DefineScope_Placeholder();

		/// <summary>
		/// Opens metadata for the file named by szScope and returns the interface requested by riid
		/// as a raw pointer that the caller must release.
		/// </summary>
		void OpenScope(
			[In, MarshalAs(UnmanagedType.LPWStr)]
			string szScope,
			[In]
			int dwOpenFlags,
			[In]
			ref Guid riid,
			[Out]
			out IntPtr punk);


		/// <summary>
		/// Kept only to hold its vtable slot after OpenScope.
		/// </summary>
		void OpenScopeOnMemory_Placeholder();
	}
	/// <summary>
	/// Lookup surface over a type being rewritten, covering members, persistence status and
	/// generated setters.
	/// </summary>
	internal interface IType {
		/// <summary>
		/// Returns the MethodInfo object with specified paramters
		/// </summary>        
		MethodInfo GetMethod(string name, Type[] parameterTypes);

		/// <summary>
		/// Returns the ConstructorInfo object with specified parameters.
		/// </summary>        
		ConstructorInfo GetCtor(Type[] paramTypes);

		/// <summary>
		/// Returns the FieldInfo object for the specified field
		/// </summary>
		FieldInfo GetField(string name);

		/// <summary>
		/// Returns the FieldInfo object for the specified persistent field.
		/// It will search all the super types recursively for the field
		/// </summary>
		FieldInfo GetPersistentFieldRecursive(string name);

		/// <summary>
		/// Returns the fully qualified name of the type
		/// </summary>
		string FullName { get; }

		/// <summary>
		/// Returns the System.Type object represented by the type 
		/// </summary>
		Type SystemType { get; }

		/// <summary>
		/// Returns true iff the type is using AppIds
		/// </summary>
		bool UseAppId { get; }

		/// <summary>
		/// Returns the type for the AppId class if UseAppId is true
		/// </summary>
		Type AppIdType { get; }

		/// <summary>
		/// Get the constructor based on specified parameters
		/// </summary>        
		ConstructorInfo GetConstructor(MethodAttributes attributes, Type[] parameterTypes);

		/// <summary>
		/// Returns the generated setter method for the given field
		/// </summary>        
		GeneratedMethod GetSetMethod(string fieldName);

		/// <summary>
		/// Returns true if the type is Persistent and false otherwise
		/// </summary>
		bool IsPersistent { get; }

		/// <summary>
		/// Returns true if the type is Embedded and false otherwise
		/// </summary>
		bool IsEmbedded { get; }

		/// <summary>
		/// Returns the super type of this type
		/// </summary>
		IType SuperType { get; }

		/// <summary>
		/// Returns the implemented interfaces for this type
		/// </summary>
		Type[] GetInterfaces();
	}
}
