/*
 * Endlessly instantiates a SpawnPool prefab and, two seconds later, destroys it. The teardown
 * alternates between destroying that pool by name and destroying every pool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class DeleteAndCreateInSameFrame : MonoBehaviour
{
    public SpawnPool poolPrefab;
	
	void Start()
	{
		StartCoroutine(DoIt());
	}
	
	IEnumerator DoIt()
	{
		while (true)
		{
			var pool = Instantiate(poolPrefab) as SpawnPool;
			yield return new WaitForSeconds(2);
			PoolManager.Pools.Destroy(pool.poolName);
			
			pool = Instantiate(poolPrefab) as SpawnPool;
			yield return new WaitForSeconds(2);
			PoolManager.Pools.DestroyAll();
		}
	}
	
}
