/*
 * Defines a behaviour-tree variable holding a list of game objects.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedGameObjectList : SharedVariable<System.Collections.Generic.List<UnityEngine.GameObject>>
    {
        /// <summary>
        /// Lets a plain list be assigned directly, wrapping that same list in a new variable.
        /// </summary>
        public static implicit operator SharedGameObjectList (System.Collections.Generic.List<UnityEngine.GameObject> value) { SharedGameObjectList sharedVariable = new SharedGameObjectList(); sharedVariable.mValue = value; return sharedVariable; }
    }
}
