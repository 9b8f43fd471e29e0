/*
 * Holds one table row as named DBValue cells, each filled on first access with the field's
 * encryption type and a copy of its default. The string indexer falls back to the table's row
 * function when no stored value has that name. The RowFunctionData indexer evaluates that function
 * into a new value on every read. setByJson resets the row to the table's fields before applying a
 * dict, updateByJson overwrites only the given keys, and getJson copies every stored cell out.
 */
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

		private Dictionary<string, DBValue> _values = new Dictionary<string, DBValue>();

		public DBRow(DBTable tTable)
		{
			_table = tTable;
			_parentName = string.Empty;
			_isNotInServer = true;
		}

		/// <summary>
		/// The one shared "not found" row that callers compare with.
		/// </summary>
		public static DBRow getNullRow()
		{
			if (_nullRow == null)
			{
				_nullRow = new DBRow(null);
			}
			return _nullRow;
		}

		public DBValue this[string tField]
		{
			get
			{
				// A stored value wins over a row function of the same name, and a computed result
				// is never kept in _values.
				if (!_values.ContainsKey(tField) && _table != null && _table.hasRowFunction(tField))
				{
					return this[new RowFunctionData(tField, null)];
				}

				DBValue tValue;
				if (!_values.TryGetValue(tField, out tValue))
				{
					tValue = new DBValue(this);
					FieldData tFieldData;
					if (_table != null && _table.fieldsInfo.TryGetValue(tField, out tFieldData))
					{
						tValue.setEncryptType(tFieldData.encryptType);
						if (tFieldData.defaultValue != null)
						{
							tValue.AsObject = tFieldData.defaultValue.copy();
						}
					}
					// A field unknown to the table is also stored once read, so it later shows up
					// in getJson.
					_values[tField] = tValue;
				}
				return tValue;
			}
		}

		public DBValue this[RowFunctionData tFunction]
		{
			get
			{
				DBValue retValue = new DBValue(this);
				retValue.AsObject = _table.function(tFunction.name, new TaldaRix.JSONValue(JSONValueType.None), this);
				return retValue;
			}
		}

		public void setByJson(TaldaRix.JSONValue tDict)
		{
			_values.Clear();
			// Reading each declared field recreates it with its default, so a field missing from
			// the dict stays at its default.
			foreach (string key in _table.fieldsInfo.Keys)
			{
				DBValue tValue = this[key];
			}
			updateByJson(tDict);
		}

		public void updateByJson(TaldaRix.JSONValue tDict)
		{
			if (tDict == null)
			{
				return;
			}

			foreach (string key in tDict.Keys)
			{
				this[key].AsObject = tDict.AsDictionary[key].copy();
			}
		}

		public TaldaRix.JSONValue getJson()
		{
			TaldaRix.JSONValue retValue = new TaldaRix.JSONValue(JSONValueType.Dict);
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

		public void setNotInServer(bool tIsNotInServer)
		{
			_isNotInServer = tIsNotInServer;
		}

		public bool isNotInServer()
		{
			return _isNotInServer;
		}

		public void callUpdateNotify()
		{
			_table.callUpdateNotify(this[_table.getKeyField()].AsString, this);
		}

	}
}
