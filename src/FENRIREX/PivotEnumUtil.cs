/*
 * Maps between nine named anchor positions and points on a grid where each axis is -1, 0 or 1,
 * with x = -1 on the left and y = -1 at the top. The two methods are inverses on these nine
 * points, so turning a name into a point and back gives the same name.
 */
using UnityEngine;

namespace FENRIREX
{
    public class PivotEnumUtil
    {
        public static PivotEnum PivotToEnum(Vector2 pivot)
        {
            // The tests use exact float equality, so a point off the grid, or one off by rounding,
            // matches none of the cases.
            if (pivot.x == -1f && pivot.y == -1f)
            {
                return PivotEnum.TopLeft;
            }
            if (pivot.x == 0f && pivot.y == -1f)
            {
                return PivotEnum.Top;
            }
            if (pivot.x == 1f && pivot.y == -1f)
            {
                return PivotEnum.TopRight;
            }
            if (pivot.x == -1f && pivot.y == 0f)
            {
                return PivotEnum.Left;
            }
            if (pivot.x == 0f && pivot.y == 0f)
            {
                return PivotEnum.Center;
            }
            if (pivot.x == 1f && pivot.y == 0f)
            { 
                return PivotEnum.Right;
            }
            if (pivot.x == -1f && pivot.y == 1f)
            {
                return PivotEnum.BottomLeft;
            }
            if (pivot.x == 0f && pivot.y == 1f)
            {
                return PivotEnum.Bottom;
            }
            if (pivot.x == 1f && pivot.y == 1f)
            {
                return PivotEnum.BottomRight;
            }
			
            // Unmatched points fall back to Center. For example, (1, -1) yields TopRight but (0.9,
            // -1) yields Center.
            return PivotEnum.Center;
        }

        public static Vector2 EnumToPivot(PivotEnum enumeration)
        {
            switch (enumeration)
            {
                case PivotEnum.TopLeft:
                    return new Vector2(-1f, -1f);
                case PivotEnum.Top:
                    return new Vector2(0f, -1f);
                case PivotEnum.TopRight:
                    return new Vector2(1f, -1f);
                case PivotEnum.Left:
                    return new Vector2(-1f, 0f);
                case PivotEnum.Center:
                    return new Vector2(0f, 0f);
                case PivotEnum.Right:
                    return new Vector2(1f, 0f);
                case PivotEnum.BottomLeft:
                    return new Vector2(-1f, 1f);
                case PivotEnum.Bottom:
                    return new Vector2(0f, 1f);
                case PivotEnum.BottomRight:
                    return new Vector2(1f, 1f);
            }
             
            // An enum value outside the nine cases returns the origin, which is the same point as
            // Center.
            return Vector2.zero;
        }
    }
}
