/*
 * Contract for a pool of IPoolableItem copies of one prefab. Instantiation sets the pool up with a
 * capacity and flags for resizing, parenting and debug logging. Pop hands out an item, optionally
 * at a position and rotation and with automatic handling, and Push takes an item back.
 */
using UnityEngine;

namespace WelbeVel.Pool.Api
{
    public interface IPool
    {
        int Count { get; }
        int AliveCount { get; }
        void SetDebug(bool debugState);
        void Instantiation(IPoolableItem prefab, int capacity);
        void Instantiation(IPoolableItem prefab, int capacity, bool resizable);
        void Instantiation(IPoolableItem prefab, int capacity, bool resizable, bool debugState);
        void Instantiation(IPoolableItem prefab, int capacity, bool resizable, bool usePoolAsParent, bool debugState);
        IPoolableItem Pop();
        IPoolableItem Pop(bool handleAutomatic);
        IPoolableItem Pop(Vector3 position);
        IPoolableItem Pop(Vector3 position, bool handleAutomatic);
        IPoolableItem Pop(Vector3 position, Quaternion rotation);
        IPoolableItem Pop(Vector3 position, Quaternion rotation, bool handleAutomatic);
        void Push(IPoolableItem item);
    }
}
