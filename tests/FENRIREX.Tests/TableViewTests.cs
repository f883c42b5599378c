/*
 * Checks what TSTableViewNavigation does when the EventSystem selects its table: which cell is
 * marked and focused, when the table scrolls to the selected row, and which rows it loads. Handler
 * supplies a row count and builds one cell per requested row, recording each request in asked so
 * that tests can check the load order. Each table is created with its own EventSystem so that the
 * Select helper has a current EventSystem to use.
 */
using System.Collections.Generic;
using FENRIREX;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TableViewTests : SceneTest
{
    private class Handler : ITSTableViewHandler
    {
        public int rows;
        /// <summary>
        /// Row indexes in request order, which shows what the table loaded and when.
        /// </summary>
        public readonly List<int> asked = new List<int>();

        public int GetNumberOfRows(TSTableView tableView)
        {
            return rows;
        }

        public TSTableViewCell GetCellForRow(TSTableView tableView, int row)
        {
            asked.Add(row);
            return new GameObject("row" + row).AddComponent<TSTableViewCell>();
        }
    }

    private static TSTableView Table(Handler handler)
    {
        new GameObject("events").AddComponent<EventSystem>();
        // The table is reached through the navigation component, which is what reacts to the table
        // being selected.
        TSTableView table = new GameObject("table").AddComponent<TSTableViewNavigation>().TableView;
        table.TableViewHandler = handler;
        return table;
    }

    private static void Select(GameObject selection)
    {
        EventSystem.current.SetSelectedGameObject(selection);
    }

    private static GameObject Focused
    {
        get { return EventSystem.current.currentSelectedGameObject; }
    }

    [Fact]
    public void SelectingTable_WithNoSelectedRow_SelectsAndFocusesFirstCell()
    {
        TSTableView table = Table(new Handler { rows = 10 });

        Select(table.gameObject);

        // With no row selected beforehand, row 0 is chosen and given focus.
        Assert.Equal(0, table.SelectedCellIndex);
        Assert.True(table.GetCellAtIndex(0).Selected);
        Assert.Same(table.GetCellAtIndex(0).gameObject, Focused);
    }

    [Fact]
    public void SelectingTable_WithSelectedRowOffScreen_ScrollsToIt()
    {
        Handler handler = new Handler { rows = 10 };
        TSTableView table = Table(handler);
        // Only rows 0 to 2 are loaded at first.
        TSTableViewCell first = table.GetCellAtIndex(0);

        Assert.True(table.SelectCell(7));
        Select(table.gameObject);

        // Scrolling to row 7 loads rows 5 to 7 and drops rows 0 to 2, deactivating their cells.
        Assert.Null(table.GetCellAtIndex(0));
        Assert.Null(table.GetCellAtIndex(2));
        Assert.NotNull(table.GetCellAtIndex(5));
        Assert.True(table.GetCellAtIndex(7).Selected);
        Assert.False(first.gameObject.activeSelf);

        // Back up one row: only row 4 is asked for, and the previous row's cell is unmarked.
        TSTableViewCell seventh = table.GetCellAtIndex(7);
        table.SelectCell(4);
        // Clearing the selection first makes the next Select a new selection, since selecting the
        // object already selected does nothing.
        Select(null);
        Select(table.gameObject);

        Assert.False(seventh.Selected);
        Assert.Null(table.GetCellAtIndex(7));
        Assert.True(table.GetCellAtIndex(4).Selected);
        // 0, 1 and 2 are the first screen, 5, 6 and 7 come after the scroll to row 7, and 4 is the
        // single row added when backing up.
        Assert.Equal(new[] { 0, 1, 2, 5, 6, 7, 4 }, handler.asked);
    }

    [Fact]
    public void SelectingTable_WithSelectedRowShown_MarksAndFocusesThatCell()
    {
        TSTableView table = Table(new Handler { rows = 10 });
        TSTableViewCell cell = table.GetCellAtIndex(1);

        table.SelectCell(1);
        Select(table.gameObject);

        Assert.Equal(1, table.SelectedCellIndex);
        Assert.True(cell.Selected);
        Assert.Same(cell.gameObject, Focused);
    }

    [Fact]
    public void SelectingTable_WhenRowsWereAddedUnderTheSelection_WarnsAndLoadsTheCell()
    {
        Handler handler = new Handler { rows = 1 };
        TSTableView table = Table(handler);
        // The table saw one row when built, so row 2 lies beyond what it has loaded.
        handler.rows = 10;
        table.SelectCell(2);

        string log = Log(() => Select(table.gameObject));

        Assert.Contains("Warning: TSTableViewNavigation: Technically", log);
        // Despite the warning, row 2's cell is loaded and marked.
        Assert.True(table.GetCellAtIndex(2).Selected);
    }

    [Fact]
    public void EmptyTable_SelectsNothing_AndOutOfRangeRowsAreRefused()
    {
        TSTableView table = Table(new Handler());

        Select(table.gameObject);

        // -1 means no row is selected, and focus stays on the table itself.
        Assert.Equal(-1, table.SelectedCellIndex);
        Assert.Same(table.gameObject, Focused);
        Assert.False(table.SelectCell(0));
        // Both a row past the end and a negative row are refused.
        Assert.False(table.SelectCell(-1));
    }
}
