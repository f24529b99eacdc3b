// Stand-in for Behavior Designer's task classes (Task, Action, Conditional, ParentTask, Composite, Sequence, Selector, BehaviorReference) and how a tree runs them.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        protected internal GameObject gameObject;
        protected internal Transform transform;
        internal TaskStatus status = TaskStatus.Inactive;

        public Behavior Owner { get; internal set; }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
        public virtual void OnReset() { }
        public virtual void OnBehaviorComplete() { }

        protected T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        protected GameObject GetDefaultGameObject(GameObject go) { return go == null ? gameObject : go; }
        protected Coroutine StartCoroutine(IEnumerator routine) { return Owner.StartCoroutine(routine); }
        protected static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Object.Instantiate(original, position, rotation, parent); }
        protected static void Destroy(Object obj) { Object.Destroy(obj); }

        internal virtual IEnumerable<Task> SubTasks() { yield break; }
        internal virtual TaskStatus Execute() { return OnUpdate(); }

        // One run of the task in this tick: OnStart when it was not running, OnEnd when it finishes.
        internal TaskStatus Run()
        {
            if (status != TaskStatus.Running) { status = TaskStatus.Running; OnStart(); }
            var result = Execute();
            if (result != TaskStatus.Running) { status = result; OnEnd(); }
            return result;
        }

        // Ends a running task and its running children, as when the tree is stopped.
        internal void Abort()
        {
            if (status != TaskStatus.Running) return;
            foreach (var t in SubTasks()) t.Abort();
            status = TaskStatus.Inactive;
            OnEnd();
        }

        internal static void Awake(Task task)
        {
            task.OnAwake();
            if (task is ParentTask parent) foreach (var child in parent.Children) Awake(child);
        }

        internal void ForEach(System.Action<Task> action)
        {
            action(this);
            foreach (var t in SubTasks()) t.ForEach(action);
        }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    public abstract class ParentTask : Task
    {
        protected List<Task> children = new List<Task>();

        public List<Task> Children { get { return children; } }
        public virtual int CurrentChildIndex() { return 0; }
        public virtual bool CanExecute() { return true; }
        public virtual void OnChildExecuted(TaskStatus childStatus) { }
        public virtual void OnConditionalAbort(int childIndex) { }

        internal override IEnumerable<Task> SubTasks() { return children; }

        // Runs the children the task picks by CurrentChildIndex while it CanExecute; ends with the last child's status.
        internal override TaskStatus Execute()
        {
            var last = TaskStatus.Failure;
            while (CanExecute())
            {
                int i = CurrentChildIndex();
                if (i < 0 || i >= children.Count) return TaskStatus.Failure;
                if (!Owner.CountExecution()) return TaskStatus.Running;
                last = children[i].Run();
                if (last == TaskStatus.Running) return last;
                OnChildExecuted(last);
            }
            return last;
        }
    }

    public abstract class Composite : ParentTask { }

    public class Sequence : Composite
    {
        int index;
        TaskStatus childStatus = TaskStatus.Inactive;

        public override int CurrentChildIndex() { return index; }
        public override bool CanExecute() { return index < children.Count && childStatus != TaskStatus.Failure; }
        public override void OnChildExecuted(TaskStatus childStatus) { index++; this.childStatus = childStatus; }
        public override void OnEnd() { index = 0; childStatus = TaskStatus.Inactive; }
    }

    public class Selector : Composite
    {
        int index;
        TaskStatus childStatus = TaskStatus.Inactive;

        public override int CurrentChildIndex() { return index; }
        public override bool CanExecute() { return index < children.Count && childStatus != TaskStatus.Success; }
        public override void OnChildExecuted(TaskStatus childStatus) { index++; this.childStatus = childStatus; }
        public override void OnEnd() { index = 0; childStatus = TaskStatus.Inactive; }
    }

    // Runs the trees of other ExternalBehaviors inside this tree, one after another, with this tree's variables.
    public abstract class BehaviorReference : Action
    {
        public ExternalBehavior[] externalBehaviors;
        List<Task> roots = new List<Task>();
        int index;

        public override void OnAwake()
        {
            roots = new List<Task>();
            foreach (var external in externalBehaviors)
            {
                var root = Owner.Load(external);
                if (root == null) continue;
                Awake(root);
                roots.Add(root);
            }
        }

        public override void OnStart() { index = 0; }

        public override TaskStatus OnUpdate()
        {
            for (; index < roots.Count; index++)
            {
                var result = roots[index].Run();
                if (result != TaskStatus.Success) return result;
            }
            return TaskStatus.Success;
        }

        internal override IEnumerable<Task> SubTasks() { return roots; }
    }
}
