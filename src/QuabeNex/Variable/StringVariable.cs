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

		/// <summary>
		/// A null node leaves the value as it is. Parsed JSON null arrives as the text "null".
		/// </summary>
		public void SetByJson(TaldaRix.JSONValue tValue)
		{
			if (tValue == null)
			{
				return;
			}
			Value = tValue.AsString;
		}

		public override string ToString()
		{
			return Value;
		}

	}
}
