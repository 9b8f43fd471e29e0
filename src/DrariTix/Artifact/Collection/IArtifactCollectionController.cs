/*
 * Artifact collection controller contract: a single Open call.
 */
namespace DrariTix.Artifact.Collection
{
	public interface IArtifactCollectionController
	{
		void Open();
	}
}
