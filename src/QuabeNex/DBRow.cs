using System;
using System.Collections.Generic;

using TaldaRix;

namespace QuabeNex
{

	public class DBRow
	{

		private static DBRow _nullRow = null;

		private DBTable _table;
		private string _parentName;
		private bool _isNotInServer;

		// Every field and extra key this row holds. A row made by its table gets the table's fields
		// first, so getJson writes them before any extra keys of the loaded data.
		private Dictionary<string, DBValue> _values = new Dictionary<string, DBValue>();

		public DBRow(DBTable tTable)
		{
			_table = tTable;
			_parentName = string.Empty;
			_isNotInServer = true;
		}

		/// <summary>
		/// The shared "not found" row. Lookups return this same instance, so callers compare with ==.
		/// It has no table, so every field reads as a None value.
		/// </summary>
		public static DBRow getNullRow()
		{
			if (_nullRow == null)
			{
				_nullRow = new DBRow(null);
			}
			return _nullRow;
		}

		/// <summary>
		/// Returns the field's DBValue, the same object on every call, so setting it changes the row.
		/// A name the row does not hold yet is created on first access: with the field's default when
		/// the table defines the field, as a row function's result when the table has a function of
		/// that name, and as a None value otherwise.
		/// </summary>
		public DBValue this[string tField]
		{
			get
			{
				if (!_values.ContainsKey(tField) && _table != null && !_table.fieldsInfo.ContainsKey(tField) && _table.hasRowFunction(tField))
				{
					return callFunction(tField);
				}

				return getValue(tField);
			}
		}

		public DBValue this[RowFunctionData tFunction]
		{
			get
			{
				return callFunction(tFunction.name);
			}
		}

		private DBValue getValue(string tField)
		{
			DBValue tValue;
			if (_values.TryGetValue(tField, out tValue))
			{
				return tValue;
			}

			tValue = new DBValue(this);
			setDefault(tValue, tField);
			_values[tField] = tValue;
			return tValue;
		}

		private DBValue callFunction(string tName)
		{
			DBValue retValue = new DBValue(this);
			if (_table != null)
			{
				TaldaRix.JSONValue result = _table.function(tName, new TaldaRix.JSONValue(JSONValueType.None), this);
				if (result != null)
				{
					retValue.AsObject = result;
				}
			}
			return retValue;
		}

		private void setDefault(DBValue tValue, string tField)
		{
			FieldData tFieldData = null;
			if (_table != null)
			{
				_table.fieldsInfo.TryGetValue(tField, out tFieldData);
			}

			if (tFieldData == null)
			{
				tValue.setEncryptType(EncryptType.NONE);
				tValue.AsObject = new TaldaRix.JSONValue(JSONValueType.None);
				return;
			}

			tValue.setEncryptType(tFieldData.encryptType);
			if (tFieldData.defaultValue == null)
			{
				tValue.AsObject = new TaldaRix.JSONValue(JSONValueType.None);
			}
			else
			{
				// A copy, so rows never share (and change) the field's default instance.
				tValue.AsObject = tFieldData.defaultValue.copy();
			}
		}

		/// <summary>
		/// Resets every field of the table to its default, drops keys the table does not define, then
		/// sets each key of tDict. A null tDict leaves the defaults only. DBValues of table fields
		/// stay the same objects.
		/// </summary>
		public void setByJson(TaldaRix.JSONValue tDict)
		{
			List<string> extraKeys = new List<string>();
			foreach (string key in _values.Keys)
			{
				if (_table == null || !_table.fieldsInfo.ContainsKey(key))
				{
					extraKeys.Add(key);
				}
			}
			foreach (string key in extraKeys)
			{
				_values.Remove(key);
			}

			if (_table != null)
			{
				foreach (string key in _table.fieldsInfo.Keys)
				{
					setDefault(getValue(key), key);
				}
			}

			updateByJson(tDict);
		}

		/// <summary>
		/// Sets only the keys tDict holds. Values are copied, so the row and tDict share no nodes.
		/// </summary>
		public void updateByJson(TaldaRix.JSONValue tDict)
		{
			if (tDict == null)
			{
				return;
			}

			foreach (string key in new List<string>(tDict.Keys))
			{
				TaldaRix.JSONValue tValue = tDict.AsDictionary[key];
				if (tValue == null)
				{
					tValue = new TaldaRix.JSONValue(JSONValueType.None);
				}
				getValue(key).AsObject = tValue.copy();
			}
		}

		/// <summary>
		/// A Dict of every field and extra key the row holds, as copies of the stored values.
		/// </summary>
		public TaldaRix.JSONValue getJson()
		{
			TaldaRix.JSONValue retValue = new TaldaRix.JSONValue(JSONValueType.Dict);

			if (_table != null)
			{
				foreach (string key in _table.fieldsInfo.Keys)
				{
					getValue(key);
				}
			}

			foreach (KeyValuePair<string, DBValue> pair in _values)
			{
				retValue[pair.Key] = pair.Value.AsObject.copy();
			}

			return retValue;
		}

		public void setParent(string tTableName)
		{
			_parentName = tTableName;
		}

		public string getParent()
		{
			return _parentName;
		}

		public void setNotInServer(bool tIsNotInServer)
		{
			_isNotInServer = tIsNotInServer;
		}

		public bool isNotInServer()
		{
			return _isNotInServer;
		}

		/// <summary>
		/// Calls the table's listeners registered for this row's key value.
		/// </summary>
		public void callUpdateNotify()
		{
			if (_table == null || _table.getKeyField() == string.Empty)
			{
				return;
			}

			_table.callUpdateNotify(getValue(_table.getKeyField()).AsString, this);
		}

	}
}
