/*
 * Sets up the controls panel and three image buttons drawn on screen. On wake it relabels the
 * auto-aim text and hides a language button, both found under the grandparent object. It then
 * starts three coroutines that load button images from the streaming assets folder. On enable it
 * wires the five selection buttons and sets their highlight from the saved account settings. Their
 * handlers keep each pair of buttons exclusive and pass the choice to EventManager. OnGUI draws
 * the three loaded images as buttons that forward to a shared manager instance.
 */
using System.Collections;
using UnityEngine;
using WelbeVel;
using UnityEngine.UI;

public partial class ControlsUI : MonoBehaviour {

    public WelbeVel.UI.UIButton PaddelsButton;
    public WelbeVel.UI.UIButton JoystickButton;
    public WelbeVel.UI.UIButton TiltButton;
    public WelbeVel.UI.UIButton TouchButton;
    public WelbeVel.UI.UIButton ToggleButton;

    private Texture MoreGame;
    private Texture Privacy;
    private Texture Feedback;


    #region Event Methods

    void Awake()
    {
        ApplyControlsOverrides();
        StartCoroutine(LoadMoreGameTexture(Application.streamingAssetsPath +
            "/MoreGameButton.png"));
        StartCoroutine(LoadPrivacyTexture(Application.streamingAssetsPath +
    "/PrivacyButton.png"));
        StartCoroutine(LoadFeedbackTexture(Application.streamingAssetsPath +
"/FeedbackButton.png"));
    }

