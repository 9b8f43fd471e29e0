/// <summary>
/// The boards of the pad, one shown at a time.
/// </summary>
public enum BottomLayer
{
	keyboard,
	hint,
	result,
	fail,
	share,
	ending,
	count
}
