/*
 * Looks up the ground material configured for a given physics material by scanning the
 * inspector-filled array in order.
 */
using UnityEngine.Audio;
using UnityEngine;

namespace EVP
{
    public partial class GroundMaterialManager : MonoBehaviour
    {
		public GroundMaterial[] groundMaterials;

        #region Public Methods ***********************************************

		// return the first ground material with a matching physics material
		public GroundMaterial GetGroundMaterial(PhysicMaterial physicMaterial)
		{
			// If several entries share a physics material, the earliest one in the array is
			// returned and the later ones are never reached.
			for (int i = 0, im = groundMaterials.Length; i < im; ++i)
				if (groundMaterials [i].physicMaterial == physicMaterial)
					return groundMaterials [i];
			return null;
		}
        #endregion
    }
}
