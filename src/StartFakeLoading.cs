/*
 * On start, runs a fake load on the loading screen with UnloadLevel as its callback, which unloads
 * the named scene, frees unused assets and hides the loading screen.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Common;
using WelbeVel.LoadingScreen;
using UnityEngine.SceneManagement;

public partial class StartFakeLoading : MonoBehaviour
{
    public string levelName;

    void Start ()
    {
        WelbeVel.Singleton<WelbeVel.LoadingScreen.LoadingScreen>.Instance.LoadFake(UnloadLevel, true);
    }

    void UnloadLevel()
    {
        Debug.Log("StartFakeLoading - UnLoadLevel");
        SceneManager.UnloadSceneAsync(levelName);
        Resources.UnloadUnusedAssets();
        WelbeVel.Singleton<WelbeVel.LoadingScreen.LoadingScreen>.Instance.HideLoadingScreen();
    }
}
