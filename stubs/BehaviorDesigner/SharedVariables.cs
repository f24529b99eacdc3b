// Stand-in for Behavior Designer's shared variables (SharedVariable, SharedFloat...) and GlobalVariables: values a tree's tasks share by name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public abstract class SharedVariable
    {
        [SerializeField] string mName;
        [SerializeField] bool mIsShared;
        [SerializeField] bool mIsGlobal;

        public string Name { get { return mName; } set { mName = value; } }
        public bool IsShared { get { return mIsShared; } set { mIsShared = value; } }
        public bool IsGlobal { get { return mIsGlobal; } set { mIsGlobal = value; } }
        public abstract object GetValue();
        public abstract void SetValue(object value);

        internal SharedVariable Copy() { var c = (SharedVariable)Activator.CreateInstance(GetType(), true); Serializer.CopyFields(this, c, new Dictionary<UnityEngine.Object, UnityEngine.Object>()); return c; }

        internal static SharedVariable Find(List<SharedVariable> list, string name) { return list.Find(v => v.Name == name); }
        internal static void Set(List<SharedVariable> list, string name, SharedVariable item)
        {
            var old = Find(list, name);
            if (old != null) { old.SetValue(item.GetValue()); return; }
            item.Name = name; item.IsShared = true;
            list.Add(item);
        }
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField] protected T mValue;

        public T Value { get { return mValue; } set { mValue = value; } }
        public override object GetValue() { return mValue; }
        public override void SetValue(object value) { mValue = value == null ? default(T) : (T)value; }
    }

    [Serializable] public class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float value) { return new SharedFloat { mValue = value }; } }
    [Serializable] public class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; } }
    [Serializable] public class SharedBool : SharedVariable<bool> { public static implicit operator SharedBool(bool value) { return new SharedBool { mValue = value }; } }
    [Serializable] public class SharedString : SharedVariable<string> { public static implicit operator SharedString(string value) { return new SharedString { mValue = value }; } }
    [Serializable] public class SharedVector3 : SharedVariable<Vector3> { public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { mValue = value }; } }
    [Serializable] public class SharedGameObject : SharedVariable<GameObject> { public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { mValue = value }; } }
    [Serializable] public class SharedTransform : SharedVariable<Transform> { public static implicit operator SharedTransform(Transform value) { return new SharedTransform { mValue = value }; } }

    /// <summary>
    /// A plain in-memory object made on first use. Behavior Designer's GlobalVariables is a
    /// ScriptableObject loaded from the project's resources, so global variables set in its editor
    /// do not exist here until code sets them.
    /// </summary>
    public class GlobalVariables
    {
        static GlobalVariables instance;
        readonly List<SharedVariable> variables = new List<SharedVariable>();

        public static GlobalVariables Instance { get { return instance ?? (instance = new GlobalVariables()); } }
        public SharedVariable GetVariable(string name) { return SharedVariable.Find(variables, name); }
        public void SetVariable(string name, SharedVariable item) { SharedVariable.Set(variables, name, item); }
    }
}
