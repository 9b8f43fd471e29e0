/// <summary>
/// A house ad built into the exit popup.
/// </summary>
public interface IFinishAds
{
	void startAnimation();
	void stopAnimation();
	void MoveToStore(string _campainName);
}
