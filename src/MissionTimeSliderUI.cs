/*
 * Shows a countdown bar and a "description - Ns" label for a timed objective.
 * SetObjectiveTimeLimit, raised through EventManager, stores the limit and back-dates startTime.
 * Update recomputes the remaining time every frame and hides everything when it reaches zero or a
 * hide event arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MissionTimeSliderUI : MonoBehaviour
{
    public Image TimeSlider;
    public Text ObjectiveDescriptionText;

    private Image sliderBack;
    private bool active;
    private float timeLimit;
    private float startTime;
    private string objectiveDescription;
    private System.Text.StringBuilder objectiveStringBuilder;

    private void OnEnable()
    {
        // Removing before adding keeps repeated OnEnable calls from subscribing twice.
        EventManager.OnSetObjectiveTimeLimit -= SetObjectiveTimeLimit;
        EventManager.OnHideObjectiveTimeLimit -= OnHideObjectiveTimeLimit;
        EventManager.OnSetObjectiveTimeLimit += SetObjectiveTimeLimit;
        EventManager.OnHideObjectiveTimeLimit += OnHideObjectiveTimeLimit;
    }

    private void OnDestroy()
    {
        EventManager.OnSetObjectiveTimeLimit -= SetObjectiveTimeLimit;
        EventManager.OnHideObjectiveTimeLimit -= OnHideObjectiveTimeLimit;
    }

    void Awake()
    {
        sliderBack = GetComponent<Image>();
        // Starts hidden until a time-limit event arrives.
        SetActive(false);
    }

    void Update()
    {
        if (!active)
            return;
        if (TimeSlider != null)
        {
            float time = timeLimit - (Time.time - startTime);
            TimeSlider.fillAmount = Mathf.Clamp01(time / timeLimit);
            objectiveStringBuilder = new System.Text.StringBuilder(objectiveDescription, 30);
            objectiveStringBuilder.Append(" - ");
            // The int cast truncates, so 0.9 seconds left shows "0s".
            objectiveStringBuilder.Append((int)time);
            objectiveStringBuilder.Append("s");
            ObjectiveDescriptionText.text = objectiveStringBuilder.ToString();
            if (time <= 0)
                SetActive(false);
        }
    }

    void SetObjectiveTimeLimit(float _timeLimit, float _remainingTime, string _objectiveDescription)
    {
        timeLimit = _timeLimit;
        objectiveDescription = _objectiveDescription;
        // With a limit of 60 and 45 remaining, startTime is set 15 seconds back, so Update
        // computes 45 and a fill of 0.75.
        startTime = Time.time - (_timeLimit - _remainingTime);
        SetActive(true);
    }

    void OnHideObjectiveTimeLimit()
    {
        SetActive(false);
    }

    void SetActive(bool value)
    {
        active = value;
        TimeSlider.enabled = value;
        ObjectiveDescriptionText.enabled = value;
        sliderBack.enabled = value;
    }
}
