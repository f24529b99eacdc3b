/*
 * Defines a behaviour-tree variable holding a list of transforms.
 */
using System;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public class SharedTransformList : SharedVariable<System.Collections.Generic.List<UnityEngine.Transform>>
    {
        /// <summary>
        /// Lets a plain list be assigned directly, wrapping that same list in a new variable.
        /// </summary>
        public static implicit operator SharedTransformList (System.Collections.Generic.List<UnityEngine.Transform> value) { SharedTransformList sharedVariable = new SharedTransformList(); sharedVariable.mValue = value; return sharedVariable; }
    }
}
