/*
 * Drives a scrollable list of every quiz in quizDB, with one CollectionTableCell per row, plus a
 * header showing total stars, grade name and best combo. open pushes close onto the back-key
 * stack, shows the panel, reloads the table and refreshes the header. Every way out goes through
 * close, which pops the last back-key entry, so each open is matched by one close. Picking a cell
 * or the close button sets the current quiz index in DBController before the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DrariTix;
using Tacticsoft;
using QuabeNex;

public class CollectionController : MonoBehaviour, ITableViewDataSource 
{
	public TableView		uTableView;
	public CollectionTableCell	uTableCellPrefab;

	public Text				uStarText;
	public Text				uCloseButtonTitle;
	public Text				uGradeNameText;
	public Text				uComboText;
	public GradeController		uGradeController;

	public void Init () 
	{
		// Init must run before open, because the table asks this object for its rows and cells;
		// the panel starts hidden.
		uTableView.dataSource	= this;
		gameObject.SetActive(false);
		uGradeController.Init();
	}
	public void reloadTable ()
	{
		uTableView.ReloadData();
	}

	public int GetNumberOfRowsForTableView (TableView tableView) 
	{
		// The row count is the whole quizDB, collected or not; whether a row is locked is decided
		// inside the cell.
		return DBController.quizDB.getSize();
	}
	
	public float GetHeightForRowInTableView (TableView tableView, int row) 
	{
		// Every row uses the same fixed height of 125 units.
		return 125.0f;
	}
	
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row) 
	{
		// A reused cell keeps its click subscription, so the handler is attached only when a new
		// cell is instantiated; attaching it on every reuse would call onClickedCell several times
		// per tap.
		CollectionTableCell cell = tableView.GetReusableCell(uTableCellPrefab.reuseIdentifier) as CollectionTableCell;
		if (cell == null)
		{
			cell = GameObject.Instantiate(uTableCellPrefab);
			cell.name = "CellInstance";
			cell.OnClickedCallback += onClickedCell;
		}
		// Rows follow quizDB order; the cell works out its own index and lock state from this quiz
		// number.
		cell.SetNo (DBController.quizDB[row]["no"].AsInt);

		return cell;
	}

	public void close ()
	{
		BackKeyController.Instance.RemoveLastBackButtonAction();
		gameObject.SetActive(false);
	}
	public void open ()
	{
		// close removes whichever entry is last, so this assumes nothing else pushes an entry
		// between this open and its close.
		BackKeyController.Instance.AddBackButtonAction(close);
		gameObject.SetActive(true);
		reloadTable();

		uStarText		.text = DBController.getTotalStar().ToString();
		uGradeNameText	.text = DBController.getCurrentGradeName();
		uComboText		.text = "최대콤보 : " + DBController.optionDB["combo"]["value"].AsInt.ToString();

		// Any other game mode leaves the button title unchanged.
		if (DBController.CurrentGameMode == GameMode.normal)
		{
			uCloseButtonTitle.text = "닫기";
		}
		else if (DBController.CurrentGameMode == GameMode.collection)
		{
			uCloseButtonTitle.text = "마지막 문제 풀기";
		}
	}
	private void onClickedCell (int tQuizIndex)
	{
		// The index comes from the cell's OnClicked and is a quizDB row index, not a quiz number.
		DBController.SetCurrentQuizIndex(tQuizIndex);
		close();
	}
	public void onClickedCloseButton ()
	{
		// In collection mode the close button also moves to the last quiz; in normal mode it only
		// closes.
		if (DBController.CurrentGameMode == GameMode.collection)
		{
			DBController.SetCurrentQuizIndexToLastIndex();
		}

		close();
	}
	public void onClickedGradeButton ()
	{
		uGradeController.open();
	}
}
