/// <summary>
/// Marker interface for pad controllers; it declares no members.
/// </summary>
public interface IPadController
{
}
