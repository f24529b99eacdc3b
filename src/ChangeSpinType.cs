/*
 * Switches a daily-reward screen between a free wheel and a paid wheel, each driven by its own
 * DailySpin component. A click toggles CurrentMode through OnChangeSpinType. That method enables
 * one wheel script and disables the other, swaps the sign sprite and button captions, and slides
 * the free-spin button and the buy buttons in or out. RotateWheel only sets flags for a flip.
 * Update then runs the flip frame by frame: turn the front wheel edge-on, swap which wheel is
 * active, turn the other wheel face-on, then unlock the buttons. RewriteLabels rewrites known
 * English labels with fixed Chinese text and runs again after most state changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using WelbeVel.SpinTheWheel;
using UnityEngine.UI;
using WelbeVel.Analytics;
using I2.Loc;

public partial class ChangeSpinType : MonoBehaviour
{
    public enum WheelMode { Free, IAP }

    public WheelMode CurrentMode;
    public DailySpin FreeWheelScript;
    public DailySpin IAPWheelScript;
    public GameObject FreeWheel;
    public GameObject IAPWheel;
    public Image Sign;
    public Sprite DailySpinSign;
    public Sprite IAPSpinSign;
    public Text IAPSpinBtnText;
    public Text ChangeWheelText;
    public Image IAPBtnGlow;
    public WelbeVel.UI.UIButton BackBtn;
    public WelbeVel.UI.UIButton ChangeWheelBtn;
    public WelbeVel.UI.UIButton SpinBtn;
    public GameObject FreeSpinBtn;
    public List<GameObject> IAPBuyButtons;
    public Transform TweenStartPos;
    public Transform TweenEndPos;

    private string premiumSpins;
    private string dailySpins;
    private Tween front;
    private Tween back;
    private GameObject frontWheel;
    private GameObject backWheel;
    private bool FlipWheel;
    private bool frontrotation;
    private bool backrotation;
    private bool nextRotation;
    private bool isSpinButtonInteracable;
    private bool isSpinButtonInteracableUpdate;

    public void Awake()
    {

        // If the lookup for a mode caption returns an empty string, the fixed fallback text below
        // is used instead.
        premiumSpins = ScriptLocalization.Get("Daily Spins/Premium Spins");
        dailySpins = ScriptLocalization.Get("Daily Spins/Daily Spins");
        if (dailySpins == string.Empty)
        {
            dailySpins = "每日转盘";
        }
        if (premiumSpins == string.Empty)
        {
            premiumSpins = "奖金转盘";
        }
        // The action button starts with the daily caption, which matches the free wheel and the
        // daily sign set below.
        IAPSpinBtnText.text = dailySpins;

        // The paid wheel takes the free wheel's curve, so both spins slow down the same way.
        IAPWheelScript.SpinCurve = FreeWheelScript.SpinCurve;

        // Leaving the screen forces the free wheel back without animation.
        BackBtn.onClick.AddListener(ResetWheelOnExit);
        ChangeWheelBtn.onClick.AddListener(OnChangeWheelButtonClicked);

        Sign.sprite = DailySpinSign;

        RewriteLabels();

    }

    /// <summary>
    /// Visits every active RectTransform under this object, itself included, and rewrites a Text
    /// label only when both its object name and its exact current text match an entry. A label that
    /// has already been rewritten no longer matches, so repeated calls change nothing. Labels on
    /// inactive objects are not returned, which is why this runs again after wheels are shown or
    /// swapped.
    /// </summary>
    private void RewriteLabels()
    {
        RectTransform[] childrenRecttranform = gameObject.GetComponentsInChildren<RectTransform>();

        for (int i = 0; i < childrenRecttranform.Length; i++)
        {
            if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "50 CASH")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "50 纸币";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "75 CASH")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "75 纸币";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "100 CASH")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "100 纸币";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "150 CASH")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "150 纸币";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "1 GOLD")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "1 金子";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "2 GOLD")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "2 金子";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "5 GOLD")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "5 金子";
            }

            else if (childrenRecttranform[i].gameObject.name == "TXT" && childrenRecttranform[i].transform.GetComponent<Text>().text == "PREMIUM \nSPINS")
            {
                // The two-line and one-line paid captions map to the same replacement.
                childrenRecttranform[i].transform.GetComponent<Text>().text = "奖金转盘";
            }
            else if (childrenRecttranform[i].gameObject.name == "TXT" && childrenRecttranform[i].transform.GetComponent<Text>().text == "PREMIUM SPINS")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "奖金转盘";
            }

            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "FREE SPIN")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "免费转盘";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "5x Spins")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "5x 机会";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "3x Spins")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "3x 机会";
            }

            else if (childrenRecttranform[i].gameObject.name == "Text (1)" && childrenRecttranform[i].transform.GetComponent<Text>().text == "1x Spin")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "1x 机会";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "50 GOLD")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "50 金子";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "150 GOLD")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "150 金子";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "300 GOLD")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "300 金子";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "TIGER")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "泰格坦克";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "M4 EASY EIGHT")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "谢尔曼坦克";
            }
            else if (childrenRecttranform[i].gameObject.name == "Price (1)" && childrenRecttranform[i].transform.GetComponent<Text>().text == "3.99")
            {
                // A Price (1) label showing one of these three prices hides its parent object.
                // Once that parent is hidden, later passes no longer return the label.
                childrenRecttranform[i].gameObject.transform.parent.gameObject.SetActive(false);


            }
            else if (childrenRecttranform[i].gameObject.name == "Price (1)" && childrenRecttranform[i].transform.GetComponent<Text>().text == "1.99")
            {
                childrenRecttranform[i].gameObject.transform.parent.gameObject.SetActive(false);


            }
            else if (childrenRecttranform[i].gameObject.name == "Price (1)" && childrenRecttranform[i].transform.GetComponent<Text>().text == "0.99")
            {
                childrenRecttranform[i].gameObject.transform.parent.gameObject.SetActive(false);

            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "RECRUIT PACK")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "新人礼包";
            }
            else if (childrenRecttranform[i].gameObject.name == "Text" && childrenRecttranform[i].transform.GetComponent<Text>().text == "VETARAN PACK")
            {
                childrenRecttranform[i].transform.GetComponent<Text>().text = "经验礼包";
            }

        }
    }

    /// <summary>
    /// Toggles CurrentMode. When rotatewheel is true, RotateWheel runs before the toggle while
    /// CurrentMode still names the wheel being left, so that wheel becomes the front one that turns
    /// away. When it is false and the target is the free wheel, everything snaps into place at
    /// once. The switch to the paid wheel has no snap path.
    /// </summary>
    public void OnChangeSpinType(bool rotatewheel = true)
    {
        if (rotatewheel)
            RotateWheel();
        if (CurrentMode == WheelMode.IAP)
        {
            CurrentMode = WheelMode.Free;
            IAPWheelScript.enabled = false;
            FreeWheelScript.enabled = true;
            Sign.sprite = DailySpinSign;
            IAPSpinBtnText.text = dailySpins;
            ChangeWheelText.text = premiumSpins;

            // The glow on the mode button shows only while the free wheel is current.
            IAPBtnGlow.enabled = true;
            ShowExtraButtons(false);
            // Clears winning highlights left on the wheel being entered.
            FreeWheelScript.ResetAllItemEffects();
            if (!rotatewheel)
            {
                // Without the flip, the wheels are swapped directly, the free wheel's rotation is
                // zeroed, and each buy button is placed at the start X at once.
                IAPWheel.SetActive(false);
                FreeWheel.SetActive(true);
                FreeWheel.transform.eulerAngles = Vector3.zero;
                for (int i = 0; i < IAPBuyButtons.Count; i++)
                    IAPBuyButtons[i].transform.position = new Vector3(TweenStartPos.position.x, IAPBuyButtons[i].transform.position.y, IAPBuyButtons[i].transform.position.z);
            }
        }
        else
        {
            CurrentMode = WheelMode.IAP;
            FreeWheelScript.enabled = false;
            IAPWheelScript.enabled = true;
            Sign.sprite = IAPSpinSign;
            IAPSpinBtnText.text = premiumSpins;
            ChangeWheelText.text = dailySpins;
            IAPBtnGlow.enabled = false;
            ShowExtraButtons(true);
            IAPWheelScript.ResetAllItemEffects();
        }
        // Runs again after the active wheel changes, so labels that just became visible are
        // rewritten.
        RewriteLabels();
    }

    public void RotateWheel()
    {

        // Completing earlier flip tweens jumps them to their end pose, so a new flip never starts
        // from a half-turned wheel.
        if (front != null)
            front.Complete();

        if (back != null)
            back.Complete();

        if (CurrentMode == WheelMode.Free)
        {
            frontWheel = FreeWheel.gameObject;
            backWheel = IAPWheel.gameObject;
        }
        else if (CurrentMode == WheelMode.IAP)
        {
            frontWheel = IAPWheel.gameObject;
            backWheel = FreeWheel.gameObject;
        }

        // The incoming wheel starts at -90 degrees on Y, edge-on to the camera, so the second half
        // of the flip can turn it back to 0.
        backWheel.transform.eulerAngles = new Vector3(0, -90, backWheel.transform.rotation.z);
        // These flags start the sequence in Update: the front turn is pending, the back turn has
        // not started, and the swap has not happened.
        FlipWheel = true;
        frontrotation = true;
        backrotation = false;
        nextRotation = false;
        // Both buttons stay locked until Update sees the back turn finish.
        ChangeWheelBtn.Interactable = false;
        isSpinButtonInteracable = false;
    }

    /// <summary>
    /// The free-spin button and the buy buttons move in opposite directions. Showing the paid
    /// buttons sends the free button to the start X and the buy buttons to the end X; hiding
    /// reverses this. SetUpdate(true) uses unscaled time, so the buttons still move while
    /// Time.timeScale is 0.
    /// </summary>
    public void ShowExtraButtons(bool ShowIAPButtons)
    {
        if (ShowIAPButtons)
        {
            FreeSpinBtn.transform.DOMoveX(TweenStartPos.position.x, 1.5f, false).SetUpdate(true);
            StartCoroutine(MoveIAPButtons(ShowIAPButtons));
        }
        else
        {
            FreeSpinBtn.transform.DOMoveX(TweenEndPos.position.x, 1.5f, false).SetUpdate(true);
            StartCoroutine(MoveIAPButtons(ShowIAPButtons));
        }
    }

    /// <summary>
    /// Staggers the buy-button tweens by 0.2 real seconds. The order is forward when showing and
    /// reversed when hiding, and the first button moved never waits. With three buttons showing,
    /// they start at 0, 0.2 and 0.4 seconds.
    /// </summary>
    IEnumerator MoveIAPButtons(bool show)
    {
        if (show)
        {
            for (int i = 0; i < IAPBuyButtons.Count; i++)
            {
                if (i != 0)
                    yield return new WaitForSecondsRealtime(0.2f);
                IAPBuyButtons[i].transform.DOMoveX(TweenEndPos.position.x, 1f, false).SetUpdate(true);
            }
        }
        else
        {
            for (int i = IAPBuyButtons.Count - 1; i > -1; i--)
            {
                if (i != IAPBuyButtons.Count - 1)
                    yield return new WaitForSecondsRealtime(0.2f);
                IAPBuyButtons[i].transform.DOMoveX(TweenStartPos.position.x, 1f, false).SetUpdate(true);
            }
        }
    }


    public void Update()
    {
        // Spin-button polling starts when a flip begins and stops once the button has been turned
        // back on.
        if (isSpinButtonInteracableUpdate)
            if ((CurrentMode == WheelMode.Free && FreeWheelScript.SpinCount > 0) || (CurrentMode == WheelMode.IAP && IAPWheelScript.SpinCount > 0))
            {
                // During a flip the button is held off. After the flip it is turned on once if the
                // current wheel still has spins, and polling then ends.
                if (isSpinButtonInteracable && !SpinBtn.Interactable)
                {
                    SpinBtn.Interactable = true;
                    isSpinButtonInteracableUpdate = false;
                }
                else if (!isSpinButtonInteracable && SpinBtn.Interactable)
                    SpinBtn.Interactable = false;

                RewriteLabels();
            }
            else
                SpinBtn.Interactable = false;

        if (FlipWheel)
        {
            if (frontrotation)
            {
                // The first half of the flip turns the front wheel to -90 on Y over 0.75 seconds
                // of unscaled time.
                front = frontWheel.transform.DORotate(new Vector3(0, -90, frontWheel.transform.rotation.z), 0.75f, RotateMode.Fast).SetUpdate(true);
                frontrotation = false;
                isSpinButtonInteracableUpdate = true;
            }

            // When the front turn stops, the wheels swap visibility exactly once. nextRotation
            // records that the swap is done, so this block cannot run again during the same flip.
            if (!backrotation && !nextRotation && !front.IsPlaying())
            {
                backrotation = true;
                nextRotation = true;
                frontWheel.SetActive(false);
                backWheel.SetActive(true);
            }

            if (backrotation)
            {
                // The second half of the flip turns the incoming wheel from -90 back to 0 on Y.
                back = backWheel.transform.DORotate(new Vector3(0, 0, backWheel.transform.rotation.z), 0.75f, RotateMode.Fast).SetUpdate(true);
                backrotation = false;
            }

            // Runs every frame while a flip is in progress, picking up labels on the wheel that
            // just became active.
            RewriteLabels();

            // The flip ends only after the swap is done and the back tween exists and has stopped.
            // Then FlipWheel is cleared and both buttons unlock.
            if (!frontrotation && !backrotation && nextRotation && back != null && !back.IsPlaying())
            {
                FlipWheel = false;
                ChangeWheelBtn.Interactable = true;
                isSpinButtonInteracable = true;
            }
        }
    }

    public void ResetWheelOnExit()
    {
        // Setting IAP first makes the toggle always land on the free wheel, whatever mode was
        // current. Passing false skips the flip animation.
        CurrentMode = WheelMode.IAP;
        OnChangeSpinType(false);
    }

    public void OnChangeWheelButtonClicked()
    {
        // Analytics are sent only outside the editor. The label follows CurrentMode at the moment
        // this listener runs.
        if (!Application.isEditor)
        {
            if (CurrentMode == WheelMode.IAP)
                AnalyticsManager.CreateEvent("SpinWheel Changed", " Premium spins");
            else
                AnalyticsManager.CreateEvent("SpinWheel Changed", " Daily Spins");
        }

        RewriteLabels();
    }
}
