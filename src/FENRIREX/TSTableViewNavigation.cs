using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// Key navigation component for TSTableViews.
    /// </summary>
    [RequireComponent(typeof(TSTableView))]
    public class TSTableViewNavigation : TSKeyNavigation
    {
        /// <summary>
        /// If true, and buttons are set to AttemptToSelect when empty, then they will select the table.
        /// </summary>
        public bool attemptToSelectOverridesWhenEmpty = true;

        private TSTableView tableView;
        /// <summary>
        /// The tableView that this component is attached to.
        /// </summary>
        public TSTableView TableView
        {
            get { if (tableView == null) { tableView = GetComponent<TSTableView>(); } return tableView; }
        }

        /// <summary>
        /// Called from TSTableView.OnCellTransition, links selecting the table to selecting the cell.
        /// </summary>
        /// <param name="selected">Whether the table is selected or not</param>
        public void OnSelect(bool selected)
        {
            if (!selected) { return; }
            if (TableView.TableViewHandler.GetNumberOfRows(TableView) == 0 && attemptToSelectOverridesWhenEmpty) { return; }
            if (TableView.SelectedCellIndex == -1)
            {
                if (!TableView.SelectCell(0)) { return; }
                TSTableViewCell selectedCell = TableView.GetCellAtIndex(TableView.SelectedCellIndex);
                if (selectedCell != null)
                {
                    UGUIUtil.SetSelectedGameObject(selectedCell.gameObject);
                }
                TableView.EnsureCellIsVisible(TableView.SelectedCellIndex);
            }
            else if (TableView.IsCellVisible(TableView.SelectedCellIndex))
            {
                TSTableViewCell cell = TableView.GetCellAtIndex(TableView.SelectedCellIndex);
                if (cell != null)
                {
                    cell.Selected = true;
                    UGUIUtil.SetSelectedGameObject(cell.gameObject);
                }
                else
                {
                    // Occurs when cell count changes (but still contains current selected index)
                    // and selected cell goes off screen, and then a move event happens
                    FENRIREXDebug.LogWarning("TSTableViewNavigation: Technically, this error shouldn't occur. But it might. So here's a debug message to inform you.", this);
                    TableView.EnsureCellIsVisible(TableView.SelectedCellIndex);
                }
            }
            else
            {
                var cell = TableView.GetCellAtIndex(TableView.SelectedCellIndex);
                if (cell != null)
                {
                    cell.Selected = true;
                    UGUIUtil.SetSelectedGameObject(cell.gameObject);
                }
                TableView.EnsureCellIsVisible(TableView.SelectedCellIndex);
            }
        }
    }
}
