/*
 * A plain string column; SetByJson stores the JSON value read as a string.
 */
using TaldaRix;

namespace QuabeNex.Variable
{

	public class StringVariable : IVariable
	{

		public string Value {get; set;}

		public StringVariable(string tValue)
		{
			Value = tValue;
		}

		public void SetByJson(TaldaRix.JSONValue tValue)
		{
			Value = tValue.AsString;
		}

	}
}
