// Stand-in for Unity's AsyncOperation: a scene load whose progress holds at 0.9 while allowSceneActivation is false.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal object scene;
        internal SceneManagement.LoadSceneMode mode;
        internal bool instant;
        internal Engine.SceneData unload;
        int steps;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public event Action<AsyncOperation> completed;

        internal void Step() { steps++; progress = Math.Min(0.9f, steps * 0.1f); }
        internal void Finish() { progress = 1f; isDone = true; completed?.Invoke(this); }
    }
}