    /// <summary>
    /// Needs both a parent and a grandparent, or the chained .parent.gameObject throws.
    /// GetComponentsInChildren skips inactive objects by default, so labels under hidden children
    /// are not reached on this pass.
    /// </summary>
    void ApplyControlsOverrides()
    {
        Debug.Log("此物体名称3 " + gameObject.transform.parent.gameObject.transform.parent.gameObject.name);

        var objs = gameObject.transform.parent.gameObject.transform.parent.gameObject.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].gameObject.name == "Controls")
            {
                var texts = objs[i].transform.GetComponentsInChildren<Text>();
                foreach (var item in texts)
                {
                    // Only text that is exactly "AUTO AIM" is replaced. Once replaced it no longer
                    // matches, so the repeat call from OnEnable leaves it alone.
                    if (item.text == "AUTO AIM")
                        item.text = "自动操控";
                }
            }
            // Every descendant with this name is deactivated, not just the first.
            if (objs[i].gameObject.name == "Languages_BTN")
            {
                objs[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable. This keeps repeated enable/disable cycles
    /// from stacking duplicate handlers.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (PaddelsButton != null) PaddelsButton.onClick.AddListener(OnPaddelsClicked);
        if (JoystickButton != null) JoystickButton.onClick.AddListener(OnJoystickClicked);
        if (TiltButton != null) TiltButton.onClick.AddListener(OnTiltClicked);
        if (TouchButton != null) TouchButton.onClick.AddListener(OnTouchClicked);
        if (ToggleButton != null) ToggleButton.onClick.AddListener(OnToggleAim);

        // Highlights mirror the saved Account choices, so reopening the panel shows the current
        // settings.
        if (PaddelsButton != null) PaddelsButton.Selected = (Account.Instance.MovementControls == ThrottleType.Paddels);
        if (JoystickButton != null) JoystickButton.Selected = (Account.Instance.MovementControls == ThrottleType.Joystick);

        if (TiltButton != null) TiltButton.Selected = (Account.Instance.RotateControls == ControlType.Tilt);
        if (TouchButton != null) TouchButton.Selected = (Account.Instance.RotateControls == ControlType.Touch);
        if (ToggleButton != null)
        {
            ToggleButton.Selected = (Account.Instance.AutoAim);
            ApplyControlsOverrides();
        }
    }

    protected void OnDisable()
    {
        if (PaddelsButton != null) PaddelsButton.onClick.RemoveListener(OnPaddelsClicked);
        if (JoystickButton != null) JoystickButton.onClick.RemoveListener(OnJoystickClicked);
        if (TiltButton != null) TiltButton.onClick.RemoveListener(OnTiltClicked);
        if (TouchButton != null) TouchButton.onClick.RemoveListener(OnTouchClicked);
        if (ToggleButton != null) ToggleButton.onClick.RemoveListener(OnToggleAim);
    }

    #endregion


    #region Input Controls

    void OnPaddelsClicked()
    {
        OnMovementControls(ThrottleType.Paddels);
    }

    void OnJoystickClicked()
    {
        OnMovementControls(ThrottleType.Joystick);
    }

    void OnTiltClicked()
    {
        OnRotateControls(ControlType.Tilt);
    }

    void OnTouchClicked()
    {
        OnRotateControls(ControlType.Touch);
    }

    /// <summary>
    /// Exactly one of the two movement buttons ends up selected. The enum goes to EventManager as
    /// an int, and nothing is written to Account here.
    /// </summary>
    protected virtual void OnMovementControls(ThrottleType throttleType)
    {
        if (PaddelsButton != null) PaddelsButton.Selected = (throttleType == ThrottleType.Paddels);
        if (JoystickButton != null) JoystickButton.Selected = (throttleType == ThrottleType.Joystick);

        EventManager.SetMovementControl((int)throttleType);
    }

    /// <summary>
    /// Same pattern as movement: select the matching button, then send the enum's int value.
    /// </summary>
    protected virtual void OnRotateControls(ControlType rotateControls)
    {
        if (TiltButton != null) TiltButton.Selected = (rotateControls == ControlType.Tilt);
        if (TouchButton != null) TouchButton.Selected = (rotateControls == ControlType.Touch);

        EventManager.SetCameraControl((int)rotateControls);
    }

    /// <summary>
    /// The button's Selected value at click time becomes the new auto-aim setting. It is both
    /// stored on the account and broadcast.
    /// </summary>
    protected virtual void OnToggleAim()
    {
        if (ToggleButton != null)
        {
            Account.Instance.AutoAim = ToggleButton.Selected;

            EventManager.ToggleTargeting(ToggleButton.Selected);
        }
    }

    /// <summary>
    /// Waits for the request to finish. On error the texture field stays null, and OnGUI then draws
    /// that button without an image.
    /// </summary>
    IEnumerator LoadMoreGameTexture(string path)
    {
        WWW www = new WWW(path);

        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            MoreGame = www.texture;
        }

        // The request is disposed only once it reports done.
        if (www.isDone) www.Dispose();
    }

    IEnumerator LoadPrivacyTexture(string path)
    {
        WWW www = new WWW(path);

        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Privacy = www.texture;
        }

        if (www.isDone) www.Dispose();
    }

    /// <summary>
    /// GUI.Button returns true only on the event that completes a click, so each action fires once
    /// per click. Rects are fixed screen-pixel positions of 180×180. The clear background leaves
    /// only the loaded texture visible.
    /// </summary>
    void OnGUI()
    {
        GUI.color = Color.white;
        GUI.backgroundColor = Color.clear;
        if (GUI.Button(new Rect(30, 500, 180, 180), MoreGame))
        {
            Debug.Log("点击更多精彩");
            JumpGameCenter();
        }

        if (GUI.Button(new Rect(30, 200, 180, 180), Privacy))
        {
            Debug.Log("点击隐私政策");
            showPrivacy();
        }

        if (GUI.Button(new Rect(30, 350, 180, 180), Feedback))
        {
            Debug.Log("点击客服联系方式");
            showFeedback();
        }
    }


    /// <summary>
    /// 跳转游戏更多精彩
    /// </summary>
    public void JumpGameCenter()
    {
        // Pure forwarding; the behaviour lives in the manager instance.
        EvneTixManager.instance.JumpGameCenter();
    }

    /// <summary>
    /// 打开隐私政策
    /// </summary>
    public void showPrivacy()
    {
        EvneTixManager.instance.showPrivacy();
    }

    /// <summary>
    /// Same load pattern as the other two textures, filling Feedback.
    /// </summary>
    IEnumerator LoadFeedbackTexture(string path)
    {
        WWW www = new WWW(path);

        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Feedback = www.texture;
        }

        if (www.isDone) www.Dispose();
    }

    public void showFeedback()
    {
        EvneTixManager.instance.showFeedback();
    }
    #endregion


}
