// Stand-in for Unity's Resources: assets the host registered by path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return assets.TryGetValue(path, out var a) ? a : null; }
        public static Object Load(string path, Type systemTypeInstance) { var a = Load(path); return systemTypeInstance.IsInstanceOfType(a) ? a : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        /// <summary>
        /// Unloads nothing and finishes at once; Unity frees unreferenced assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
    }
}
