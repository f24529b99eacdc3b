/*
 * Keeps a queue of disabled, reusable scene objects cloned from one prefab. Instantiation fills
 * the queue up front, Pop dequeues and enables an item, and Push resets, disables and requeues it.
 * A resizable pool grows by one item whenever Pop finds it empty. An item popped with
 * handleAutomatic gets a reference to this pool, so its own Ready call pushes it back without the
 * caller tracking it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Pool.Api;

namespace WelbeVel.Pool.Impl {

    public partial class ComponentPool : PoolBase {

        private Queue<IPoolableItem> _queue;
        private IPoolableItem _prefab;
        private bool _resizable;
        private int _capacity;
        private bool _usePoolAsParent;

        /// <summary>
        /// Counts only items waiting in the queue, not items currently popped and in use.
        /// </summary>
        public override int Count {
            get { return _queue == null ? 0 : _queue.Count; }
        }

        /// <summary>
        /// Scans the queued items on every read, so popped items are never counted.
        /// </summary>
        public override int AliveCount {
            get {
                var aliveCount = 0;
                if (_queue != null) foreach (var item in _queue) if (item.IsAlive) aliveCount++;
                return aliveCount;
            }
        }

        #region Public Implementation

        /// <summary>
        /// Defaults to parenting items under the pool and to logging debug messages.
        /// </summary>
        public override void Instantiation(IPoolableItem prefab, int capacity, bool resizable) {
            Instantiation(prefab, capacity, resizable, true, true);
        }

        public override void Instantiation(IPoolableItem prefab, int capacity, bool resizable, bool debugState) {
            Instantiation(prefab, capacity, resizable, true, debugState);
        }

        public override void Instantiation(IPoolableItem prefab, int capacity, bool resizable, bool usePoolAsParent, bool debugState) {
            // Calling Instantiation again destroys every queued item before refilling, while items
            // already popped stay in the scene.
            if (_queue != null) Clean();

            _prefab = prefab;
            _queue = new Queue<IPoolableItem>();
            _resizable = resizable;
            _capacity = capacity;
            _usePoolAsParent = usePoolAsParent;
            SetDebug(debugState);

            // Only logs here; the null prefab is handled later in ReturnNewItem by building bare
            // objects.
            if (prefab == null) DebugLog("Prefab can't be null, will be handled by instantiated a empty gameobject with a PoolableItem script on it");
            if (_capacity <= 0) {
                _capacity = 2;
                DebugLog("Capacity is lower or equal then 0, so it's set to the default value of " + 2);
            }

            // Each new item passes through Push, so it starts reset and inactive; for example,
            // capacity 5 creates five disabled clones.
            for (int i = 0; i < _capacity; i++) Push(ReturnNewItem());
        }

        public override IPoolableItem Pop() {
            return Pop(false);
        }

        public override IPoolableItem Pop(bool handleAutomatic) {
            IPoolableItem newItem = null;
            // An empty resizable pool makes exactly one new item and raises _capacity by one, so
            // repeated Pops grow it one at a time.
            if (_resizable && Count <= 0) {
                Push(ReturnNewItem());
                _capacity++;
            }

            if (Count > 0) {
                newItem = _queue.Dequeue();
                // Giving the item this pool lets the item's Ready push it straight back.
                if (handleAutomatic) newItem.SetAutomaticState(true, this);
                newItem.Enable();
            }
            // A non-resizable empty pool returns a bare new object instead of null; it is not
            // parented under the pool, but pushing it later adds it to the queue.
            return newItem ?? HandleNullPrefab();
        }

        public override IPoolableItem Pop(Vector3 position) {
            return Pop(position, false);
        }

        /// <summary>
        /// Pop never returns null here, so setting the position right away cannot hit a null item.
        /// </summary>
        public override IPoolableItem Pop(Vector3 position, bool handleAutomatic) {
            IPoolableItem newItem = Pop(handleAutomatic);
            newItem.Transform.position = position;
            return newItem;
        }

        public override IPoolableItem Pop(Vector3 position, Quaternion rotation) {
            return Pop(position, rotation, false);
        }

        public override IPoolableItem Pop(Vector3 position, Quaternion rotation, bool handleAutomatic) {
            IPoolableItem newItem = Pop(handleAutomatic);
            newItem.Transform.position = position;
            newItem.Transform.rotation = rotation;
            return newItem;
        }

        /// <summary>
        /// Nothing checks for duplicates, so pushing the same item twice queues it twice.
        /// </summary>
        public override void Push(IPoolableItem item) {
            item.ResetState();
            item.Disable();
            _queue.Enqueue(item);
        }

        #endregion Public Implementation

        protected override IPoolableItem ReturnNewItem() {
            // The clone is looked up by its IPoolableItem component, so the prefab must carry one.
            IPoolableItem newItem = _prefab == null ? HandleNullPrefab() : UnityEngine.Object.Instantiate(_prefab.GameObject).GetComponent<IPoolableItem>();
            if (_usePoolAsParent) newItem.Transform.SetParent(transform);
            return newItem;
        }

        protected override void Clean() {
            if (_queue == null) return;
            // Only queued items are destroyed; popped items survive.
            foreach (var unused in _queue) Destroy(unused.GameObject);
            _queue.Clear();
        }

        protected override void OnDestroy() {
            base.OnDestroy();
        }
    }
}
