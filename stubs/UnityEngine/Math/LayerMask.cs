// Stand-in for Unity's UnityEngine.LayerMask.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the layers the game names (its TagManager is not shipped) and the player's own.
        static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Enemy", "Ally", "PlayerFire", "EnemyFire", "EnemyDetection", "PlayerTriggers", "SpecialPower", "Wheels",
            "EnemySpawner", "Player",
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return System.Array.IndexOf(layerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
