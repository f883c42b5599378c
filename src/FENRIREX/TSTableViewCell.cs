using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// One row's cell of a TSTableView.
    /// </summary>
    public class TSTableViewCell : MonoBehaviour
    {
        /// <summary>
        /// Whether this cell's row is the table's selected row.
        /// </summary>
        public bool Selected { get; set; }
    }
}
