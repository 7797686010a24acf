/*
 * Component with no members and no behaviour of its own.
 */
using UnityEngine;

namespace Maps.Schemes
{
	public class SchemeTempChild : MonoBehaviour
	{
	}
}
