/*
 * Log verbosity levels, scroll axes as combinable bit flags, and nine pivot positions ordered row
 * by row from top-left.
 */
namespace FENRIREX
{
    #region Public Utility Enums

    public enum DebugLogLevels
    {
        None = 1 << 0,
        Normal = 1 << 1,
        /// <summary>
        /// All is 3, the union of the None (1) and Normal (2) bits.
        /// </summary>
        All = 3
    }

    public enum ScrollRectDirection
    {
        None = 0,
        Horizontal = 1 << 0,
        Vertical = 1 << 1,
        Both = Horizontal | Vertical
    }

    public enum PivotEnum
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    #endregion
}
