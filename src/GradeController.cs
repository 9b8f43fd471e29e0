/*
 * Lists grade levels in a table, with rows from level 0 up to one past the current grade, and only
 * the last row drawn locked. open pushes close onto the back-key stack and reloads the table;
 * close pops that entry.
 */
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;

public class GradeController : MonoBehaviour, ITableViewDataSource 
{
	public TableView uTableView;
	public GradeTableCell	uTableCellPrefab;

	public void Init ()
	{
		uTableView.dataSource	= this;
	}

	public int GetNumberOfRowsForTableView (TableView tableView) 
	{
		// At current level 3 this gives 5 rows, levels 0 to 4, so the next grade appears as the
		// locked last row.
		return DBController.getCurrentGradeLevel() + 2;
	}
	public float GetHeightForRowInTableView (TableView tableView, int row) 
	{
		return 125.0f;
	}

	public TableViewCell GetCellForRowInTableView (TableView tableView, int row) 
	{
		GradeTableCell cell = tableView.GetReusableCell(uTableCellPrefab.reuseIdentifier) as GradeTableCell;
		if (cell == null)
		{
			cell = GameObject.Instantiate(uTableCellPrefab);
			cell.name = "CellInstance";
		}
		
		cell.setGradeName(DBController.getGradeNameByLevel(row));
		// Asks the data source for the row count again; only the row where row + 1 equals that
		// count is disabled.
		cell.setEanbled(!(uTableView.dataSource.GetNumberOfRowsForTableView(uTableView) == row + 1));

		return cell;
	}

	public void open ()
	{
		BackKeyController.Instance.AddBackButtonAction(close);
		gameObject.SetActive(true);
		uTableView.ReloadData();
	}
	public void close ()
	{
		BackKeyController.Instance.RemoveLastBackButtonAction();
		gameObject.SetActive(false);
	}
}
