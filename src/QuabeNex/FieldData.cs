/*
 * Describes table columns: a field's name, encryption type and default value, with KeyFieldData
 * marking the primary key, and RowFunctionData naming a function computed from a row.
 */
using System;

using TaldaRix;

namespace QuabeNex
{

	public class FieldData
	{

		public string name {get; set;}
		public EncryptType encryptType {get; set;}
		public TaldaRix.JSONValue defaultValue {get; set;}
		/// <summary>
		/// Only KeyFieldData sets this, so a plain FieldData leaves it false.
		/// </summary>
		public bool isPrimaryKey {get; protected set;}

		public FieldData(string tName, EncryptType tEncryptType, TaldaRix.JSONValue tDefaultValue)
		{
			name = tName;
			encryptType = tEncryptType;
			defaultValue = tDefaultValue;
		}

	}

	public class KeyFieldData : FieldData
	{

		public KeyFieldData(string tName, EncryptType tEncryptType, TaldaRix.JSONValue tDefaultValue) : base(tName, tEncryptType, tDefaultValue)
		{
			isPrimaryKey = true;
		}

	}

	public class RowFunctionData
	{

		public string name {get; set;}
		public Func<DBRow, TaldaRix.JSONValue, TaldaRix.JSONValue> function {get; set;}

		public RowFunctionData(string tName, Func<DBRow, TaldaRix.JSONValue, TaldaRix.JSONValue> tFunc)
		{
			name = tName;
			function = tFunc;
		}

	}
}
