/*
 * Puts one material on every listed renderer. The GUI scene uses index 0, other scenes pick the
 * index from the campaign number in LoadInScenes, and a negative campaign leaves the materials
 * unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
public partial class VariableMaterials : MonoBehaviour
{
	public Material[] Materials;
	public Renderer[] Renderers;

	void Start ()
	{
		if (SceneManager.GetActiveScene().name == "GUI")
		{
			SetMaterials(0);
			return;
		}
		int level = Singleton<LoadInScenes>.Instance.CurrentCampaign;
		if (level < 0)
			return;
		int matIndex = 0;
		// Campaigns 1 and 4 use material 2, campaign 2 uses 0, and campaign 3 uses 1; 0 and
		// anything above 4 fall back to 0.
		if (level == 1)
			matIndex = 2;
		else if (level == 2)
			matIndex = 0;
		else if (level == 3)
			matIndex = 1;
		else if (level == 4)
			matIndex = 2;
		SetMaterials(matIndex);
	}

	public void SetMaterials(int index)
	{
		Material mat = Materials[index];
		for (int i = 0; i < Renderers.Length; i++)
		{
			Renderers[i].material = mat;
		}
	}
}
