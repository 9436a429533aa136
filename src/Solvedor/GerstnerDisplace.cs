/*
 * Reuses Displace's keyword switching unchanged under another component type.
 */
using UnityEngine;

namespace Solvedor
{
	[RequireComponent (typeof(WaterBase))]
	[ExecuteInEditMode]
	public class GerstnerDisplace : Displace
	{
		public GerstnerDisplace () {}
	}

}
