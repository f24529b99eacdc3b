// Stand-in for Behavior Designer's task classes (Task, Action, Conditional, ParentTask, Composite, Sequence, Selector, Parallel, Repeater, BehaviorReference), conditional aborts, and how a tree runs them.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public enum AbortType { None, Self, LowerPriority, Both }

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
                int abort = children[i].status == TaskStatus.Running ? Aborting(i) : -1;
                if (abort >= 0) { children[i].Abort(); OnConditionalAbort(abort); continue; }
                last = children[i].Run();
                if (last == TaskStatus.Running) return last;
                OnChildExecuted(last);
            }
            return last;
        }

        // Conditional aborts, looked at while child i runs on: a conditional before it in a Self composite, or an earlier
        // LowerPriority composite sibling's conditionals, whose result changed; returns that child's index, or -1.
        int Aborting(int i)
        {
            var self = this as Composite;
            for (int j = 0; j < i; j++)
            {
                if (children[j] is Conditional c && self != null && (self.AbortType == AbortType.Self || self.AbortType == AbortType.Both) && c.OnUpdate() != c.status) return j;
                if (children[j] is Composite lower && (lower.AbortType == AbortType.LowerPriority || lower.AbortType == AbortType.Both) && lower.ConditionsChanged()) return j;
            }
            return -1;
        }
    }

    public abstract class Composite : ParentTask
    {
        [SerializeField] protected AbortType abortType;

        public AbortType AbortType { get { return abortType; } }

        // The composite's leading conditionals, run again: true when one now answers otherwise than when it last ran.
        internal bool ConditionsChanged()
        {
            foreach (var child in children)
            {
                if (!(child is Conditional) || child.status == TaskStatus.Inactive) break;
                if (child.OnUpdate() != child.status) return true;
            }
            return false;
        }
    }

    public abstract class Decorator : ParentTask { }

    // Runs its child count times, or forever; with endOnFailure it stops at the first failure.
    public class Repeater : Decorator
    {
        public SharedInt count = 1;
        public SharedBool repeatForever;
        public SharedBool endOnFailure;
        int executionCount;
        TaskStatus executionStatus = TaskStatus.Inactive;

        public override bool CanExecute() { return (repeatForever.Value || executionCount < count.Value) && (!endOnFailure.Value || executionStatus != TaskStatus.Failure); }
        public override void OnChildExecuted(TaskStatus childStatus) { executionCount++; executionStatus = childStatus; }
        public override void OnEnd() { executionCount = 0; executionStatus = TaskStatus.Inactive; }
    }

    // Runs all its children each tick: fails as soon as one fails (ending the others), succeeds when all have succeeded.
    public class Parallel : Composite
    {
        TaskStatus[] results = new TaskStatus[0];

        public override void OnStart() { results = new TaskStatus[children.Count]; }

        internal override TaskStatus Execute()
        {
            for (int i = 0; i < children.Count; i++)
                if (results[i] == TaskStatus.Inactive || results[i] == TaskStatus.Running) results[i] = children[i].Run();
            if (System.Array.IndexOf(results, TaskStatus.Failure) >= 0)
            {
                foreach (var child in children) child.Abort();
                return TaskStatus.Failure;
            }
            return System.Array.IndexOf(results, TaskStatus.Running) >= 0 ? TaskStatus.Running : TaskStatus.Success;
        }
    }

    public class Sequence : Composite
    {
        int index;
        TaskStatus childStatus = TaskStatus.Inactive;

        public override int CurrentChildIndex() { return index; }
        public override bool CanExecute() { return index < children.Count && childStatus != TaskStatus.Failure; }
        public override void OnChildExecuted(TaskStatus childStatus) { index++; this.childStatus = childStatus; }
        public override void OnConditionalAbort(int childIndex) { index = childIndex; childStatus = TaskStatus.Inactive; }
        public override void OnEnd() { index = 0; childStatus = TaskStatus.Inactive; }
    }

    public class Selector : Composite
    {
        int index;
        TaskStatus childStatus = TaskStatus.Inactive;

        public override int CurrentChildIndex() { return index; }
        public override bool CanExecute() { return index < children.Count && childStatus != TaskStatus.Success; }
        public override void OnChildExecuted(TaskStatus childStatus) { index++; this.childStatus = childStatus; }
        public override void OnConditionalAbort(int childIndex) { index = childIndex; childStatus = TaskStatus.Inactive; }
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
