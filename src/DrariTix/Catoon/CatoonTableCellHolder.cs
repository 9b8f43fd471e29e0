/*
 * Text and button references for one cartoon list row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrariTix.Catoon{
	public class CatoonTableCellHolder : MonoBehaviour {
		public Text TitleText;
		public Button TitleButton;
	}
}
