/*
 * Writes the light source's forward direction into the water material's _WorldLightDir every frame,
 * in edit mode as well.
 */
using UnityEngine;
[ExecuteInEditMode]
public partial class WaterLichtSource : MonoBehaviour
{
    public Transform LichtSource;
    public Material WaterMaterial;

    private void Update()
    {
        if (LichtSource != null && WaterMaterial != null)
            WaterMaterial.SetVector("_WorldLightDir", LichtSource.rotation * Vector3.forward);
    }
}
