/*
 * Supplies the shared parts of a pool: debug logging, a fallback bare item for a missing prefab,
 * cleanup on destroy, and guarded invokers for the pool's UnityEvents. Derived pools supply
 * queueing through the abstract members, and SetDebug both stores the flag and raises the
 * debug-changed event.
 */
using UnityEngine;
using UnityEngine.Events;
using WelbeVel.Pool.Api;

namespace WelbeVel.Pool.Impl {

    public abstract partial class PoolBase : MonoBehaviour, IPool {

        public UnityEvent OnInstantiatedEvent;
        public UnityEvent OnCleanedEvent;
        public UnityEvent<IPoolableItem> OnPoppedEvent;
        public UnityEvent<IPoolableItem> OnPushedEvent;
        public UnityEvent<bool> OnDebugStateChangedEvent;

        protected bool _isDebugging;

        public abstract int Count { get; }

        public abstract int AliveCount { get; }

        #region Public Implementations

        /// <summary>
        /// A pool made with only a prefab and a capacity grows when it runs out.
        /// </summary>
        public virtual void Instantiation(IPoolableItem prefab, int capacity) { Instantiation(prefab, capacity, true); }

        public abstract void Instantiation(IPoolableItem prefab, int capacity, bool resizable);

        public abstract void Instantiation(IPoolableItem prefab, int capacity, bool resizable, bool debugState);

        public abstract void Instantiation(IPoolableItem prefab, int capacity, bool resizable, bool usePoolAsParent, bool debugState);

        public abstract IPoolableItem Pop();

        public abstract IPoolableItem Pop(bool handleAutomatic);

        public abstract void Push(IPoolableItem item);

        /// <summary>
        /// Raises the event even when the state does not change.
        /// </summary>
        public void SetDebug(bool debugState) {
            _isDebugging = debugState;
            DebugStateChanged(_isDebugging);
        }

        /// <summary>
        /// These defaults return null, so callers of a pool that does not override them get no
        /// item.
        /// </summary>
        public virtual IPoolableItem Pop(Vector3 position) { return null; }

        public virtual IPoolableItem Pop(Vector3 position, bool handleAutomatic) { return null; }

        public virtual IPoolableItem Pop(Vector3 position, Quaternion rotation) { return null; }

        public virtual IPoolableItem Pop(Vector3 position, Quaternion rotation, bool handleAutomatic) { return null; }

        #endregion Public Implementations

        protected abstract IPoolableItem ReturnNewItem();

        protected abstract void Clean();

        protected void DebugLog(string message) {
            // Prints the pool's name in green followed by the message in bold, using console rich
            // text.
            if (_isDebugging) Debug.Log(string.Format("<color=green>{0}</color> - <b>{1}</b>", this, message));
        }

        /// <summary>
        /// Builds an unnamed, unparented object with a PoolableItem; it is neither queued nor
        /// counted until pushed.
        /// </summary>
        protected IPoolableItem HandleNullPrefab() {
            return new GameObject().AddComponent<PoolableItem>();
        }

        /// <summary>
        /// Overrides must call this base so queued items are destroyed along with the pool.
        /// </summary>
        protected virtual void OnDestroy() {
            Clean();
        }

        #region Event Invokes

        /// <summary>
        /// Each invoker skips an event that was never assigned.
        /// </summary>
        protected virtual void Instantiated() {
            if (OnInstantiatedEvent != null) OnInstantiatedEvent.Invoke();
        }

        protected virtual void Cleaned() {
            if (OnCleanedEvent != null) OnCleanedEvent.Invoke();
        }

        protected virtual void Popped(IPoolableItem poolableItem) {
            if (OnPoppedEvent != null) OnPoppedEvent.Invoke(poolableItem);
        }

        protected virtual void Pushed(IPoolableItem poolableItem) {
            if (OnPushedEvent != null) OnPushedEvent.Invoke(poolableItem);
        }

        protected virtual void DebugStateChanged(bool state) {
            if (OnDebugStateChangedEvent != null) OnDebugStateChangedEvent.Invoke(state);
        }

        #endregion Event Invokes
    }
}
