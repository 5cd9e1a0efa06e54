using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	IEnumerator Start()
	{
		// Cahce some values
		var particlesPool = PoolManager.Pools[particlesPoolName];
		// Cached once, so changing the prefab or its transform after Start does not affect later
		// spawns.
		var prefab = particleSystemPrefab;
		var prefabPos = particleSystemPrefab.transform.position;
		var prefabRot = particleSystemPrefab.transform.rotation;
		
		// Keep spawning another particle system
		while (true)
		{
			yield return new WaitForSeconds(spawnInterval);
			
			// Spawn an emitter and wait as long as it's alive
			var emitter = particlesPool.Spawn(prefab, prefabPos, prefabRot);
			// Wait till emitter is finished
			while (emitter.IsAlive(true))
			{ yield return new WaitForSeconds(3); }
			
			// Spawn instance for 2 secs
			var inst = particlesPool.Spawn(prefab, prefabPos, prefabRot);
			// Handed back to the pool after a two-second delay.
			particlesPool.Despawn(inst.transform, 2);
			
			// Spawn and let spawn pool handle despawing
			yield return new WaitForSeconds(2);
			// No despawn call here; the pool recycles this one itself.
			particlesPool.Spawn(prefab, prefabPos, prefabRot);
		}
	}
}
