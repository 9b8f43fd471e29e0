/*
 * Drives the cartoon list scene. It fills a TableView with one row per cartoon plus a trailing
 * placeholder row, shows a cartoon's GameObject when its cell is clicked, and loads BackSceneName
 * on close. The static fields carry a request across a scene load: OpenCatoon finds a cartoon
 * unlocked by the last quiz, sets BackSceneName to "StudyGame", records the index and loads the
 * "Catoon" scene, whose Awake then opens that cartoon.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.SceneManagement;

namespace DrariTix.Catoon{
	public class CatoonController : MonoBehaviour, ITableViewDataSource {

		public static string BackSceneName = "Title";

		public static bool isDirectOpen = false;
		public static int openCatoonIndex = -1;

		[SerializeField]
		private CatoonHolder holder;

		public static void SetDirectOpen(int _catoonIndex){
			openCatoonIndex = _catoonIndex;
			isDirectOpen = true;
		}

		private void Awake(){

			holder.OnClickedButtonActions.Add ("close", () => { moveToScene(); });

			// The database must be loaded before the table is given its data source, because the
			// row count reads catoonDB.
			DBController.initDB ();

			initTable ();

			if (isDirectOpen && openCatoonIndex >= 0) {
				openCatoon (openCatoonIndex);
				// The index is cleared so that a later load of the scene opens nothing;
				// isDirectOpen stays true, but the check also needs an index of zero or more.
				openCatoonIndex = -1;
			}
		}
		
		public void open(){
			BackKeyController.Instance.AddBackButtonAction (moveToScene);
			gameObject.SetActive (true);
		}

		private void moveToScene(){
			UnityEngine.SceneManagement.SceneManager.LoadScene (BackSceneName);
		}
		
		public void initTable(){

			holder.TableView.dataSource = this;

		}

		public int GetNumberOfRowsForTableView(TableView tableView)
		{
			// The extra row is the placeholder that CatoonTableCellController shows for any index
			// past the cartoon table.
			return DBController.catoonDB.getSize()+1;
		}
		
		public float GetHeightForRowInTableView(TableView tableView, int row)
		{
			return (120);
		}
		public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
		{
			CatoonTableCellController _cell = tableView.GetReusableCell (holder.TableCellPrefab.reuseIdentifier) as CatoonTableCellController;

			if ( _cell == null )
			{
				_cell = (CatoonTableCellController)GameObject.Instantiate<TableViewCell>(holder.TableCellPrefab);
				_cell.name = "CellInstance";
				// The click handler is set only on new instances, and reused cells keep it.
				_cell.OnClickedCellAction = openCatoon;
			}

			// The static type is CatoonTableCellController, so this calls its SetCellIndex, which
			// also fills the title and the button.
			_cell.SetCellIndex (row);

			return _cell;
		}
	
		private void openCatoon(int _catoonIndex){
			// Rejects the placeholder row and any index with no matching cartoon object.
			if (_catoonIndex >= holder.Catoons.Length || _catoonIndex < 0) {
				return;
			}
			holder.Catoons [_catoonIndex].SetActive (true);
		}

		public static bool OpenCatoon(){

			int _quizNo = DBController.GetLastQuizIndex ();
			if (_quizNo >= DBController.quizDB.getSize ()) return false;
			QuabeNex.DBRow _quizRow = DBController.quizDB [_quizNo];

			for (int i = 0; i < DBController.catoonDB.getSize (); i++) {
				// Opens the first cartoon whose openStage equals the quiz's "no" value.
				if (DBController.catoonDB [i]["openStage"].AsInt == _quizRow ["no"].AsInt) {
					BackSceneName = "StudyGame";

					SetDirectOpen (i);
					SceneManager.LoadScene ("Catoon");
					return true;
				}
			}

			return false;
		}
	}
}
