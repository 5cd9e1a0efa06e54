using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour
{
    public string poolName;
    public ParticleSystem prefab;
    public float spawnInterval = 1;
	
	// Use this for initialization
	void Start() { StartCoroutine(ParticleSpawner()); }
	
	// Spawn a particle system over and over again
	IEnumerator ParticleSpawner()
	{
		while (true)
		{			
			// The pool is looked up by name on every pass, so it must exist whenever a spawn runs.
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
