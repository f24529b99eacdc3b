/*
 * Holds only an empty Start, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.MoreGames {

    public class VerticalLayoutGroupCustom : MonoBehaviour {

        void Start() {
        }
    }
}
