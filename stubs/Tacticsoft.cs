// Stand-in for the Tacticsoft table view: one cell per row from the data source, under the table,
// reusing cells by reuseIdentifier.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
	public interface ITableViewDataSource
	{
		int GetNumberOfRowsForTableView(TableView tableView);
		float GetHeightForRowInTableView(TableView tableView, int row);
		TableViewCell GetCellForRowInTableView(TableView tableView, int row);
	}

	public class TableViewCell : MonoBehaviour
	{
		public int cellIndex;
		public Action<int> OnClickedCellAction;
		public virtual string reuseIdentifier { get { return GetType().Name; } }
		public void SetCellIndex(int index) { cellIndex = index; }

		/// <summary>The cell's tap: hands its index to OnClickedCellAction.</summary>
		public void OnClickedCell() { if (OnClickedCellAction != null) OnClickedCellAction(cellIndex); }
	}

	public class TableView : MonoBehaviour
	{
		ITableViewDataSource _dataSource;
		bool requiresReload;
		readonly List<TableViewCell> visible = new List<TableViewCell>();
		readonly List<TableViewCell> reusable = new List<TableViewCell>();

		/// <summary>Setting the data source asks for a reload at the next frame.</summary>
		public ITableViewDataSource dataSource { get { return _dataSource; } set { _dataSource = value; requiresReload = true; } }

		public void ReloadData()
		{
			requiresReload = false;
			foreach (var cell in visible) { cell.gameObject.SetActive(false); reusable.Add(cell); }
			visible.Clear();
			int rows = _dataSource.GetNumberOfRowsForTableView(this);
			for (int row = 0; row < rows; row++)
			{
				var cell = _dataSource.GetCellForRowInTableView(this, row);
				cell.transform.SetParent(transform, false);
				cell.transform.SetAsLastSibling();
				cell.gameObject.SetActive(true);
				visible.Add(cell);
			}
		}

		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			var cell = reusable.Find(c => c.reuseIdentifier == reuseIdentifier);
			if (cell != null) reusable.Remove(cell);
			return cell;
		}

		void Update() { if (requiresReload && _dataSource != null) ReloadData(); }
	}
}
