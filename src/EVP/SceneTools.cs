/*
 * Debug hotkeys checked every frame: one reloads the first scene in the build list, and the other
 * toggles slow motion.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EVP
{
    public partial class SceneTools : MonoBehaviour
    {
        public KeyCode hotkeyReset = KeyCode.R;
        public KeyCode hotkeyTime = KeyCode.T;
        public float slowTime = 0.3f;

        bool slowTimeMode = false;

        void Start ()
        {
        }
	
        void Update ()
        {
            if (Input.GetKeyDown (hotkeyReset))
                SceneManager.LoadScene (0, LoadSceneMode.Single);

            if (Input.GetKeyDown (hotkeyTime))
                slowTimeMode = !slowTimeMode;

            // This is written every frame, so the toggle overrides any other time scale. For
            // example, slowTime 0.3 runs the game at 30% speed.
            Time.timeScale = (slowTimeMode == false ? 1.0f : slowTime);
        }
    }
}
