/*
 * When enabled, rewrites the skip-tutorial dialog's English texts in Chinese by scanning its
 * parent's UI children; the skip action goes to the mission events.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionSkipper : MonoBehaviour {
    void OnEnable() {
        TranslateTexts();
    }

    void TranslateTexts() {
        RectTransform[] rects = gameObject.transform.parent.gameObject.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rects.Length; i++) {
            // Name and exact English text must both match, so a later enable leaves already
            // translated labels alone.
            if (rects[i].gameObject.name == "Text" && rects[i].transform.GetComponent<Text>().text == "Are you sure you want to skip this tutorial?") {
                rects[i].transform.GetComponent<Text>().text = "您确定要跳过本教程吗?";
            } else if (rects[i].gameObject.name == "Title" && rects[i].transform.GetComponent<Text>().text == "Skip") {
                rects[i].transform.GetComponent<Text>().text = "跳过";
            }
        }
    }
    public void SkipMission() => MissionEvents.SkipMission();
}
