/*
 * Artifact view contract: show an artifact by number, toggle visibility.
 */
namespace DrariTix.Artifact
{
	public interface IArtifactView
	{
		void SetNo(int _no);
		void SetActive(bool _isEnabled);
	}
}
