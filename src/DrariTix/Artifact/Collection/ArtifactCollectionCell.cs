using UnityEngine;
using Tacticsoft;
using DrariTix.Artifact;

namespace DrariTix.Artifact.Collection{
	/// <summary>
	/// Collection row holding several artifact icons.
	/// </summary>
	public class ArtifactCollectionCell : TableViewCell {

		/// <summary>
		/// Icons per row; SetCell numbers artifacts from this.
		/// </summary>
		public const int ARTIFACT_COUT_OF_CELL = 5;

		[SerializeField]
		private ArtifactCollectionCellHolder holder;

		public System.Action<int> OnClickedIcon;

		void Awake(){
			for (int i = 0; i < holder.ArtifactIcons.Length; i++) {
				holder.ArtifactIcons [i].OnClickedIcon = callIconAction;
			}	
		}

		void callIconAction(int _artifactNo){
			// Throws if no listener was assigned before an icon is clicked.
			OnClickedIcon (_artifactNo);
		}

		public void SetCell(int _cellNo){
			SetCellIndex (_cellNo);
						
			for (int i = 0; i < holder.ArtifactIcons.Length; i++) {
				// Artifact numbers start at 1, so row 2 with 5 icons shows numbers 11 to 15; an icon
				// past the last artifact, in a partial row, is hidden.
				int no = _cellNo * ARTIFACT_COUT_OF_CELL + i + 1;
				((MonoBehaviour)holder.ArtifactIcons[i]).gameObject.SetActive(no <= DBController.artifactDB.getSize());
				holder.ArtifactIcons[i].SetArtifact(no);
			}
		}
	}
}
