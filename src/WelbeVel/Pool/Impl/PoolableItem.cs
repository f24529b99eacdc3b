/*
 * Implements a single pooled scene object that reports its GameObject, Transform and pool state. A
 * pool sets the automatic flag and pool reference when popping, clears the reference on push, and
 * toggles the object's active state. Ready marks the item done and, for automatic items, returns
 * it to its pool before notifying listeners.
 */
using System;
using UnityEngine;
using WelbeVel.Pool.Api;

namespace WelbeVel.Pool.Impl {
    public partial class PoolableItem : MonoBehaviour, IPoolableItem {

        public event Action OnReady;

        protected bool _isAlive;
        protected bool _isAutomatic;
        protected bool _isEnabled;
        protected IPool _pool;

        #region IPoolableImpls

        public GameObject GameObject {
            get { return gameObject; }
        }

        public Transform Transform {
            get { return transform; }
        }

        public bool IsAlive {
            get { return _isAlive; }
        }

        public IPool Pool {
            get { return _pool; }
        }

        public bool IsAutomatic {
            get { return _isAutomatic; }
        }

        public bool IsEnabled {
            get { return _isEnabled; }
        }

        /// <summary>
        /// Called by the pool on Pop; a true state with a pool lets Ready return the item without
        /// help.
        /// </summary>
        public virtual void SetAutomaticState(bool state, IPool pool) {
            _isAutomatic = state;
            _pool = pool;
        }

        /// <summary>
        /// Clears only the pool reference and leaves _isAutomatic as it was.
        /// </summary>
        public virtual void ResetState() {
            _pool = null;
        }

        public virtual void Enable() {
            gameObject.SetActive(true);
            _isEnabled = true;
        }

        /// <summary>
        /// _isEnabled stays true after this; only Ready sets it false.
        /// </summary>
        public virtual void Disable() {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The push runs before OnReady, so handlers already see an inactive object with a cleared
        /// pool reference.
        /// </summary>
        public virtual void Ready() {
            _isEnabled = false;
            if (_isAutomatic && _pool != null) _pool.Push(this);
            if (OnReady != null) OnReady();
        }

        #endregion IPoolableImpls
    }
}
