// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Spawners (written from the game's calls).
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Spawners
{
    /// <summary>
    /// Spawns copies of Prefab (which carries a PoolableObject) under this object, reusing the ones that have been
    /// disabled.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        public GameObject Prefab;

        /// <summary>Disabled pooled objects, ready for reuse.</summary>
        public List<PoolableObject> FreeObjects = new List<PoolableObject>();

        /// <summary>Nothing to prepare: the pool starts empty. There for the pools that extend it.</summary>
        public virtual void Awake()
        {
        }

        /// <summary>Nothing to prepare: copies are made when spawned. There for the pools that extend it.</summary>
        public virtual void Start()
        {
        }

        /// <summary>An active pooled object: a disabled one reused, else a new copy of Prefab.</summary>
        public GameObject Spawn()
        {
            PoolableObject pooled = this.FreeObjects.Find(free => free != null && !free.gameObject.activeSelf);
            if (pooled == null)
            {
                pooled = this.Create();
            }
            pooled.gameObject.SetActive(true);
            this.FreeObjects.Remove(pooled);
            return pooled.gameObject;
        }

        public T Spawn<T>()
        {
            return this.Spawn().GetComponent<T>();
        }

        private PoolableObject Create()
        {
            PoolableObject pooled = Instantiate(this.Prefab, this.transform).GetComponent<PoolableObject>();
            pooled.Pool = this;
            return pooled;
        }

        /// <summary>An object an ObjectPool hands out; disabling it gives it back to the pool.</summary>
        public class PoolableObject : MonoBehaviour
        {
            /// <summary>The pool that made it.</summary>
            public ObjectPool Pool;

            public virtual void OnEnable()
            {
                if (this.Pool != null)
                {
                    this.Pool.FreeObjects.Remove(this);
                }
            }

            public virtual void OnDisable()
            {
                if (this.Pool != null && !this.Pool.FreeObjects.Contains(this))
                {
                    this.Pool.FreeObjects.Add(this);
                }
            }
        }
    }
}
