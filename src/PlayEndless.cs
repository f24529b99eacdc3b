/*
 * A button that logs an analytics event and then starts endless mode through LoadInScenes. It also
 * edits the menu found three parents up. On Start it hides objects named "Sign-IN", "New" and
 * "Special Missions" and replaces certain English subtitles and titles with Chinese text. On
 * enable, at Awake and every frame it hides "Sign-IN" again.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Utility;
using WelbeVel.Analytics;
using WelbeVel.UI;
using UnityEngine.UI;


public partial class PlayEndless : MonoBehaviour
{
    private UIButton UIButton;

    void OnEnable()
    {
        IsCleanButton();
    }
    protected virtual void Awake()
    {
        UIButton = GetComponent<UIButton>();
        UIButton.onClick.AddListener(OnClick);
        IsCleanButton();
    }

    void Start()
    {
        TranslateTexts();
    }

    void TranslateTexts()
    {
        // The root must be at least three levels above this button. Without includeInactive, only
        // active children are returned, so objects that are already hidden are skipped.
        RectTransform[] rectTransforms = gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].gameObject.name == "Sign-IN")
            {
                rectTransforms[i].gameObject.SetActive(false);
            }
            else if (rectTransforms[i].gameObject.name == "New")
            {
                rectTransforms[i].gameObject.SetActive(false);
            }
            else if (rectTransforms[i].gameObject.name == "Special Missions")
            {
                rectTransforms[i].gameObject.SetActive(false);
            }
            else if (rectTransforms[i].gameObject.name == "SubText" && rectTransforms[i].transform.GetComponent<Text>().text == "Complete these daily \nmissions for bonus rewards.")
            {
                rectTransforms[i].transform.GetComponent<Text>().text = "完成这些每日任务以获得额外奖励.";
            }
            else if (rectTransforms[i].gameObject.name == "SubText" && rectTransforms[i].transform.GetComponent<Text>().text == "Hone your skills in these special missions.")
            {
                rectTransforms[i].transform.GetComponent<Text>().text = "在这些特殊任务中磨练你的技能.";
            }
            else if (rectTransforms[i].gameObject.name == "Title")
            {
                // Title texts are also searched among the children, because the label may sit
                // below the "Title" object.
                Text[] title = rectTransforms[i].transform.GetComponentsInChildren<Text>();
                foreach (Text t in title)
                {
                    if (t.text == "DAILY MISSIONS")
                    {
                        t.text = "日常任务";
                    }
                    else if (t.text == "SPECIAL MISSIONS")
                    {
                        t.text = "特殊任务";
                    }
                }



            }
        }
    }
    void Update()
    {
        // Runs the full child search every frame and hides "Sign-IN" again if anything turns it
        // back on.
        IsCleanButton();
    }
    void IsCleanButton()
    {
        RectTransform[] rectTransforms = gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i].gameObject.name == "Sign-IN")
            {
                rectTransforms[i].gameObject.SetActive(false);
            }
        }
    }
    protected virtual void OnClick()
    {
        AnalyticsManager.CreateEvent("GameModes", "Endless");
        Singleton<LoadInScenes>.Instance.LoadEndless();
    }

}
