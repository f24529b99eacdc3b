/*
 * Shows the account's chosen flag texture on this skinned mesh each time it is enabled, using
 * Default when the choice is "Default" and the Database entry otherwise.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Audio;

public partial class Flag : MonoBehaviour
{
    public Texture Default;
    private SkinnedMeshRenderer rend;
    private Material mat;

    void Awake()
    {
        rend = GetComponent<SkinnedMeshRenderer>();
        mat = rend.material;
    }

    private void OnEnable()
    {
        SetFlag();
    }

    public void SetFlag()
    {
        string flagId = Singleton<Account>.Instance.CurrentFlag;
        if ("Default" == flagId)
        {
            mat.mainTexture = Default;
        }
        else
        {
            mat.mainTexture = Singleton<Database>.Instance.GetFlag(flagId).Texture;
        }
    }
}
