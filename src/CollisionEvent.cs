using System;
using UnityEngine;
using UnityEngine.Events;

// Raised by BoxCollisionEvents with the other collider and true on trigger enter, false on exit.
[Serializable]
public class CollisionEvent : UnityEvent<Collider, bool> { }
