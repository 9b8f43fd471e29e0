/*
 * Exposes the inspector-assigned ArtifactIcon array as IArtifactIcon, through which cells wire and
 * fill their icons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrariTix.Artifact.Collection{
	public class ArtifactCollectionCellHolder : MonoBehaviour {
		public IArtifactIcon[] ArtifactIcons{
			get{
				return artifactIcons;
			}
		}

		[SerializeField]
		private ArtifactIcon[] artifactIcons;
	}
}
