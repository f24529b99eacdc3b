/*
 * Drives one reward slot in the gem mine: Setstate switches which child objects are visible for
 * the locked, unlocked and collected looks, and the setters fill in icon, name and amounts. Clicks
 * from the Unity Button pass to OnButtonClick, which raises OnClick only when CurrentState is
 * UnLocked, and plays a glow flash first. Setstate must therefore run before clicks can do
 * anything, because CurrentState starts at the enum's default value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

namespace WelbeVel.GemMine
{
    public partial class GemMineCollectButton : MonoBehaviour
    {
        public Button Button;
        public Image Glow;
        public Image Icon;
        public Image LockImage;
        public Image BlackAndWhiteOverlay;
        public Image GemIcon;
        public Text CollectText;
        public Text CollectedText;
        public Text ItemNameText;
        public Text ItemAmountText;
        public Text GemAmountText;
        public Text GoldAmountText;

        /// <summary>
        /// Raised only from OnButtonClick, so listeners hear only about clicks on an unlocked slot.
        /// </summary>
        public event System.Action OnClick;

        /// <summary>
        /// Only stored here; GemMineRewards sets it to 0.8 seconds times the number of earlier
        /// uncollected slots.
        /// </summary>
        public float UnlockDelay { get; set; }
        public RewardState CurrentState { get; protected set; }
        public int ButtonIndex { get; set; }
        /// <summary>
        /// Holds whichever glow fade is running, so a new flash can stop the old one.
        /// </summary>
        protected Tween _glowTween;

        /// <summary>
        /// Hides the glow and resets both fixed labels each time the object is enabled; the
        /// listener is removed again in OnDisable, so toggling the object does not stack handlers.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (Glow != null) Glow.gameObject.SetActive(false);
            if (Button != null) Button.onClick.AddListener(OnButtonClick);
            CollectText.text = "采集";
            CollectedText.text = "已采集";
        }

        protected virtual void OnDisable()
        {
            if (Button != null) Button.onClick.RemoveListener(OnButtonClick);
        }

        /// <summary>
        /// Visuals are applied first and CurrentState is set afterwards. A value not listed in the
        /// switch leaves the visuals unchanged but is still stored.
        /// </summary>
        public void Setstate(RewardState state)
        {
            switch (state)
            {
                case RewardState.Locked: stateLocked(); break;
                case RewardState.UnLocked: stateUnlocked(); break;
                case RewardState.Collected: stateCollected(); break;
            }

            CurrentState = state;
        }

        /// <summary>
        /// Locked look: shows the collect label, icon, lock, grey overlay and gem icon, and hides
        /// the name, glow and collected label.
        /// </summary>
        private void stateLocked()
        {
            CollectText.text = "采集";
            CollectedText.text = "已采集";
            setGameobjectState(CollectedText.gameObject, false);
            setGameobjectState(ItemNameText.gameObject, false);
            setGameobjectState(Glow.gameObject, false);
            setGameobjectState(CollectText.gameObject, true);
            setGameobjectState(Icon.gameObject, true);
            setGameobjectState(LockImage.gameObject, true);
            setGameobjectState(BlackAndWhiteOverlay.gameObject, true);
            setGameobjectState(GemIcon.gameObject, true);
        }

        /// <summary>
        /// Unlocked look: shows the name, glow and icon, and hides the lock, overlay, gem icon and
        /// both labels.
        /// </summary>
        private void stateUnlocked()
        {
            CollectText.text = "采集";
            CollectedText.text = "已采集";
            setGameobjectState(CollectedText.gameObject, false);
            setGameobjectState(ItemNameText.gameObject, true);
            setGameobjectState(Glow.gameObject, true);
            setGameobjectState(CollectText.gameObject, false);
            setGameobjectState(Icon.gameObject, true);
            setGameobjectState(LockImage.gameObject, false);
            setGameobjectState(BlackAndWhiteOverlay.gameObject, false);
            setGameobjectState(GemIcon.gameObject, false);
        }

        /// <summary>
        /// Collected look: like the unlocked look, but it shows the collected label and hides the
        /// item name.
        /// </summary>
        private void stateCollected()
        {
            CollectText.text = "采集";
            CollectedText.text = "已采集";
            setGameobjectState(CollectedText.gameObject, true);
            setGameobjectState(ItemNameText.gameObject, false);
            setGameobjectState(Glow.gameObject, true);
            setGameobjectState(CollectText.gameObject, false);
            setGameobjectState(Icon.gameObject, true);
            setGameobjectState(LockImage.gameObject, false);
            setGameobjectState(BlackAndWhiteOverlay.gameObject, false);
            setGameobjectState(GemIcon.gameObject, false);
        }

        /// <summary>
        /// Skips any reference left unassigned in the inspector instead of throwing.
        /// </summary>
        private void setGameobjectState(GameObject obj, bool state)
        {
            if (obj != null)
                obj.SetActive(state);
        }

        /// <summary>
        /// Two-step flash on unscaled time: the glow fades from alpha 0 to 0.7 in 0.1 seconds, then
        /// back to 0 over 0.75 seconds, then it hides.
        /// </summary>
        public void PlayGlowEffect()
        {
            if (Glow == null)
                return;

            // Killing the running tween lets a repeated call restart the flash from zero. The
            // first tween's OnComplete also reassigns _glowTween to the fade-out, so this Kill
            // stops whichever phase is running.
            if (_glowTween != null)
                _glowTween.Kill();

            Glow.gameObject.SetActive(true);
            Glow.color = new Color(1f, 1f, 1f, 0f);
            _glowTween = Glow.DOFade(0.7f, 0.1f).SetUpdate(true).OnComplete(() => _glowTween = Glow.DOFade(0f, 0.75f).SetUpdate(true).OnComplete(() => Glow.gameObject.SetActive(false)));
        }

        public void SetGemAmount(int value)
        {
            if (GemAmountText != null)
                GemAmountText.text = value.ToString();
        }

        public void SetItemAmountText(string value)
        {
            if (ItemAmountText != null)
                ItemAmountText.text = value;
        }

        public void SetName(string value)
        {
            if (ItemNameText != null)
                ItemNameText.text = value;
        }

        public void SetIcon(Sprite icon)
        {
            if (Icon != null)
                Icon.sprite = icon;
            else
                Debug.Log("<color=yellow>Logo == null ?= true</color>");
        }

        /// <summary>
        /// Shown with a leading plus sign, so 25 becomes "+25".
        /// </summary>
        public void SetGoldAmount(int value)
        {
            if (GoldAmountText != null)
                GoldAmountText.text = "+" + value.ToString();
        }

        /// <summary>
        /// The glow plays before listeners run, so the flash starts even if a listener changes the
        /// state.
        /// </summary>
        protected void OnButtonClick()
        {
            if (CurrentState == RewardState.UnLocked && OnClick != null)
            {
                PlayGlowEffect();
                OnClick();
            }
        }
    }
}
