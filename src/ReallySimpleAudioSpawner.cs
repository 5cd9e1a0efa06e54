/*
 * Uses the SpawnPool on this GameObject to spawn a randomly pitched copy of an audio prefab every
 * spawnInterval seconds forever. When a music prefab is set, it also runs one scripted pass that
 * spawns the music three times, despawning it once and stopping it twice.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab, musicPrefab;
	public float spawnInterval = 2;
	private SpawnPool pool;
	
	// Use this for initialization
	void Start()
	{
		// Both coroutines use this pool, so a SpawnPool must sit on the same GameObject.
		pool = GetComponent<SpawnPool>();
		
		StartCoroutine(Spawner());
		if (musicPrefab != null)
		{ StartCoroutine(MusicSpawner()); }
	}
	
	IEnumerator MusicSpawner()
	{
		// Let it play out
		var music = pool.Spawn(musicPrefab);
		yield return new WaitForSeconds(2);
		
		pool.Despawn(music.transform);
		yield return new WaitForSeconds(1);
		
		// Part way through
		music = pool.Spawn(musicPrefab);
		yield return new WaitForSeconds(2);
		music.Stop();
		
		yield return new WaitForSeconds(1);
		
		music = pool.Spawn(musicPrefab);
		yield return new WaitForSeconds(2);
		music.Stop();
	}
	
	IEnumerator Spawner()
	{
		while (true)
		{
			var audio = pool.Spawn(prefab, transform.position, transform.rotation);
			audio.pitch = UnityEngine.Random.Range(0.7f, 1.4f);
			
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
