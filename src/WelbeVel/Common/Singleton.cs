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
    }
}
