/*
 * Table cell for one gacha result: it finds the artifact row by type and index, shows its icon and
 * passes icon clicks to OnClickedCellAction.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using DrariTix.Artifact;

namespace DrariTix.Gacha{
	public class GachaResultCell : TableViewCell {

		[SerializeField]
		private GachaResultCellHolder holder;

		public void setAritfact(int _type, int _index){
			
			QuabeNex.DBRow _artifactRow = DBController.artifactDB.getRow ("type", _type.ToString (), _index);

			holder.Icon.SetArtifact (_artifactRow["no"].AsInt);
			// The delegate is read now, so a later reassignment of OnClickedCellAction does not
			// reach this icon.
			holder.Icon.OnClickedIcon = this.OnClickedCellAction;
		}
	}
}
