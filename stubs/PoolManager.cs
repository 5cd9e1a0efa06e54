// Stand-in for the PathologicalGames pool plug-in (not the plug-in): SpawnPool keeps despawned
// instances inactive and reuses them, tells each instance OnSpawned/OnDespawned, and takes back a
// spawned particle system or audio source by itself once it stops. PoolManager.Pools holds the
// pools by name; a pool registers itself when it wakes and leaves when destroyed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public delegate void OnCreatedDelegate(SpawnPool pool);

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();
        readonly Dictionary<string, OnCreatedDelegate> _onCreated = new Dictionary<string, OnCreatedDelegate>();

        public SpawnPool this[string poolName] { get { return _pools[poolName]; } }

        public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate)
        {
            _onCreated.TryGetValue(poolName, out OnCreatedDelegate d);
            _onCreated[poolName] = d + createdDelegate;
        }

        internal void Add(SpawnPool pool)
        {
            _pools[pool.poolName] = pool;
            if (_onCreated.TryGetValue(pool.poolName, out OnCreatedDelegate d)) d(pool);
        }

        internal void Remove(SpawnPool pool)
        {
            if (_pools.TryGetValue(pool.poolName, out SpawnPool p) && p == pool) _pools.Remove(pool.poolName);
        }

        public bool Destroy(string poolName)
        {
            if (!_pools.TryGetValue(poolName, out SpawnPool pool)) return false;
            Object.Destroy(pool.gameObject);
            return true;
        }

        public void DestroyAll()
        {
            foreach (SpawnPool pool in _pools.Values.ToList()) Object.Destroy(pool.gameObject);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        /// <summary>The prefabs that Spawn(string) finds by name.</summary>
        public List<Transform> prefabs = new List<Transform>();
        Dictionary<Transform, Transform> _prefabOf;
        Dictionary<Transform, List<Transform>> _despawned;
        HashSet<Transform> _spawned;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = name.Replace("(Clone)", string.Empty);
            _prefabOf = new Dictionary<Transform, Transform>();
            _despawned = new Dictionary<Transform, List<Transform>>();
            _spawned = new HashSet<Transform>();
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        Transform SpawnInstance(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (!_despawned.TryGetValue(prefab, out List<Transform> free)) _despawned[prefab] = free = new List<Transform>();
            Transform inst;
            if (free.Count > 0)
            {
                inst = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
            }
            else
            {
                inst = (Transform)Instantiate(prefab);
                inst.SetParent(transform);
                _prefabOf[inst] = prefab;
            }
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            _spawned.Add(inst);
            inst.gameObject.SendMessage("OnSpawned", this);
            return inst;
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return SpawnInstance(prefabs.First(p => p.name == prefabName), pos, rot);
        }

        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            ParticleSystem inst = SpawnInstance(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
            inst.Play();
            StartCoroutine(DespawnWhenDone(inst.transform, () => inst.IsAlive(true)));
            return inst;
        }

        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
        {
            AudioSource inst = SpawnInstance(prefab.transform, pos, rot).GetComponent<AudioSource>();
            inst.Play();
            StartCoroutine(DespawnWhenDone(inst.transform, () => inst.isPlaying));
            return inst;
        }

        public AudioSource Spawn(AudioSource prefab)
        {
            return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
        }

        public void Despawn(Transform instance)
        {
            // An instance this pool did not spawn is ignored here without a message, unlike the
            // plugin's SpawnPool, which logs an error for it.
            if (!_spawned.Remove(instance)) return;
            instance.gameObject.SendMessage("OnDespawned", this);
            instance.gameObject.SetActive(false);
            _despawned[_prefabOf[instance]].Add(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }

        IEnumerator DespawnWhenDone(Transform instance, System.Func<bool> playing)
        {
            while (playing() && _spawned.Contains(instance)) yield return null;
            Despawn(instance);
        }
    }
}
