/*
 * References for the gacha result popup, whose close button raises OnClickedCloseButtonActions.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using DrariTix.Artifact;

namespace DrariTix.Gacha.Result{
	public class GachaResultHolder : MonoBehaviour {

		public event System.Action OnClickedCloseButtonActions;

		public Image BackgroudImage;

		public TableView TableView;
		public TableViewCell TableCellPrefab;

		public IArtifactView ArtifactView{
			get{ return artifactView; }
		}
		[SerializeField]
		private ArtifactView artifactView;

		public void OnClickedCloseButton(){
			// Invoked without a null check, so it throws NullReferenceException when nothing has
			// subscribed.
			OnClickedCloseButtonActions ();
		}
	}
}
