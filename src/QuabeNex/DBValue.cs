/*
 * Holds one field value of a row as a JSONValue and can store it in an encoded form chosen by
 * EncryptType; asJson decodes it into a separate read value. The typed accessors mark the value as
 * set, and the toX methods return a caller-supplied default when the value is unset or null. The
 * join methods treat this value as a key or match value into another table obtained from
 * DBManager.
 */
using System;

using TaldaRix;

namespace QuabeNex{
public class DBValue{
	
	private JSONValue _value;
	/// <summary>
	/// A reused buffer for decoded reads, so the object returned by asJson for INT or DOUBLE is
	/// overwritten by the next asJson call.
	/// </summary>
	private JSONValue _valueForRead;
	
	
	public DBRow parent{get; set;}
	
	private bool _isObject;
	private bool _isEmpty;
	private EncryptType _encryptType;
	
	
	public DBValue(DBRow tParent){
		
		_isEmpty = true;
		_isObject = false;
		_encryptType = EncryptType.NONE;
		_value = new JSONValue ();
		_valueForRead = new JSONValue ();
		
		this.parent = tParent;
		
	}
	
	/// <summary>
	/// These accessors read and write _value directly, without the decoding that asJson applies.
	/// </summary>
	public string AsString{
		
		get{return _value.AsString;}
		set{_value.AsString = value; _isEmpty = false;}
	}
	public int AsInt{
		get{return _value.AsInt;}
		set{_value.AsInt = value; _isEmpty = false;}
	}
	public JSONValue AsObject{
		get{return _value;}	
		set{_value.AsObject = value; _isEmpty = false;}	
	}
	public double AsDouble{
		get{return _value.AsDouble;}	
		set{_value.AsDouble = value; _isEmpty = false;}	
	}
	public float AsFloat{
		get{return _value.AsFloat;}	
		set{_value.AsFloat = value; _isEmpty = false;}	
	}
	public bool AsBool{
		get{return _value.AsBool;}	
		set{_value.AsBool = value; _isEmpty = false;}	
	}
	
	public JSONValue this[string tField]
	{
		get
		{
			return this.asJson()[tField];
		}
	}
	
	public JSONValue this[int tId]
	{
		get
		{
			return this.asJson()[tId];
		}
	}
		
	public DBValue clone()
	{
		DBValue newDBValue = new DBValue (this.parent);
		// Goes through the AsObject setter, so the content is assigned into the clone's own fresh
		// JSONValue and the clone is marked as set.
		newDBValue.AsObject = this.AsObject;
		newDBValue.setEncryptType (_encryptType);
		return newDBValue;
	}
	
	public void setEncryptType(EncryptType tType)
	{
		_encryptType = tType;
	}
	
	public DBRow joinRow(string tTable, string tMatchField = "")
	{
		
		// Without a match field, the lookup uses the other table's key indexer, which may create a
		// row there; otherwise it returns the first row whose match field equals this value.
		if (tMatchField == string.Empty)
		{
			return DBManager.getTable(tTable)[this.AsString];	
		}
		else
		{
			return DBManager.getTable(tTable).getRow(tMatchField, this.asJson(), 0);
		}
		
	}

	public DBValue joinValue(string tTable, string tField)
	{
		return DBManager.getTable (tTable)[this.AsString][tField];
	}
	
	public JSONValue joinFunction(string tTable, string tFuncName)
	{
		return DBManager.getTable (tTable)[this.AsString][tFuncName].asJson();
	}
	
	
	public JSONValue asJson(){

		
		if (_encryptType == EncryptType.NONE)
		{
			if (_isObject)
			{
				string tmpJsonString = _value.ToJsonString();
				_value = JSONValue.Parse(tmpJsonString);
			}
			
			return _value;
		}
		else if (_encryptType == EncryptType.INT)
		{
			// XOR with the DBManager memory key, which reverses the same XOR; with a key of 6, a
			// stored 13 reads back as 11.
			_valueForRead.AsInt = _value.AsInt ^ DBManager.getMemoryIntEncryptKey();
			
			return _valueForRead;
			
		}
		else if (_encryptType == EncryptType.DOUBLE)
		{
			// The stored number is divided by 1.5, so a stored 6.0 reads back as 4.0.
			_valueForRead.AsDouble = (_value.AsDouble / 1.5) ;
			
			return _valueForRead;
		}
		
		if (_encryptType == EncryptType.JSON)
		{
			
			// A non-empty value is parsed again from its JSON text, giving the caller a separate
			// copy; an empty one is replaced with a new empty value that both fields share.
			if (_value.ToString().Length>0)
			{
				string tmpJsonString = _value.ToJsonString();
				_valueForRead = JSONValue.Parse(tmpJsonString);
			}
			else
			{
				_value = new JSONValue ();
				_valueForRead = _value;
			}
			
			return _valueForRead;
		}
		
		return _value;
		
	}
		
	public void setValue(JSONValue tValue){
		_value.AsObject = tValue.AsObject;
		_isEmpty = false;
	}
		
	public bool isEmpty()
	{	
		return _isEmpty;
	}
		
	public string toString(string tDef){
		// The default is written into _value but _isEmpty stays true, so later calls keep taking
		// this branch and return the default again.
		if (isEmpty()|| asJson ().Equals (null))
		{
			_value.AsString = tDef;
			return tDef;
		}
		return AsString;
	}
		
	public int toInt(int tDef){
		if (isEmpty()|| asJson ().Equals (null))
		{
			_value.AsInt = tDef;
			return tDef;
		}
		return AsInt;
	}
		
	public float toFloat(float tDef){
		if (isEmpty()|| asJson ().Equals (null))
		{
			_value.AsFloat = tDef;
			return tDef;
		}
		return AsFloat;
	}
		
	public double toDouble(double tDef){
		if (isEmpty()|| asJson ().Equals (null))
		{
			_value.AsDouble = tDef;
			return tDef;
		}
		return AsDouble;
	}
		
	public bool toBool(bool tDef){
		if (isEmpty()|| asJson ().Equals (null))
		{
			_value.AsBool = tDef;
			return tDef;
		}
		return AsBool;
	}
		
	public JSONValue toJson(JSONValue tDef){
		if (isEmpty()|| asJson ().Equals (null))
		{
			// Unlike the other toX methods, setValue marks the value as set, so later calls return
			// the stored JSON instead of the default.
			setValue(tDef);
			return tDef;
		}
		return asJson();
	}

	}
}
