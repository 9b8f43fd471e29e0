namespace TaldaRix
{
	public enum JSONValueType
	{
		/// <summary>
		/// None is a fresh node's type, and ToJsonString writes it as null.
		/// </summary>
		None,
		Dict,
		Array,
		String,
		Int,
		Long,
		Float,
		Double,
		Bool
	}
}
