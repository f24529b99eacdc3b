/*
 * Base for single-instance components: Instance goes through GetInstance, while UnSafeInstance
 * returns the stored field directly, null until set.
 */
using UnityEngine;

namespace WelbeVel.Common
{
    public abstract partial class Singleton<S> : MonoBehaviour where S : Singleton<S>
    {
        /// <summary>
        /// Runs once per closed type, so each S has its own instance, lock and flag.
        /// </summary>
        static Singleton()
        {
            instance = null;
            dontDestroyOnLoad = true;
            instanceLock = new object();
        }

        public static S Instance
        {
            get
            {
                return GetInstance();
            }
        }

        public static S UnSafeInstance
        {
            get
            {
                return instance;
            }
        }

        protected bool WillBeDestroyed
        {
            get
            {
                return willDestroy;
            }
        }

        protected virtual void Ini()
        {
        }

        private static S instance;
        private static object instanceLock;
        private static bool dontDestroyOnLoad;
        private bool willDestroy;

        private static S GetInstance()
        {
            lock (instanceLock)
            {
                if (instance == null)
                    instance = FindObjectOfType<S>();
                if (instance == null)
                    instance = new GameObject(typeof(S).Name).AddComponent<S>();
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance != null && instance != this)
            {
                // A second copy, such as one in a reloaded scene, gives way to the first.
                willDestroy = true;
                Destroy(gameObject);
                return;
            }
            instance = (S)this;
            if (dontDestroyOnLoad)
                DontDestroyOnLoad(gameObject);
            Ini();
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }
    }
}
