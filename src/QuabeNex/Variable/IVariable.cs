/*
 * A model column: a string value, settable from a JSON value.
 */
using TaldaRix;

namespace QuabeNex.Variable
{

	public interface IVariable
	{

		string Value {get; set;}

		void SetByJson(TaldaRix.JSONValue tValue);

	}
}
