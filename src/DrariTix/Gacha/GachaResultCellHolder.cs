/*
 * Holds the artifact icon that GachaResultCell fills and wires for clicks.
 */
using UnityEngine;
using DrariTix.Artifact;

namespace DrariTix.Gacha{
	public class GachaResultCellHolder : MonoBehaviour {
		public ArtifactIcon Icon;
	}

}
