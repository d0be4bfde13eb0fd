// Stand-in for PathologicalGames' PoolManager (an object pool): a SpawnPool on a scene object
// registers under its name; Spawn takes an inactive copy of the named prefab or makes a new one
// under the pool, Despawn deactivates it (after an optional delay). A name with no prefab gets a
// blank placeholder object, as missing art would.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : IEnumerable<SpawnPool>
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string name] => pools[name];
        public bool ContainsKey(string name) => pools.TryGetValue(name, out var p) && p != null;
        internal void Add(SpawnPool pool) => pools[pool.poolName] = pool;
        internal void Remove(SpawnPool pool)
        {
            if (pools.TryGetValue(pool.poolName, out var p) && ReferenceEquals(p, pool)) pools.Remove(pool.poolName);
        }
        public IEnumerator<SpawnPool> GetEnumerator() => pools.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();
        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            // An empty poolName takes the object's name unchanged. The real SpawnPool also removes
            // "Pool" and "(Clone)" from it, so an object named "FxPool" registers as "Fx" there
            // but as "FxPool" here.
            if (poolName.Length == 0) poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() => PoolManager.Pools.Remove(this);

        public Transform Spawn(string prefabName) => Spawn(prefabName, transform.position, Quaternion.identity);

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            var prefab = prefabs.FirstOrDefault(p => p != null && p.name == prefabName);
            if (prefab == null)
            {
                prefab = new GameObject(prefabName).transform;
                prefab.SetParent(transform, false);
                prefab.gameObject.SetActive(false);
                prefabs.Add(prefab);
            }
            return Spawn(prefab, pos, rot);
        }

        public Transform Spawn(Transform prefab) => Spawn(prefab, transform.position, Quaternion.identity);

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            string cloneName = prefab.name + "(Clone)";
            var inst = despawned.FirstOrDefault(t => t != null && t.name == cloneName);
            if (inst != null) despawned.Remove(inst);
            else
            {
                inst = Instantiate(prefab, pos, rot, transform);
                inst.name = cloneName;
            }
            inst.position = pos;
            inst.rotation = rot;
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot);

        public bool IsSpawned(Transform inst) => spawned.Contains(inst);

        public void Despawn(Transform inst) => Despawn(inst, null);

        public void Despawn(Transform inst, float seconds) => StartCoroutine(Later(inst, seconds, null));

        public void Despawn(Transform inst, float seconds, Transform parent) => StartCoroutine(Later(inst, seconds, parent));

        IEnumerator Later(Transform inst, float seconds, Transform parent)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(inst, parent);
        }

        void Despawn(Transform inst, Transform parent)
        {
            if (inst == null || !spawned.Remove(inst)) return;
            inst.gameObject.SetActive(false);
            inst.SetParent(parent != null ? parent : transform, false);
            despawned.Add(inst);
        }
    }
}
