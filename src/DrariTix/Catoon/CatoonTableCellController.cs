/*
 * Fills one row of the cartoon list: rows past the cartoon table show a disabled placeholder, and
 * other rows are either enabled with the cartoon's name or locked with the count needed.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

namespace DrariTix.Catoon{
	public class CatoonTableCellController : TableViewCell {
		
		[SerializeField]
		private CatoonTableCellHolder holder;

		public void SetCellIndex(int _cellIndex){
			
			cellIndex = _cellIndex;

			if (_cellIndex >= DBController.catoonDB.getSize ()) {
				holder.TitleText.text = "다음 업데이트를 기다려주세요!";
				holder.TitleButton.interactable = false;

				return;
			}
				
			// Example: last quiz index 9 gives 10, so a cartoon with openStage 10 is unlocked and
			// one with openStage 11 stays locked.
			if (DBController.GetLastQuizIndex () + 1 >= DBController.catoonDB [cellIndex] ["openStage"].AsInt) {
				holder.TitleButton.interactable = true;
				holder.TitleText.text = DBController.catoonDB [cellIndex] ["name"].AsString;
			} else {
				holder.TitleButton.interactable = false;
				holder.TitleText.text = DBController.catoonDB [cellIndex] ["openStage"].AsInt.ToString () + "문제 획득 후 열립니다!";
			}
		}

	}

}
