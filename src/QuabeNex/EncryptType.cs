/*
 * Encryption choices for a stored field value: none, int, double, JSON.
 */
namespace QuabeNex
{
	public enum EncryptType
	{
		NONE,
		INT,
		DOUBLE,
		JSON
	}
}
