/*
 * Fills one artifact display from the artifact table by its number and loads the image and border
 * sprites from Resources. It shows full details if the user's artifact table holds that key, or a
 * blacked-out placeholder otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using QuabeNex;

namespace DrariTix.Artifact{
	public class ArtifactView : MonoBehaviour ,IArtifactView {
		[SerializeField]
		private ArtifactViewHolder	holder;

		public void SetNo( int _no ) {
			DBRow artifact_row = DBController.artifactDB[ _no.ToString() ] ;

			int type =artifact_row["type"].AsInt ;


			holder.ArtifactImage.sprite = Resources.Load<Sprite>("Artifact/" +artifact_row["image"].AsString);
			// The border sprite name ends in the type number; for example, type 2 loads
			// ArtifactSmallPopUpCell2.
			holder.BorderImage.sprite = Resources.Load<Sprite>("ArtifactViewBorder/ArtifactSmallPopUpCell" +type.ToString());
			
			
			holder.TypeText.text = type.ToString();
			holder.ClassText.text = artifact_row["class"].AsString;
			int index = DBController.userArtifactDB.getRowIndexByKey(_no.ToString()) ;
			// A negative index means the user's table lacks this artifact.
			if( index < 0 ) {
				holder.ArtifactImage.color = new Color(0.0f,0.0f,0.0f ) ;
				holder.CountText.text = "-";
				holder.DiscriptionText.text = "????";
				holder.NameText.text = "???";
			} else {
				holder.ArtifactImage.color = new Color(1.0f,1.0f,1.0f ) ;
				holder.CountText.text = DBController.getUserArtifactCount( _no ).ToString() ;
				holder.DiscriptionText.text = artifact_row["discription"].AsString ;
				holder.NameText.text = artifact_row["name"].AsString ;
			}
		}

		public void SetActive( bool _isEnabled ) {
			this.gameObject.SetActive(_isEnabled) ;
		}
	}
}
