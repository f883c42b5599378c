namespace FENRIREX
{
    /// <summary>
    /// Supplies a TSTableView with its rows; implemented by the table's owner.
    /// </summary>
    public interface ITSTableViewHandler
    {
        int GetNumberOfRows(TSTableView tableView);

        TSTableViewCell GetCellForRow(TSTableView tableView, int row);
    }
}
