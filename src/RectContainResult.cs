/*
 * Three-way result: inside, partly inside, or outside.
 */
using UnityEngine;

public enum RectContainResult
{
    Inside = 0,
    Partial = 1,
    Outside = 2,
}
