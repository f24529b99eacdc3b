// Stand-in for Edy's Vehicle Physics GroundMaterial: the ground surface entry GroundMaterialManager matches by physic material.
using UnityEngine;

namespace EVP
{
    [System.Serializable]
    public class GroundMaterial
    {
        public PhysicMaterial physicMaterial;
    }
}
