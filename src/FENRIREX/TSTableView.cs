/*
 * Shows a window of rows, visibleRowCount at a time, with a cell from the TableViewHandler for
 * each shown row. Scrolling to a row releases the cells of the rows that leave the window and
 * asks the handler for the rows that come in. Selecting the table hands on to its
 * TSTableViewNavigation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FENRIREX
{
    public class TSTableView : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// How many rows are shown at once.
        /// </summary>
        [SerializeField]
        int visibleRowCount = 3;

        ITSTableViewHandler tableViewHandler;
        int firstVisibleRow = 0;
        int selectedCellIndex = -1;
        Dictionary<int, TSTableViewCell> visibleCells = new Dictionary<int, TSTableViewCell>();

        /// <summary>
        /// Supplies the rows; setting it loads the cells of the rows shown.
        /// </summary>
        public ITSTableViewHandler TableViewHandler
        {
            get { return tableViewHandler; }
            set
            {
                tableViewHandler = value;
                LoadVisibleCells();
            }
        }

        /// <summary>
        /// The selected row, or -1 when none is.
        /// </summary>
        public int SelectedCellIndex
        {
            get { return selectedCellIndex; }
        }

        int NumberOfRows
        {
            get { return tableViewHandler == null ? 0 : tableViewHandler.GetNumberOfRows(this); }
        }

        /// <summary>
        /// Selects the row at index and marks its cell, if shown; false when there is no such row.
        /// </summary>
        public bool SelectCell(int index)
        {
            if (index < 0 || index >= NumberOfRows)
            {
                return false;
            }

            TSTableViewCell previousCell = GetCellAtIndex(selectedCellIndex);
            if (previousCell != null)
            {
                previousCell.Selected = false;
            }

            selectedCellIndex = index;

            TSTableViewCell cell = GetCellAtIndex(index);
            if (cell != null)
            {
                cell.Selected = true;
            }
            return true;
        }

        /// <summary>
        /// The cell shown for the row at index, or null when that row isn't shown.
        /// </summary>
        public TSTableViewCell GetCellAtIndex(int index)
        {
            TSTableViewCell cell;
            visibleCells.TryGetValue(index, out cell);
            return cell;
        }

        public bool IsCellVisible(int index)
        {
            return index >= firstVisibleRow && index < firstVisibleRow + visibleRowCount;
        }

        /// <summary>
        /// Scrolls the least that shows the row at index.
        /// </summary>
        public void EnsureCellIsVisible(int index)
        {
            if (index < firstVisibleRow)
            {
                firstVisibleRow = index;
            }
            else if (index >= firstVisibleRow + visibleRowCount)
            {
                firstVisibleRow = index - visibleRowCount + 1;
            }

            LoadVisibleCells();
        }

        void LoadVisibleCells()
        {
            int lastRow = Math.Min(firstVisibleRow + visibleRowCount, NumberOfRows);

            foreach (int row in new List<int>(visibleCells.Keys))
            {
                if (row < firstVisibleRow || row >= lastRow)
                {
                    visibleCells[row].gameObject.SetActive(false);
                    visibleCells.Remove(row);
                }
            }

            for (int row = firstVisibleRow; row < lastRow; row++)
            {
                if (!visibleCells.ContainsKey(row))
                {
                    TSTableViewCell cell = tableViewHandler.GetCellForRow(this, row);
                    cell.transform.SetParent(transform);
                    cell.Selected = row == selectedCellIndex;
                    visibleCells.Add(row, cell);
                }
            }
        }

        public void OnSelect(BaseEventData eventData)
        {
            OnCellTransition(true);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            OnCellTransition(false);
        }

        /// <summary>
        /// Links selecting the table to selecting a cell, through TSTableViewNavigation.OnSelect.
        /// </summary>
        void OnCellTransition(bool selected)
        {
            TSTableViewNavigation navigation = GetComponent<TSTableViewNavigation>();
            if (navigation != null)
            {
                navigation.OnSelect(selected);
            }
        }
    }
}
