//Stand-in for the EZ_Pooling pool manager, which no package registry serves: a small working
//replacement that spawns an active clone of the prefab; the game destroys what it spawned.
using UnityEngine;

namespace EZ_Pooling
{
	public class EZ_PoolManager
	{
		public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
		{
			GameObject obj = Object.Instantiate(prefab.gameObject, position, rotation);
			obj.SetActive(true);
			return obj.transform;
		}
	}
}
