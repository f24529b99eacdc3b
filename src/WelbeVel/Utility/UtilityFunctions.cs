/*
 * Small helpers: load an asset by its resource path, show an amount as money with thousands
 * separators, and put a GameObject and its children on a layer, leaving those on ignoreLayer.
 */
using System.Globalization;
using UnityEngine;

namespace WelbeVel.Utility
{
    public static class UtilityFunctions
    {
        public static T GetAsset<T>(this string path, string name = null) where T : Object
        {
            // A named asset inside the resource at path is looked up as path/name.
            T asset = Resources.Load<T>(path);
            if (asset == null && !string.IsNullOrEmpty(name))
                asset = Resources.Load<T>(path + "/" + name);
            return asset;
        }

        public static string ConvertToMoney(int value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static void SetLayerRecursively(this GameObject go, int layer, int ignoreLayer = -1)
        {
            if (go.layer != ignoreLayer)
                go.layer = layer;
            foreach (Transform child in go.transform)
                child.gameObject.SetLayerRecursively(layer, ignoreLayer);
        }
    }
}
