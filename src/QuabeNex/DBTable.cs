/*
 * Keeps the rows of one named table in memory, and optionally a key field that names which column
 * identifies a row. It fills or merges those rows from server JSON, which comes either as an array
 * of dictionaries or as a compact list whose first element is a header. It can save the rows to a
 * single-line file under the app's persistent data path, optionally AES-encrypted and
 * base64-encoded, and load them back. Callbacks can be registered per key value. Pending updates,
 * inserts, deletes and an exchange gather in commitList until syncServer hands the table to
 * DBManager or discard drops them. setName and the key field should be set before rows are added
 * or looked up, because rows take the name as their parent and keyed lookups depend on the key
 * field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

using TaldaRix;

namespace QuabeNex
{

	public class DBTable
	{

		/// <summary>
		/// Written into the saved file and restored by loadByFile after a successful parse.
		/// </summary>
		private int _version;
		/// <summary>
		/// Empty means the table has no key: keyed lookups return -1, the string indexer returns
		/// the null row, and removeNotInServerData does nothing.
		/// </summary>
		private string _keyField;
		private string _name;
		
		/// <summary>
		/// Empty means getEncryptKey falls back to the DBManager-wide key.
		/// </summary>
		private string _encryptKey;
		private bool _localSave;
		/// <summary>
		/// Set true after a successful save or after a file that parsed successfully.
		/// </summary>
		private bool _loadedByLocal;
		private bool _isReadOnly;
		private bool _isEncrypted;

		/// <summary>
		/// Kept in insertion order unless sort reorders it; the int indexer and removeRow(int) use
		/// these positions.
		/// </summary>
		private List<DBRow> _rows = new List<DBRow>();
		
		public Dictionary<string,FieldData> fieldsInfo {get; set;}
		/// <summary>
		/// One combined delegate per key value; an entry may stay in the dictionary with a null
		/// value after its last callback is removed.
		/// </summary>
		public Dictionary<string,System.Action<DBRow>> notifylist {get; set;}
		
		/// <summary>
		/// Named per-row functions, run by function() and counted or searched through the
		/// RowFunctionData overloads.
		/// </summary>
		private Dictionary<string, RowFunctionData> _rowFuncList = new Dictionary<string, RowFunctionData>();
		
		/// <summary>
		/// Dictionary holding "update", "insert", "delete" and "exchange" entries built by the
		/// commit methods and emptied by discard.
		/// </summary>
		public TaldaRix.JSONValue commitList {get; set;}
		
		public DBTable ()
		{
			fieldsInfo = new Dictionary<string, FieldData>();
			notifylist = new Dictionary<string, Action<DBRow>>();
			
			commitList = new TaldaRix.JSONValue (JSONValueType.Dict);
			
			// _isEncrypted keeps its default of false, and _name stays null until setName is
			// called.
			_version=0;
			_keyField = string.Empty;
			_encryptKey = string.Empty;
			_localSave = false;
			_loadedByLocal = false;
			_isReadOnly = false;
			
		}
		
		/* inner functions */
		
		public static TaldaRix.JSONValue jsonListToJsonTable2(TaldaRix.JSONValue tList)
		{
			// Expands the compact list form into an array of dictionaries. Element 0 is the
			// header: each entry is either a field name or an array whose first item is a group
			// name and whose remaining items are subfield names. For example, the header
			// ["id",["pos","x","y"]] with the row [7,[1,2]] gives {"id":7,"pos":{"x":1,"y":2}}. An
			// empty list, or a list holding only a header, yields an empty array.
			TaldaRix.JSONValue retValue = new TaldaRix.JSONValue(JSONValueType.Array);
			
			if (tList.Count <= 0)
			{
				return retValue;
			}
			
			TaldaRix.JSONValue fieldInfo = tList[0];
			
			for(int i=1; i<tList.Count; i++)
			{
				TaldaRix.JSONValue valueItem = new TaldaRix.JSONValue(JSONValueType.Dict);
				
				// The loop runs over the row's own length, so header entries past the end of a
				// shorter row are left out of that row's dictionary.
				for(int j=0; j<tList[i].Count; j++)
				{
					if (fieldInfo[j].ValueType == JSONValueType.Array)
					{
						TaldaRix.JSONValue subValueItems = new TaldaRix.JSONValue(JSONValueType.Dict);
						for(int k=0; k<fieldInfo[j].Count; k++)
						{
							if (k==0)
							{
								continue;
							}
							// Subfield names start at header index 1 while row values start at 0,
							// hence k-1.
							subValueItems[fieldInfo[j][k].AsString] = tList[i][j][k-1];
						}
						valueItem[fieldInfo[j][0].AsString] = subValueItems;
					}
					else
					{
						valueItem[fieldInfo[j].AsString] = tList[i][j];
					}
				}
				
				retValue.Add(valueItem);
			}
			
			return retValue;
		}
		
		public static JSONValue jsonTableToJsonList2(JSONValue tTable)
		{
			// Does the reverse of jsonListToJsonTable2. The header is built only from the keys of
			// the first dictionary, and a dictionary-valued field becomes [name, subkeys...];
			// every row is then read with those keys. Using the earlier example,
			// {"id":7,"pos":{"x":1,"y":2}} gives the header ["id",["pos","x","y"]] followed by the
			// row [7,[1,2]].
			JSONValue retValue = new JSONValue(JSONValueType.Array);
			
			if (tTable.Count <= 0)
			{
				return retValue;
			}
			
			TaldaRix.JSONValue fieldsInfo = new TaldaRix.JSONValue (JSONValueType.Array);
			foreach(string key in tTable[0].Keys)
			{
				if (tTable[0][key].ValueType == JSONValueType.Dict)
				{
					TaldaRix.JSONValue subField = new TaldaRix.JSONValue (JSONValueType.Array);
					subField.Add(new TaldaRix.JSONValue (key));
					foreach(string subkey in tTable[0][key].Keys)
					{
						subField.Add(new TaldaRix.JSONValue (subkey));
					}
					fieldsInfo.Add (subField);
				}
				else
				{
					fieldsInfo.Add(new TaldaRix.JSONValue (key));
				
				}
			}
			retValue.Add(fieldsInfo);
			
			for(int i=0; i<tTable.Count; i++)
			{
				TaldaRix.JSONValue valueItem = new TaldaRix.JSONValue (JSONValueType.Array);
				
				for(int j=0; j<fieldsInfo.Count; j++)
				{
					if (fieldsInfo[j].ValueType == JSONValueType.Array)
					{
						TaldaRix.JSONValue subValueItems = new TaldaRix.JSONValue (JSONValueType.Array);
						for(int k=0; k<fieldsInfo[j].Count; k++)
						{
							if (k==0)
							{
								continue;
							}
							subValueItems.Add(tTable[i][fieldsInfo[j][0].AsString][fieldsInfo[j][k].AsString]);
						}
						valueItem.Add(subValueItems);
					}
					else
					{
						valueItem.Add(tTable[i][fieldsInfo[j].AsString]);
					}
				}
				
				retValue.Add(valueItem);
			}
			
			return retValue;
		}

		public static void writeStringToFile(string tStr, string tFileName)
		{
			
			
			// FileMode.Create replaces any existing file, and WriteLine adds a trailing newline
			// after the content.
			string savepath = UnityEngine.Application.persistentDataPath +"/" + tFileName;
			FileStream fs = new FileStream(savepath, FileMode.Create, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs);
			
			sw.WriteLine(tStr);
			
			sw.Close();
			fs.Close();
			
		}
		
		/// <summary>
		/// Returns null when the file is absent. Only the first line is read, so anything saved
		/// with writeStringToFile must fit on one line to come back whole.
		/// </summary>
		public static string readStringFromFile(string tFileName)
		{

			string savepath = UnityEngine.Application.persistentDataPath +"/" + tFileName;
			
			if (System.IO.File.Exists(savepath))
			{
				FileStream fs = new FileStream(savepath, FileMode.Open, FileAccess.Read);
				StreamReader sw = new StreamReader(fs);
				
				string retRead = null;
				
				retRead = sw.ReadLine();
				
				sw.Close();
				fs.Close();
				
				return retRead;
			}
			
			return null;
			
		}
		public static void removeFile(string tFileName)
		{

			string savepath = UnityEngine.Application.persistentDataPath +"/" + tFileName;
			
			// Deleting a file that does not exist is skipped rather than attempted.
			if (System.IO.File.Exists(savepath))
			{
				File.Delete(savepath);
			}
		}
		
		public void addUpdateNotify(string tKeyvalue, System.Action<DBRow> tCallback, bool tCall=false)
		{
			// A new or null entry is replaced outright; otherwise the callback is combined into
			// the existing delegate.
			if (!notifylist.ContainsKey(tKeyvalue) || notifylist[tKeyvalue]==null)
			{
				notifylist[tKeyvalue] = tCallback;
			}
			else
			{
				notifylist[tKeyvalue] += tCallback;
			}
			
			// The immediate call goes through the string indexer, so when a key field is set and
			// no row has this key, an empty row is created first.
			if (tCall)
			{
				tCallback(this[tKeyvalue]);
			}
			
		}
		
		public void removeUpdateNotify(string tKeyvalue, System.Action<DBRow> tCallback)
		{
			if (!notifylist.ContainsKey(tKeyvalue))
			{
				return;
			}
			
			// Removing the last callback leaves a null delegate, which callUpdateNotify and
			// hasUpdateNotify treat as having no subscriber.
			notifylist[tKeyvalue]-=tCallback;
		}
		
		public void callUpdateNotify(string tKeyvalue, DBRow tRow)
		{
			if (notifylist.ContainsKey(tKeyvalue) && notifylist[tKeyvalue] != null)
			{
				notifylist[tKeyvalue](tRow);
			}
		}
		
		public bool hasUpdateNotify(string tKeyvalue)
		{
			if (notifylist.ContainsKey(tKeyvalue) && notifylist[tKeyvalue] != null)
			{
				return true;
			}
			return false;
		}
		
		public void setName(string tName)
		{
			_name = tName;
		}

		public string getName()
		{
			return _name;
		}
		
		public void clearAll(bool tAddRowOnce = false)
		{
			// Registered callbacks are dropped along with the rows. With tAddRowOnce, one row is
			// added through addRow with no JSON.
			_rows.Clear(); notifylist.Clear ();
			if (tAddRowOnce) addRow ();
		}
		
		public void removeTable()
		{
			// Clears rows, callbacks, fields, pending commits and row functions, deletes the saved
			// file named after _name, and then unregisters the table from DBManager by that name.
			clearAll();
			fieldsInfo.Clear ();
			commitList.Clear ();
			_rowFuncList.Clear ();
			
			removeFile ();

			if (DBManager.instance.tables.ContainsKey (_name))
			{
				DBManager.instance.tables.Remove(_name);
			}
			
		}
		
		public DBRow addRow(JSONValue tDict = null)
		{
			// Each new row gets a reference to this table and the table name as its parent before
			// its values are filled.
			DBRow newRow = new DBRow (this);
			newRow.setParent(_name);
			newRow.setByJson(tDict);
			_rows.Add (newRow);
			return newRow;
		}
		
		public void removeRow(int tIndex)
		{
			// Negative indexes are ignored, so passing the -1 "not found" result from
			// getRowIndexByKey has no effect.
			if (tIndex < 0) return;
			_rows.RemoveAt(tIndex);
		}
		
		public void removeRow(TaldaRix.JSONValue tKeyValue)
		{
			int findIndex = getRowIndexByKey(tKeyValue.AsString);
			if (findIndex>=0)
			{
				removeRow(findIndex);
			}
		}

		/// <summary>
		/// Linear search comparing the key field's string form; the first matching row wins, and -1
		/// is returned when no row matches or there is no key field.
		/// </summary>
		public int getRowIndexByKey(string tKeyValue)
		{
			if (_keyField == string.Empty)
			{
				return -1;
			}
			
			for(int i=0; i< _rows.Count; i++)
			{
				if (_rows[i][_keyField].AsString == tKeyValue)
				{
					return i;
				}
			}
			
			return -1;
		}
		
		public DBRow this[int tIndex]
		{
			get
			{
				return _rows[tIndex];
			}
			set
			{
				_rows[tIndex] = value;
			}
		}
		
		public DBRow this[string tKey]
		{
			get
			{
				// Gets the row or creates it. With key field "id", this["5"] returns the row whose
				// id is "5", or appends a new row built from {"id":"5"} and returns that row.
				int findIndex = getRowIndexByKey(tKey);
				
				if (findIndex >= 0)
				{
					return _rows[findIndex];
				}
				
				if (_keyField != string.Empty)
				{
					TaldaRix.JSONValue keyDict = new TaldaRix.JSONValue(JSONValueType.Dict);
					keyDict[_keyField].AsString = tKey;
					addRow (keyDict);
					return _rows[_rows.Count-1];
				}
				
				return DBRow.getNullRow();
			}
		}
		
		public void setByJsonTable(TaldaRix.JSONValue tJsonValue)
		{
			
			// Rows are cleared before the null check, so a null input leaves the table empty.
			_rows.Clear();
			
			if (tJsonValue.Equals (null))
			{
				return;
			}
			
			for(int i=0; i<tJsonValue.Count; i++)
			{
				DBRow newRow = new DBRow (this);
				newRow.setParent(_name);
				newRow.setByJson(tJsonValue[i]);
				_rows.Add(newRow);
			}
			
		}
		
		public void setByJsonList(TaldaRix.JSONValue tJsonValue)
		{
			
			JSONValue jsonTable = jsonListToJsonTable2(tJsonValue);
			setByJsonTable(jsonTable);
			
		}
		
		/// <summary>
		/// Merges instead of replacing. An item whose key matches an existing row updates that row;
		/// any other item, including every item when there is no key field, is appended. Each
		/// touched or appended row is marked as present on the server, so a later
		/// removeNotInServerData call drops only rows that still carry the not-in-server mark.
		/// </summary>
		public void updateByJsonTable(TaldaRix.JSONValue tJsonValue)
		{
			if (tJsonValue.Equals (null))
			{
				return;
			}
			
			bool needCreateNewItem = true;
			
			for(int i=0; i<tJsonValue.Count; i++)
			{
				// Reset for each item so that a match found for an earlier item does not stop a
				// later item from being appended.
				needCreateNewItem = true;
				
				if (_keyField != string.Empty)
				{
					int findIndex = getRowIndexByKey(tJsonValue[i][_keyField].AsString);
					
					if (findIndex >=0)
					{
						_rows[findIndex].setNotInServer(false);
						_rows[findIndex].updateByJson(tJsonValue[i]);
						needCreateNewItem = false;
					}
					
				}
				
				if (needCreateNewItem)
				{
					DBRow newRow = new DBRow (this);
					newRow.setParent(_name);
					newRow.setNotInServer(false);
					newRow.setByJson(tJsonValue[i]);
					_rows.Add(newRow);
				}
					
			}
		}
		
		public void updateByJsonList(TaldaRix.JSONValue tJsonValue)
		{
			JSONValue jsonTable = jsonListToJsonTable2(tJsonValue);
			updateByJsonTable(jsonTable);
		}

		public void removeNotInServerData()
		{
			if (_keyField != string.Empty)
			{
				// Walks backwards so that RemoveAt does not shift rows that have not been checked
				// yet.
				for(int i=_rows.Count-1; i>=0; i--)
				{
					if (_rows[i].isNotInServer())
					{
						_rows.RemoveAt (i);
					}
				}
			}
		}

		/// <summary>
		/// Produces the array-of-dictionaries shape that setByJsonTable reads, which is the "data"
		/// part of the save file.
		/// </summary>
		public JSONValue getJson()
		{
			TaldaRix.JSONValue tableData = new TaldaRix.JSONValue (JSONValueType.Array);
			
			for(int i=0; i<_rows.Count; i++)
			{
				tableData.Add (_rows[i].getJson());
			}
			
			return tableData;
		}
		
		public void removeFile()
		{
			
			// Uses the same "bdb_" plus table name file name as saveToFile and loadByFile.
			string tFileName = "bdb_" + _name;
			removeFile(tFileName);

		}
		
		public bool saveToFile()
		{
			// Nothing is written, and false is returned, unless local save has been enabled with
			// setLocalSave.
			if (!isLocalSave())
			{
				return false;
			}
			
			TaldaRix.JSONValue root = new TaldaRix.JSONValue (JSONValueType.Dict);
			
			root["version"].AsInt = _version;
			root["data"] = getJson();
			// The check key is written into the file, but loadByFile does not read it back.
			root["checkKey"].AsString = DBManager.getCheckKey();
			
			string savepath =  "bdb_" + _name;
			string strJson = root.ToJsonString();
			
			if (_isEncrypted)
			{
				// The whole JSON text is encrypted with the table key, or the DBManager key when
				// the table has none, and saved as base64.
				strJson = AESEncrypt256(strJson, getEncryptKey());
			}
			
			writeStringToFile(strJson, savepath);
			
			_loadedByLocal = true;
			
			return true;
			
		}
		
		public void setEncrypted(bool _isEnabledEcryption)
		{
			_isEncrypted = _isEnabledEcryption;
		}
		
		public void loadByFile()
		{
			
			string savepath =  "bdb_" + _name;
			
			
			string strFrom64 = readStringFromFile(savepath);
			
			
			// A missing file becomes an empty string; the decrypt step returns empty for empty
			// input, and the parse below then runs on empty text.
			if (strFrom64 == null)
			{
				strFrom64 = string.Empty;
			}
			
			// When encryption is on but the text already begins with '{', it is parsed as it
			// stands; any other text is decrypted first.
			if (strFrom64.Length>=2 && strFrom64[0]=='{' && _isEncrypted)
			{
			}
			else if (_isEncrypted)
			{
				strFrom64 = AESDecrypt256(strFrom64, getEncryptKey());
			}
			
			
			Debug.Log ("loadbyfile " + savepath + ", length " + strFrom64.Length.ToString() + "sTime:" + DateTime.Now.ToLocalTime().ToString());
			
			
			TaldaRix.JSONValue parsedJsonValue=null;
			
			// If parsing fails, the rows, the version and _loadedByLocal are all left unchanged.
			// On success the rows are replaced with the "data" array and the version is then read
			// from the file.
			if (strFrom64!=null && TaldaRix.JSONValue.TryParse(strFrom64, out parsedJsonValue))
			{
				Debug.Log ("parse ok :" + DateTime.Now.ToLocalTime().ToString());
				_loadedByLocal = true;
				setByJsonTable(parsedJsonValue["data"]);
				Debug.Log ("db load ok :" + DateTime.Now.ToLocalTime().ToString());
				_version = parsedJsonValue["version"].AsInt;
			}
			

			Debug.Log ("loadbyfile " + savepath + ", complete Time:" + DateTime.Now.ToLocalTime().ToString());
			
		}
		
		
		/// <summary>
		/// AES with a 128-bit block in CBC mode and PKCS7 padding. The UTF-8 bytes of the key
		/// string become the key, so their length has to be a valid AES key size. The IV is a fresh
		/// 16-byte array, the same as in AESEncrypt256, which lets the two reverse each other. The
		/// input is base64 text, and empty input returns an empty string.
		/// </summary>
		private string AESDecrypt256(string Input, string key)
		{
			if (string.IsNullOrEmpty(Input))
			{
				return string.Empty;
			}
			
        	RijndaelManaged aes = new RijndaelManaged();
        	aes.KeySize = 256;
        	aes.BlockSize = 128;
        	aes.Mode = CipherMode.CBC;
        	aes.Padding = PaddingMode.PKCS7;
        	aes.Key = Encoding.UTF8.GetBytes(key);
        	aes.IV = new byte[16];
        	
			ICryptoTransform decrypt = aes.CreateDecryptor();
        	byte[] xBuff = null;
			using (MemoryStream ms = new MemoryStream())
		    {
		        using (CryptoStream cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
		        {
		            byte[] xXml = Convert.FromBase64String(Input);
		            cs.Write(xXml, 0, xXml.Length);
		        }
		        // The CryptoStream is disposed before ToArray so that its final padded block is
		        // flushed into the memory stream.
		        xBuff = ms.ToArray();
		    }
		 
		    String Output = Encoding.UTF8.GetString(xBuff);
		    
			return Output;
		}
		
		
		/// <summary>
		/// Mirrors AESDecrypt256: the input's UTF-8 bytes are encrypted with the same key handling
		/// and IV, and the result is returned as base64.
		/// </summary>
		private string AESEncrypt256(String Input, string key)
		{
			if (string.IsNullOrEmpty(Input))
			{
				return string.Empty;
			}
			
			
        	RijndaelManaged aes = new RijndaelManaged();
        	aes.KeySize = 256;
        	aes.BlockSize = 128;
        	aes.Mode = CipherMode.CBC;
        	aes.Padding = PaddingMode.PKCS7;
        	aes.Key = Encoding.UTF8.GetBytes(key);
        	aes.IV = new byte[16];
        	
			ICryptoTransform encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
        	byte[] xBuff = null;
        	using (MemoryStream ms = new MemoryStream())
		    {
		        using (CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
		        {
		            byte[] xXml = Encoding.UTF8.GetBytes(Input);
		            cs.Write(xXml, 0, xXml.Length);
		        }
		        xBuff = ms.ToArray();
		    }
		    String Output = Convert.ToBase64String(xBuff);
			return Output;
		}
		
		
		public void setKeyField(string tFieldName)
		{
			_keyField = tFieldName;
		}
		
		public string getKeyField()
		{
			return _keyField;
		}

		public FieldData createField(string tName, EncryptType tEncryptType, TaldaRix.JSONValue tDefaultValue)
		{
			FieldData newField = new FieldData(tName, tEncryptType, tDefaultValue);
			addField(newField);
			return newField;
		}
		
		public KeyFieldData createKeyField(string tName, EncryptType tEncryptType, TaldaRix.JSONValue tDefaultValue)
		{
			KeyFieldData newField = new KeyFieldData(tName, tEncryptType, tDefaultValue);
			addField(newField);
			return newField;
		}
		
		public void addField(FieldData tFieldData)
		{
			// A field with the same name replaces the earlier one, and a field marked as primary
			// key also becomes the table's key field.
			fieldsInfo[tFieldData.name] = tFieldData;
			if (tFieldData.isPrimaryKey)
			{
				setKeyField (tFieldData.name);
			}
		}
		
		public RowFunctionData createRowFunction(string tName, Func<DBRow, TaldaRix.JSONValue, TaldaRix.JSONValue> tFunc)
		{
			RowFunctionData newFunc = new RowFunctionData(tName, tFunc);
			addFunction(newFunc);
			return newFunc;
		}
		
		public void addFunction(RowFunctionData tRowFunctionData)
		{
			_rowFuncList[tRowFunctionData.name] = tRowFunctionData;
		}
		
		internal JSONValue function(string tName, TaldaRix.JSONValue tParam, DBRow tRow)
		{
			// A missing name or a null delegate gives an empty JSON value of type None instead of
			// an error.
			if (_rowFuncList.ContainsKey (tName))
			{
				if (_rowFuncList[tName].function != null)
				{
					return _rowFuncList[tName].function(tRow, tParam);
				}
			}
			
			JSONValue retJsonValue = new JSONValue(JSONValueType.None);
			return retJsonValue;
		}
		
		public bool hasRowFunction(string tName)
		{
			return _rowFuncList.ContainsKey (tName);
		}
		
		public void setEncryptKey(string tKey)
		{
			_encryptKey = tKey;
		}
		
		public string getEncryptKey()
		{
			if (_encryptKey == string.Empty)
			{
				return DBManager.getEncryptKey();
			}
			return _encryptKey;
		}
		
		public int getVersion()
		{
			return _version;
		}
		
		public void setVersion(int tVersion)
		{
			_version = tVersion;
		}
		
		public enum OrderBy
		{
			kAsc,
			kDesc
		}
		
		public enum SortType
		{
			kInt,
			kString
		}
		
		public void sort(string tKey, OrderBy tOrderBy = OrderBy.kAsc, SortType tSortType = SortType.kInt)
		{
			// kInt compares AsInt values and kString uses the culture-sensitive string CompareTo;
			// kDesc swaps the operands. List.Sort is not stable, so rows with equal values may
			// change their relative order.
			_rows.Sort (delegate(DBRow a, DBRow b){
				if (tSortType == SortType.kInt)
				{
					if (tOrderBy == OrderBy.kAsc)
					{
						return a[tKey].AsInt.CompareTo (b[tKey].AsInt);
					}
					else
					{
						return b[tKey].AsInt.CompareTo (a[tKey].AsInt);
					}
				}
				else if (tSortType == SortType.kString)
				{
					if (tOrderBy == OrderBy.kAsc)
					{
						return a[tKey].AsString.CompareTo (b[tKey].AsString);
					}
					else
					{
						return b[tKey].AsString.CompareTo (a[tKey].AsString);
					}
				}
				else
				{
					// Reached only for a SortType value outside the two named members.
					throw new Exception ("sorry, " + tSortType.ToString() + " sorting is not support. please do it self.");
				}
			});
			
		}
		
		public int getSize()
		{
			return _rows.Count;
		}
		
		public int getSize(string tKey, JSONValue tValue)
		{
			return getSize (tKey, tValue.AsString);
		}
		
		public int getSize(FieldData tKey, string tValue)
		{
			return getSize (tKey.name, tValue);
		}
		
		public int getSize(RowFunctionData tKey, string tValue)
		{
			// Counts the rows whose computed function value, in string form, equals tValue.
			int foundcnt = 0;
			for(int i=0; i<_rows.Count; i++)
			{
				if (_rows[i][tKey].AsString == tValue)
				{
					++foundcnt;
				}
			}
			return foundcnt;
		}
		
		public int getSize(string tKey, string tValue)
		{
			// Compares string forms, so a stored number 3 matches "3".
			int foundcnt = 0;
			for(int i=0; i<_rows.Count; i++)
			{
				if (_rows[i][tKey].AsString == tValue)
				{
					++foundcnt;
				}
			}
			return foundcnt;
		}

		public int getSize(params string[] tArgs)
		{
			
			// Reads the arguments as key, value pairs. getSize("type","a","lv","3") counts rows
			// whose type is "a" and whose lv is "3". A trailing unpaired key is ignored, a
			// repeated key keeps its last value, and an empty string in a key position is skipped.
			// With no pairs, every row is counted.
			Dictionary<string, string> _findValue = new Dictionary<string, string>();
			string prevKey = string.Empty;
			foreach(string word in tArgs)
			{
				if (prevKey == string.Empty) prevKey = word;
				else {_findValue[prevKey] = word; prevKey = string.Empty;}
			}
			
			int foundcnt = 0;
			for(int i=0; i<_rows.Count; i++)
			{
				bool equal = true;
				foreach(KeyValuePair<string, string> pair in _findValue)
				{
					if (_rows[i][pair.Key].AsString != pair.Value)
					{
						equal = false;
					}
				}
				
				if (!equal)
				{
					continue;
				}
				
				++foundcnt;
			}
			
			return foundcnt;
		}


		public DBRow getRow(string tKey, JSONValue tFind, int tIndex = 0)
		{
			return getRow (tKey, tFind.AsString, tIndex);
		}
		
		public DBRow getRow(FieldData tKey, string tFind, int tIndex = 0)
		{
			return getRow (tKey.name, tFind, tIndex);
		}
		
		public DBRow getRow(string tKey, string tFind, int tIndex = 0)
		{
			// tIndex picks the zero-based nth match. If three rows have type "a",
			// getRow("type","a",1) returns the second of them. With fewer matches, the shared null
			// row is returned.
			int foundcnt = 0;
			for(int i=0; i<_rows.Count; i++)
			{
				if (_rows[i][tKey].AsString == tFind)
				{
					if (foundcnt == tIndex)
					{
						return _rows[i];	
					}
					++foundcnt;
				}
			}
			
			return DBRow.getNullRow();
		}
		
		public DBRow getRow(RowFunctionData tKey, string tFind, int tIndex = 0)
		{
			// Same nth-match search as above, but compares each row's computed function value.
			int foundcnt = 0;
			for(int i=0; i<_rows.Count; i++)
			{
				if (_rows[i][tKey].AsString == tFind)
				{
					if (foundcnt == tIndex)
					{
						return _rows[i];	
					}
					++foundcnt;
				}
			}
			
			return DBRow.getNullRow();
		}

		public DBRow getRow(int tIndex, params string[] tArgs)
		{
			
			// Uses the same key, value pairing as getSize(params) and then returns the tIndex-th
			// row that matches every pair, or the null row.
			Dictionary<string, string> _findValue = new Dictionary<string, string>();
			string prevKey = string.Empty;
			foreach(string word in tArgs)
			{
				if (prevKey == string.Empty) prevKey = word;
				else {_findValue[prevKey] = word; prevKey = string.Empty;}
			}
			
			int foundcnt = 0;
			for(int i=0; i<_rows.Count; i++)
			{
				bool equal = true;
				foreach(KeyValuePair<string, string> pair in _findValue)
				{
					if (_rows[i][pair.Key].AsString != pair.Value)
					{
						equal = false;
					}
				}
				
				if (!equal)
				{
					continue;
				}
				
				if (foundcnt == tIndex)
				{
					return _rows[i];
				}
				++foundcnt;
			}
			
			return DBRow.getNullRow();
		}
		

		
		public void setLocalSave(bool tIsSave)
		{
			_localSave = tIsSave;
		}
		
		public void setReadOnly(bool tReadOnly)
		{
			_isReadOnly = tReadOnly;
		}

		public bool isReadOnly()
		{
			return _isReadOnly;
		}

		public bool isLocalSave()
		{
			return _localSave;
		}
		
		public bool isLoadedByLocal()
		{
			return _loadedByLocal;
		}
			
		public enum CommitUpdateType
		{
			kSet, kAdd
		}
		
		/* commit */
		public void commitUpdate(string tKeyname, string tKeyvalue, string tModifyKey, string tValue, CommitUpdateType tUpdateType = CommitUpdateType.kSet)
		{
			// Appends [keyname, keyvalue, modifyKey, value, type] under update[keyvalue], so
			// several changes to one key build up in order. The type is stored as its enum number:
			// 0 for kSet and 1 for kAdd.
			TaldaRix.JSONValue pArr = new TaldaRix.JSONValue (JSONValueType.Array);
			pArr.Add (new TaldaRix.JSONValue(tKeyname));
			pArr.Add (new TaldaRix.JSONValue(tKeyvalue));
			pArr.Add (new TaldaRix.JSONValue(tModifyKey));
			pArr.Add (new TaldaRix.JSONValue(tValue));
			pArr.Add (new TaldaRix.JSONValue((int)tUpdateType));
			commitList["update"][tKeyvalue].Add (pArr);
		}
		
		public void commitInsert(TaldaRix.JSONValue tDict)
		{
			// Each insert is appended; nothing checks whether the same dictionary was already
			// added.
			commitList["insert"].Add (tDict);
		}
		
		public void commitExchange(string tExchangeID, TaldaRix.JSONValue tExchangeList)
		{
			// The commit list holds only one exchange, so a later call overwrites the id and list.
			// A null list is stored as an empty dictionary.
			if (tExchangeList == null)
			{
				tExchangeList = new TaldaRix.JSONValue(JSONValueType.Dict);
			}
			
			commitList["exchange"]["id"].AsString = tExchangeID;
			commitList["exchange"]["list"] = tExchangeList;
		}
		
		public void commitDelete(string tKeyname, string tKeyvalue)
		{
			// Each delete is stored as a {"key","value"} pair naming the key field and the key
			// value.
			commitList["delete"].Add(TaldaRix.JSONValue.Param("key", tKeyname, "value", tKeyvalue));
		}
		
		public void syncServer(string tApi, TaldaRix.JSONValue tParam, GraphDog.GraphDogDelegate tCallback)
		{
			// Registers this table's name with the API call and then starts the sync right away;
			// commitList is not cleared here.
			DBManager.addSyncServer (_name, tApi, tParam, tCallback, true);
			DBManager.syncServer();
		}
		
		public void discard()
		{
			commitList.Clear();
		}
		
		
		
	}
}
