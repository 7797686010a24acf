/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Maps
{
	public class OptimizeThis : MonoBehaviour
	{
	}
}
