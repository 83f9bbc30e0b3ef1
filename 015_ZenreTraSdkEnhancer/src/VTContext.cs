/*
 * Holds what was gathered about one detected instruction pattern: the offset of the consuming
 * instruction, the field name seen at ldflda, and details for each argument. Argument numbers are
 * kept in insertion order in a list, while their types, original types and field names are looked
 * up by argument number in hashtables.
 */
using System;
using System.Collections;

namespace ZenreTra.Sdk.Enhancer {

	/// <summary>
	/// internal class to store information about a detected instruction pattern.
	/// </summary>
	internal class VTContext
	{
		private int consumingOffset;
		
		/// <summary>field name of an instance variable declared by PC a VT class</summary>
		private Hashtable fieldNames  = new Hashtable();
		/// <summary>The type of the VT argument</summary>
		private Hashtable argumentTypes = new Hashtable();
		private Hashtable origArgumentTypes = new Hashtable();
		/// <summary>
		/// Adding the same argument number twice lists it twice, but its type entries are
		/// overwritten.
		/// </summary>
		private ArrayList argumentNumbers;
		private Type callvirtAlternativeType;
		internal string fldNameAtLdflda;
		public Type pcOwnerType;
		public Type pcOriginalOwnerType;

		
		internal VTContext(int offsetOfConsumingInstr, string fldName)
		{
			consumingOffset = offsetOfConsumingInstr;
	        argumentNumbers = new ArrayList();
			fldNameAtLdflda = fldName;
		}
		        
		internal void AddFieldName(int argNo, String newFieldName)
		{
			fieldNames[argNo] = newFieldName;
		}

		internal void AddArgumentNumber(int newArgNo, Type argType, Type origArgType)
		{
			argumentNumbers.Add(newArgNo);
			argumentTypes[newArgNo] = argType;
			origArgumentTypes[newArgNo] = origArgType;
		}

		internal String FieldName (int i)
		{
			// Yields null when no field name was added for this argument number.
			return (String) fieldNames[i];
		}
	
		internal ArrayList ArgumentNumbers
		{
			get { return argumentNumbers; }
		}

		internal Type ArgumentType(int argNo)
		{
			// Yields null for an argument number never passed to AddArgumentNumber.
			return (Type) argumentTypes[argNo];
		}

		internal Type OrigArgumentType(int argNo)
		{
			return (Type) origArgumentTypes[argNo];
		}

		internal int ConsumingOffset
		{ 
			get { return consumingOffset; }
		}

		internal Type CallvirtAlternativeType
		{
			get { return callvirtAlternativeType; }
			set { callvirtAlternativeType = value; }
		}
	}
}
