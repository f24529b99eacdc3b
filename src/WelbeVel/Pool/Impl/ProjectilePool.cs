/*
 * Answers the requests for projectiles and effects, from the menu scene on and across loads: each
 * prefab asked for gets its own resizable ComponentPool under this object, and a spawn pops an
 * item from it. The prefab carries the
 * PoolableItem (a PoolableEffect for an effect). A despawned item is made ready, which pushes it
 * back to its pool; an effect readies itself once its particles have died out.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Pool.Api;

namespace WelbeVel.Pool.Impl
{
    public partial class ProjectilePool : Singleton<ProjectilePool>
    {
        public int Capacity = 10;

        private Dictionary<GameObject, ComponentPool> _pools = new Dictionary<GameObject, ComponentPool>();

        private void OnEnable()
        {
            EventManager.OnRequestSpawnProjectile += Spawn;
            EventManager.OnDespawnProjectile += Despawn;
        }

        private void OnDisable()
        {
            EventManager.OnRequestSpawnProjectile -= Spawn;
            EventManager.OnDespawnProjectile -= Despawn;
        }

        private GameObject Spawn(GameObject prefab)
        {
            ComponentPool pool;
            if (!_pools.TryGetValue(prefab, out pool))
            {
                pool = new GameObject(prefab.name + " Pool").AddComponent<ComponentPool>();
                pool.transform.SetParent(transform);
                pool.Instantiation(prefab.GetComponent<IPoolableItem>(), Capacity, true, false);
                _pools.Add(prefab, pool);
            }

            return pool.Pop(true).GameObject;
        }

        private void Despawn(GameObject item)
        {
            item.GetComponent<IPoolableItem>().Ready();
        }
    }
}
