/*
 * Gacha result popup contract, opened with the drawn artifact number.
 */
namespace DrariTix.Gacha.Result
{
	public interface IGachaResultController
	{
		void Open(int _artifactNo);
	}
}
