/// <summary>
/// Poses of the stage characters.
/// </summary>
public enum AzState
{
	normal,
	success,
	hint,
	fail,
	scream
}
