// Stand-in for Behavior Designer's Behavior/BehaviorTree component, ExternalBehavior asset and BehaviorManager: each enabled tree is ticked every frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorSource
    {
        public Task RootTask { get; set; }
        public List<SharedVariable> Variables { get; set; } = new List<SharedVariable>();
    }

    public class ExternalBehavior : ScriptableObject
    {
        readonly BehaviorSource behaviorSource = new BehaviorSource();
        public BehaviorSource BehaviorSource { get { return behaviorSource; } }
    }

    public abstract class Behavior : MonoBehaviour
    {
        [SerializeField] ExternalBehavior externalBehavior;
        [SerializeField] bool restartWhenComplete;
        readonly List<SharedVariable> variables = new List<SharedVariable>();
        Task root;
        bool hasStarted;
        int executions;

        public TaskStatus ExecutionStatus { get; private set; }

        public ExternalBehavior ExternalBehavior
        {
            get { return externalBehavior; }
            set
            {
                DisableBehavior();
                externalBehavior = value;
                if (hasStarted && isActiveAndEnabled) EnableBehavior();
            }
        }

        public SharedVariable GetVariable(string name) { LoadVariables(externalBehavior); return SharedVariable.Find(variables, name); }
        public void SetVariable(string name, SharedVariable item) { LoadVariables(externalBehavior); SharedVariable.Set(variables, name, item); }
        public void SetVariableValue(string name, object value)
        {
            var variable = GetVariable(name);
            if (variable == null) { Debug.LogError("Behavior " + name + ": no variable with this name exists"); return; }
            variable.SetValue(value is SharedVariable shared ? shared.GetValue() : value);
        }

        // No task of the game's trees waits for an event, so none is told of it.
        public void SendEvent(string name) { }

        /// <summary>
        /// Here the tree always starts on Start; Behavior Designer starts it then only when its
        /// startWhenEnabled option is on.
        /// </summary>
        void Start() { hasStarted = true; EnableBehavior(); }
        void OnEnable() { if (hasStarted) EnableBehavior(); }
        /// <summary>
        /// Here disabling always ends the tree; Behavior Designer pauses it instead when
        /// pauseWhenDisabled is set.
        /// </summary>
        void OnDisable() { DisableBehavior(); }

        // Builds this tree's own copy of the ExternalBehavior's tasks, wakes them and hands the tree to the BehaviorManager.
        public void EnableBehavior()
        {
            if (root != null) return;
            root = Load(externalBehavior);
            if (root == null) return;
            Task.Awake(root);
            ExecutionStatus = TaskStatus.Running;
            BehaviorManager.Get().BehaviorTrees.Add(new BehaviorManager.BehaviorTree { behavior = this });
        }

        // Stops the tree: running tasks get OnEnd, and the next EnableBehavior starts it afresh.
        public void DisableBehavior()
        {
            if (root == null) return;
            var running = root;
            Stop(TaskStatus.Inactive);
            running.Abort();
        }

        void Stop(TaskStatus status)
        {
            root = null;
            ExecutionStatus = status;
            if (BehaviorManager.instance != null) BehaviorManager.instance.BehaviorTrees.RemoveAll(t => t.behavior == this);
        }

        internal void Tick()
        {
            var ticked = root;
            if (ticked == null) return;
            executions = 0;
            var result = ticked.Run();
            if (result == TaskStatus.Running) return;
            ticked.ForEach(t => t.OnBehaviorComplete());
            if (!restartWhenComplete && root == ticked) Stop(result);
        }

        internal bool CountExecution() { return ++executions <= 100; }

        void LoadVariables(ExternalBehavior external)
        {
            if (external == null) return;
            foreach (var v in external.BehaviorSource.Variables)
                if (SharedVariable.Find(variables, v.Name) == null) variables.Add(v.Copy());
            external.BehaviorSource.RootTask?.ForEach(t => { if (t is BehaviorReference r) foreach (var e in r.externalBehaviors) LoadVariables(e); });
        }

        internal Task Load(ExternalBehavior external)
        {
            if (external == null || external.BehaviorSource.RootTask == null) return null;
            LoadVariables(external);
            return Copy(external.BehaviorSource.RootTask);
        }

        // A task copy as Behavior Designer deserializes one: serialized fields copied, missing shared variables created, shared ones bound by name.
        Task Copy(Task source)
        {
            var task = (Task)Activator.CreateInstance(source.GetType(), true);
            Serializer.CopyFields(source, task, new Dictionary<UnityEngine.Object, UnityEngine.Object>());
            Serializer.FillDefaults(task);
            task.Owner = this; task.gameObject = gameObject; task.transform = transform;
            for (var t = task.GetType(); t != typeof(Task); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(task) is SharedVariable v && v.IsShared && !string.IsNullOrEmpty(v.Name))
                    {
                        var found = v.IsGlobal ? GlobalVariables.Instance.GetVariable(v.Name) : SharedVariable.Find(variables, v.Name);
                        if (found == null) { if (v.IsGlobal) GlobalVariables.Instance.SetVariable(v.Name, v); else variables.Add(v); }
                        else if (f.FieldType.IsInstanceOfType(found)) f.SetValue(task, found);
                    }
            if (source is ParentTask parent) foreach (var child in parent.Children) ((ParentTask)task).Children.Add(Copy(child));
            return task;
        }
    }

    public class BehaviorTree : Behavior { }

    public class BehaviorManager : MonoBehaviour
    {
        public class BehaviorTree { public Behavior behavior; }

        public static BehaviorManager instance;
        readonly List<BehaviorTree> behaviorTrees = new List<BehaviorTree>();

        public List<BehaviorTree> BehaviorTrees { get { return behaviorTrees; } }

        internal static BehaviorManager Get()
        {
            if (instance == null) instance = new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            return instance;
        }

        /// <summary>
        /// This manager has no update setting; Behavior Designer's manager can also tick trees at a
        /// set interval or only on manual calls.
        /// </summary>
        void Update() { foreach (var tree in behaviorTrees.ToArray()) tree.behavior.Tick(); }
    }
}
