/*
 * Represents one JSON value as a tagged union: a type tag plus an integer slot, a double, a string
 * and an insertion-ordered dictionary used for both objects and arrays, with array entries kept
 * under random Guid keys. The As* setters write one slot and set the tag, and their getters
 * convert from whichever slot the tag names. Parse builds a tree with a character-by-character
 * scanner, and ToJsonString writes the tree back out. Many members call stringToObject first, so a
 * String value that holds JSON text turns into a Dict or Array the first time it is indexed,
 * counted, enumerated or added to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Debug = UnityEngine.Debug;

namespace TaldaRix {
	public class JSONValue {
		/// <summary>
		/// An untouched value stays None, which ToJsonString writes as null.
		/// </summary>
		JSONValueType type = JSONValueType.None;

		Dictionary<string, JSONValue> objectValue = new Dictionary<string, JSONValue>();
		/// <summary>
		/// The backing field holds the value XORed with a fixed constant, and the property XORs it
		/// again, so reads return what was written; this initializer makes a fresh value read as 0.
		/// </summary>
		long _intValue = default(long) ^ 8472161;
		long intValue {
			get { return _intValue ^ 8472161; }
			set { _intValue = value ^ 8472161; }
		}
		double doubleValue;
		string stringValue = string.Empty;

		public JSONValue(){}
		public JSONValue(JSONValueType _type) {
			ValueType = _type;
		}

		/// <summary>
		/// With isAuto the text goes through AsAuto, so "42" becomes a Long; otherwise it is always
		/// stored as a String.
		/// </summary>
		public JSONValue(string v, bool isAuto = false){
			if (isAuto)
				AsAuto = v;
			else
				AsString = v;
		}
		public JSONValue (int v) { AsInt = v; }
		public JSONValue (long v) { AsLong = v; }
		public JSONValue (float v){ AsFloat = v; }
		public JSONValue (double v){ AsDouble = v; }
		public JSONValue (bool v){ AsBool = v; }

		/// <summary>
		/// Gives a deep copy: setData calls copy() on each child, so the new tree shares no
		/// dictionaries with this one.
		/// </summary>
		public JSONValue copy(){
			JSONValue tT = new JSONValue(type);
			tT.setData(objectValue, intValue, stringValue, doubleValue);
			return tT;
		}
		internal void setData(Dictionary<string, JSONValue> tObj, long tInt, string tStr, double tDouble){
			this.intValue = tInt;
			this.stringValue = tStr;
			this.doubleValue = tDouble;
			objectValue.Clear();
			foreach (var kv in tObj) {
				objectValue.Add(kv.Key, kv.Value.copy());
			}
		}
		public JSONValueType ValueType {
			get{return type;}
			set{type = value;}
		}
		public int Count {
			get {
				stringToObject();
				return this.objectValue.Count; 
			} 
		}
		/// <summary>
		/// Because this is an iterator, stringToObject runs when enumeration starts, not when the
		/// property is read.
		/// </summary>
		public IEnumerable<JSONValue> Childs {
			get {
				stringToObject();
				foreach (KeyValuePair<string, JSONValue> n in this.objectValue)
					yield return n.Value;
			}
		}
		public IEnumerable<string> Keys {
			get {
				stringToObject();
				foreach (string key in this.objectValue.Keys)
					yield return key;
			}
		}
		/// <summary>
		/// Tries long, then double (only when not a long, so a large integer keeps every digit;
		/// with the invariant culture's decimal point), then "true"/"false". Text that matches
		/// none stays a String.
		/// </summary>
		public string AsAuto {
			set {
				ValueType = JSONValueType.None;
				long tLong = 0;
				if(long.TryParse(value, out tLong)){
					this.AsLong = tLong;
				}
				double tDouble = 0;
				// NumberStyles.AllowThousands means "1,000" fails long.TryParse but succeeds here
				// as the Double 1000.
				if(ValueType == JSONValueType.None && double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tDouble)){
					this.AsDouble = tDouble;
				}
				// ToLower makes this ignore case, so "TRUE" becomes Bool true, while the AsBool
				// getter on a String accepts only lowercase.
				if(value.ToLower() == "true"){
					this.AsBool = true;
				}else if(value.ToLower() == "false"){
					this.AsBool = false;
				}
				if(ValueType == JSONValueType.None)
					this.AsString = value;
			}
		}
		public int AsInt {
			get {
				// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
				if(ValueType == JSONValueType.Double || ValueType == JSONValueType.Float)
					return (int)AsDouble;
				if(ValueType == JSONValueType.String){
					int v = 0;
					if(int.TryParse(AsString, out v))
						return v;
				}
				// A String that does not parse falls through to here, which for a fresh value
				// reads as 0; in an unchecked context a long such as 4294967297 wraps to 1.
				return (int)this.intValue;
			}
			set {
				this.intValue = value;
				ValueType = JSONValueType.Int;
			}
		}
		public long AsLong {
			get { 
				if(ValueType == JSONValueType.Double || ValueType == JSONValueType.Float)
					return (long)AsDouble;
				if(ValueType == JSONValueType.String){
					long v = 0;
					if(long.TryParse(AsString, out v))
						return v;
				}
				return this.intValue;
			}
			set {
				this.intValue = value;
				ValueType = JSONValueType.Long;
			}
		}
		public bool AsBool {
			get {
				if(ValueType == JSONValueType.String){
					// Only exact lowercase text matches; any other String falls through to the
					// integer slot.
					if(AsString == "true")
						return true;
					else if(AsString == "false")
						return false;
				}
				// Int and Long are true when nonzero; for Double or Float tags this reads the
				// integer slot, not doubleValue.
				return this.intValue != 0;
			}
			set {
				if (value)
					this.intValue = 1;
				else
					this.intValue = 0;
				ValueType = JSONValueType.Bool;
			}
		}
		public string AsString {
			get { 
				if(ValueType == JSONValueType.Double || ValueType == JSONValueType.Float)
					return AsDouble.ToString (CultureInfo.InvariantCulture);
				if(ValueType == JSONValueType.Int || ValueType == JSONValueType.Long)
					return AsLong.ToString ();
				if(ValueType == JSONValueType.Bool){
					return AsBool? "true":"false";
				}
				// Dict, Array and None tags return the stored string, which is empty unless set.
				return this.stringValue; 
			}
			set {
				this.stringValue = value;
				ValueType = JSONValueType.String;
			}
		}
		public float AsFloat {
			get { 
				// The long widens to float and may round: 16777217 reads as 16777216.
				if(ValueType == JSONValueType.Long || ValueType == JSONValueType.Int)
					return AsLong;
				if(ValueType == JSONValueType.String){
					float v = 0;
					if(float.TryParse(AsString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v))
						return v;
				}
				return (float)this.doubleValue;
			}
			set{
				this.doubleValue = value; 
				ValueType = JSONValueType.Float;
			}
		}
		public double AsDouble {
			get { 
				if(ValueType == JSONValueType.Long || ValueType == JSONValueType.Int)
					return AsLong;
				if(ValueType == JSONValueType.String){
					double v = 0;
					if(double.TryParse(AsString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v))
						return v;
				}
				return this.doubleValue;
			}
			set{
				this.doubleValue = value; 
				ValueType = JSONValueType.Double;
			}
		}
		public JSONValue AsObject {
			set {
				// Takes the source's dictionary instance itself, so later edits through either
				// value reach both.
				this.objectValue = value.AsDictionary;
				// Each setter overwrites the tag, which is why the last line restores the source's
				// tag; the slots get converted values, so a Double 2.5 source leaves the integer
				// slot at 2.
				this.AsLong = value.AsLong;
				this.AsDouble = value.AsDouble;
				this.AsString = value.AsString;
				ValueType = value.ValueType;
			}
			get {
				return this;
			}
		}
		
		public Dictionary<string, JSONValue> AsDictionary {
			get {
				return this.objectValue;
			}
		}
		public JSONValue this[string keyname] {
			get {
				stringToObject();
				// Even a read of a missing key inserts a None child and retags this value as Dict,
				// whatever it held before.
				ValueType = JSONValueType.Dict;
				if (!objectValue.ContainsKey(keyname))
					objectValue.Add(keyname, new JSONValue(JSONValueType.None));
				return objectValue[keyname];
			}
			set { 
				stringToObject();
				if (objectValue.ContainsKey(keyname))
					objectValue[keyname] = value;
				else
					objectValue.Add(keyname, value);
				ValueType = JSONValueType.Dict;
			}
		}
		public JSONValue this[int index] {
			get {
				stringToObject();
				ValueType = JSONValueType.Array;
				// index == Count is allowed and appends a None child under a fresh Guid key, so
				// reading this[Count] grows the array; ElementAt walks the entries in enumeration
				// order each time.
				if (index < 0 || index > objectValue.Count)
					return null;
				if (index == objectValue.Count)
					objectValue.Add (Guid.NewGuid ().ToString (), new JSONValue (JSONValueType.None));
				return objectValue.ElementAt (index).Value;
			}
			set { 
				stringToObject();
				if (index < 0 || index > objectValue.Count)
					throw new Exception ("JSONValue : out of index");
				if (index == objectValue.Count)
					objectValue.Add (Guid.NewGuid ().ToString (), value);
				else {
					string key = objectValue.ElementAt (index).Key;
					objectValue [key] = value;
				}
				ValueType = JSONValueType.Array;
			}
		}
		#region parseString
		public static JSONValue Param(params string[] args){
			JSONValue jtemp = new JSONValue(JSONValueType.Dict);
			string tKey = string.Empty;
			foreach (string a in args) {
				// Arguments pair up as key then value; ("k", "", "x") gives {"k":""}, because the
				// empty value resets tKey and the unpaired "x" is dropped.
				if (tKey == string.Empty)
					tKey = a;
				else {
					jtemp [tKey].AsString = a;
					tKey = string.Empty;
				}
			}
			return jtemp;
		}
		public static JSONValue ParamArray(params string[] args){
			// Starts as a Dict and is retagged Array by the first Add; with no arguments it stays
			// a Dict and serializes as {}.
			JSONValue jtemp = new JSONValue(JSONValueType.Dict);
			foreach (string a in args) {
				jtemp.Add(new JSONValue(a));
			}
			return jtemp;
		}
		public static bool TryParse(string jsonstr, out JSONValue result){
			try {
				result = Parse(jsonstr);
				// Parse returns null for text with no bracket, such as "abc", without throwing.
				if (result == null)
					return false;
			} catch {
				Debug.Log("parse error");
				result = null;
				return false;
			}
			return true;
		}
		public static JSONValue MergeDictionary(JSONValue v1, JSONValue v2){
			JSONValue re = new JSONValue(JSONValueType.Dict);
			if (v1 != null) {
				// v2 is applied after v1, so its values win; reading v1[key] retags the source as
				// Dict, and AsObject shares the source child's dictionary.
				foreach (string key in v1.AsDictionary.Keys)
					re [key].AsObject = v1 [key].AsObject;
			}
			if (v2 != null) {
				foreach (string key in v2.AsDictionary.Keys)
					re [key].AsObject = v2 [key].AsObject;
			}
			return re;
		}
		public static JSONValue Parse(string jsonText) {
			// Always true, so each '"' below simply toggles isQuotMark.
			bool isBeginQuotationMark = true;
			Stack<JSONValue> stack = new Stack<JSONValue>();
			JSONValue ctx = null;
			int i = 0;
			string Token = string.Empty;
			string tKey = string.Empty;
			bool isAuto = false;
			bool isQuotMark = false;
			for(; i<jsonText.Length; i++) {
				// Marks an empty quoted string: the two previous characters are quotes and no
				// token is pending, so in {"a":""} the key "a" still gets an empty String although
				// Token is empty.
				if(i >= 2)
					isAuto = jsonText[i-1] == '"' && jsonText[i-2] == '"' && Token == string.Empty;
				else
					isAuto = false;
				switch (jsonText[i]) {
					case '{':
						if(isQuotMark){
							Token += jsonText[i];
						}else{
							// The new container joins its parent: an array appends it, a dict
							// needs the key set at ':'; with no pending key it is not attached but
							// still becomes ctx.
							stack.Push (new JSONValue(JSONValueType.Dict));
							if (ctx != null) {
								tKey = tKey.Trim();
								if(ctx.ValueType == JSONValueType.Array)
									ctx.Add (stack.Peek ());
								else if(tKey != string.Empty)
									ctx.Add (tKey, stack.Peek ());
							}
							tKey = string.Empty;
							Token = string.Empty;
							ctx = stack.Peek ();
						}
						break;
					case '[':
						if(isQuotMark){
							Token += jsonText[i];
						}else{
							stack.Push (new JSONValue(JSONValueType.Array));
							if (ctx != null) {
								tKey = tKey.Trim();
								if(ctx.ValueType == JSONValueType.Array)
									ctx.Add (stack.Peek ());
								else if(tKey != string.Empty)
									ctx.Add (tKey, stack.Peek ());
							}
							tKey = string.Empty;
							Token = string.Empty;
							ctx = stack.Peek ();
						}
						break;
					case ']':
					case '}':
						if(isQuotMark){
							Token += jsonText[i];
						}else{
							if (stack.Count == 0)
								throw new Exception ("JSON Parse: Too many closing brackets");
							stack.Pop ();
							// The pending scalar belongs to the container being closed, because
							// ctx still refers to it until it is reset below.
							if (Token != string.Empty || isAuto) {
								tKey = tKey.Trim();
								if(ctx.ValueType == JSONValueType.Array)
									ctx.Add(new JSONValue(Token, true));
								else if(tKey != string.Empty)
									ctx.Add (tKey, new JSONValue(Token, true));
							}
							tKey = string.Empty;
							Token = string.Empty; 
							// When the root closes the stack is empty, so ctx stays on the root,
							// and that is the value Parse returns.
							if (stack.Count > 0)
								ctx = stack.Peek ();
						}
						break;
					case ':':
						if(isQuotMark){
							Token += jsonText[i];
						}else{
							// Text gathered before ':' becomes the key; quote characters never
							// reach Token.
							tKey = Token;
							Token = string.Empty;
						}
						break;
					case '"':
						// Quotes are not recorded, so "5" and 5 both go through AsAuto and become
						// a Long.
						isQuotMark = isQuotMark ^ isBeginQuotationMark;
						break;
					case ',':  
						if(isQuotMark){
							Token += jsonText[i];
						}else{
							if (Token != string.Empty || isAuto) {
								if(ctx.ValueType == JSONValueType.Array)
									ctx.Add(new JSONValue(Token, true));
								else if(tKey != string.Empty)
									ctx.Add (tKey, new JSONValue(Token, true));
							}
							tKey = string.Empty;
							Token = string.Empty;
						}
						break;
					// Line breaks are dropped even inside quotes, while spaces and tabs are kept
					// only inside quotes.
					case '\n':
					case '\r':
						break;
					case '\t':
					case ' ':
						if(isQuotMark)
							Token += jsonText[i];
						break;
					case '\\':
						// Skips the backslash; outside quotes the escaped character is dropped as
						// well.
						i++;
						if(isQuotMark){
							switch (jsonText [i]) { 
								case 't': Token += '\t'; break; 
								case 'r': Token += '\r'; break; 
								case 'n': Token += '\n'; break; 
								case 'b': Token += '\b'; break; 
								case 'f': Token += '\f'; break; 
								case 'u':
									{
										string s = jsonText.Substring(i+1, 4);
										Token += (char)int.Parse(s, NumberStyles.AllowHexSpecifier);
										i += 4;
										break;
									}
								default:
									Token += jsonText[i]; break;
							}
						}
						break;
					default:
						Token += jsonText[i];
						break;
				}
			}

			// An unterminated string throws here instead of returning a partial tree.
			if (isQuotMark)
				throw new Exception("JSON Parse: Quotation marks seems to be messed up.");
			
			return ctx;
		}
		#endregion
		public void stringToObject(){
			if (ValueType == JSONValueType.String) {
				JSONValue tT;
				// Text that is not JSON stays a String, because Parse returns null and TryParse
				// returns false.
				if(TryParse(AsString, out tT)){
					AsString = string.Empty;
					AsObject = tT.AsObject;
				}
			}
		}
		public bool hasValue(JSONValue value){
			return hasValue(value.AsString);
		}
		public bool hasKey(JSONValue key){
			return hasKey(key.AsString);
		}
		public bool hasKey(string key){
			// Does not call stringToObject, so a String holding JSON text reports no keys here.
			foreach (var t in objectValue) {
				if(t.Key == key)
					return true;
			}
			return false;
		}
		public void hasKeyException(string tKey, string tTag = "", string tDefaultValue = "", Action<object> tLogFunc = null){
			if(!hasKey(tKey)){
				string msg;
				if(tTag != string.Empty){
					msg = tTag+" : need "+tKey+" key's value. setDefaultValue : "+tDefaultValue;
				}else{
					msg = "need "+tKey+" key's value. setDefaultValue : "+tDefaultValue;
				}
				// With exceptions on, this throws before any default is written.
				if(enableException)
					throw new Exception(msg);
				// Only with exceptions off is the default stored through the indexer; the method
				// still throws afterward if no log function is given.
				this[tKey].AsString = tDefaultValue;
				if(tLogFunc != null)
					tLogFunc(msg);
				else
					throw new Exception(msg);
			}
		}
		public bool hasValue(string value){
			foreach (var t in objectValue) {
				if(t.Value.AsString == value)
					return true;
			}
			return false;
		}
		public void Add(string key, JSONValue item) {
			stringToObject();
			// A null or empty key is stored under a Guid key, so it appends like Add(item) but
			// tags the value Dict.
			if(!string.IsNullOrEmpty(key)){
				if(objectValue.ContainsKey(key))
					objectValue[key] = item;
				else
					objectValue.Add (key, item);
			}else{
				objectValue.Add (Guid.NewGuid ().ToString (), item);
			}
			ValueType = JSONValueType.Dict;
		}
		public void Add(JSONValue item) {
			stringToObject();
			objectValue.Add (Guid.NewGuid ().ToString (), item);
			ValueType = JSONValueType.Array;
		}
		public JSONValue RemoveByKey(string key) {
			stringToObject();
			if (!objectValue.ContainsKey (key))
				return null;
			JSONValue tT = objectValue [key];
			removeKeepingOrder (key);
			return tT;
		}
		public JSONValue RemoveByIndex(int index) {
			stringToObject();
			if (index < 0 || index >= objectValue.Count)
				return null;
			var fT = objectValue.ElementAt(index);
			removeKeepingOrder (fT.Key);
			return fT.Value;
		}
		public JSONValue Remove(JSONValue node) {
			stringToObject();
			try {
				// The match uses == on JSONValue; with no match First throws and the catch returns
				// null.
				var fT = objectValue.Where (k => k.Value == node).First ();
				removeKeepingOrder (fT.Key);
				return node;
			} catch {
				return null;
			}
		}
		/// <summary>
		/// Dictionary.Remove leaves a free slot that the next Add fills, which would put an
		/// appended element at the removed position; the rest is added again in order instead.
		/// </summary>
		void removeKeepingOrder(string key) {
			// ToList collects the remaining entries before Clear empties the dictionary they come
			// from.
			var rest = objectValue.Where (k => k.Key != key).ToList ();
			objectValue.Clear ();
			foreach (var kv in rest)
				objectValue.Add (kv.Key, kv.Value);
		}
		public void Clear() {
			stringToObject();
			objectValue.Clear ();
		}
		/// <summary>
		/// Static, so one setting governs hasKeyException for every instance; it starts as true.
		/// </summary>
		public static bool enableException = true;
		public string ToJsonString() {
			if (this.ValueType == JSONValueType.Dict) {
				string tJSON = "{";
				foreach (KeyValuePair<string, JSONValue> n in objectValue) {
					// The opening "{" has length 1 and "[ " has length 2, so neither gets a
					// separator until one entry has been written.
					if (tJSON.Length > 2) {
						tJSON += ", ";
					}	
					tJSON += "\"" + Escape(n.Key) + "\":" + n.Value.ToJsonString ();
				}
				tJSON += "}";
				return tJSON;
			}
			if (this.ValueType == JSONValueType.Array) {
				string tJSON = "[ ";
				foreach (KeyValuePair<string, JSONValue> n in objectValue) {
					if (tJSON.Length > 2) {
						tJSON += ", ";
					}	
					// Arrays write only the values; the Guid keys never appear in the output.
					tJSON += n.Value.ToJsonString ();
				}
				tJSON += " ]";
				return tJSON;
			}
			if (this.ValueType == JSONValueType.String)
				return "\"" + Escape(this.AsString) + "\"";
			if (this.ValueType == JSONValueType.Int || this.ValueType == JSONValueType.Long)
				return this.AsLong + "";
			if (this.ValueType == JSONValueType.Double || this.ValueType == JSONValueType.Float)
				return this.AsDouble.ToString (CultureInfo.InvariantCulture);
			if (this.ValueType == JSONValueType.Bool) {
				if (this.AsBool)
					return "true";
				else
					return "false";	
			}
			return "null";
		}
		internal static string Escape(string text) {
			// Null and empty text are returned unchanged.
			if (string.IsNullOrEmpty(text))
			return text;
			string re = string.Empty;
			foreach (var c in text) {
				switch (c) {
					case '\\': re += "\\\\"; break;
					case '"': re += "\\\""; break;
					case '\n': re += "\\n"; break;
					case '\r': re += "\\r"; break;
					case '\t': re += "\\t"; break;
					case '\b': re += "\\b"; break;
					case '\f': re += "\\f"; break;
					// Any character not listed above, including other control characters, is
					// copied unchanged.
					default: re += c; break;
				}
			}
			return re;
		}
	}
}
