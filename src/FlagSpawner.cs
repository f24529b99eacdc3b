/*
 * Creates the flag prefab under this object, aligns it to this transform, caches its Cloth, and
 * gives the spawned Flag its default texture; DisableFlagPhysics makes every child rigidbody
 * kinematic.
 */
using UnityEngine;
using WelbeVel.Audio;

public partial class FlagSpawner : MonoBehaviour
{
    public GameObject FlagPrefab;
    public Texture DefaultFlag;

    public Cloth flag { get; protected set; }
    
    public void SpawnFlag()
    {
        var go = Instantiate(FlagPrefab, transform);
        if (go != null)
        {
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            flag = GetComponentInChildren<Cloth>();

            // Searched from the parent, so any Flag_Pole renderer takes the material of the first
            // MeshRenderer anywhere under the parent.
            var flagMesh = transform.parent.GetComponentInChildren<MeshRenderer>();
            if (flagMesh != null)
            {
                var rends = GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (var rend in rends)
                {
                    if(rend.name == "Flag_Pole")
                        rend.material = flagMesh.material;
                }
            }

            var flagScript = go.GetComponentInChildren<Flag>();
            if (flagScript != null)
                flagScript.Default = DefaultFlag;

        }
    }

    public void DisableFlagPhysics()
    {
        var rigs = GetComponentsInChildren<Rigidbody>();
        foreach (var rig in rigs)
            rig.isKinematic = true;
    }
}
