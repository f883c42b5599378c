/*
 * Declares an empty PropertyAttribute subclass that marks fields but holds no data or behaviour
 * itself.
 */
using UnityEngine;

namespace FENRIREX
{
	public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}
