/*
 * Marks the tutorial as done in player preferences when this object wakes.
 */
using UnityEngine;

public class Mission2Check : MonoBehaviour {

    private void Awake() {
        PlayerPrefs.SetInt("TutorialCheck", 1);
    }
}
