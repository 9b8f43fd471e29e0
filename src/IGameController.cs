/// <summary>
/// Marker interface for game controllers; it declares no members.
/// </summary>
public interface IGameController
{
}
