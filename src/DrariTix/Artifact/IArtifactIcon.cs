/*
 * Artifact icon contract: set its artifact, report clicks by number.
 */
namespace DrariTix.Artifact
{
	public interface IArtifactIcon
	{
		System.Action<int> OnClickedIcon { get; set; }
		void SetArtifact(int _artifactNo);
	}
}
