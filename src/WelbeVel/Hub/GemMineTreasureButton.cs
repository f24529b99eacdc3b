/*
 * Hub button for a treasure that switches between active and inactive sprite pairs and shows a
 * fill amount for time. It can play a one-off pulse with a sound, and it forwards clicks through
 * OnClick only while active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.Audio;

namespace WelbeVel.Hub
{
    public partial class GemMineTreasureButton : MonoBehaviour
    {
        [System.Serializable]
        public partial class TreasureInfo
        {
            public Sprite BackGroundSprite;
            public Sprite TreasureSprite;
        }

        public WelbeVel.UI.UIButton UIButton;
        public Image BackGroundImage;
        public Image TreasureImage;
        public Image TimeImage;
        public Image PulseImage;
        public AudioClip PulseSound;
        public TreasureInfo Active;
        public TreasureInfo InActive;

        public event System.Action OnClick;

        /// <summary>
        /// Set only through SetActive; while it is false, clicks are swallowed.
        /// </summary>
        public bool IsActive { get; protected set; }
        /// <summary>
        /// Once this is true, DoPulse does nothing; callers can reset it to allow another pulse.
        /// </summary>
        public bool Pulsed { get; set; }

        protected virtual void OnEnable()
        {
            UIButton.onClick.AddListener(OnButtonClick);
            if(PulseImage != null) PulseImage.gameObject.SetActive(false);
        }

        protected virtual void OnDisable()
        {
            UIButton.onClick.RemoveListener(OnButtonClick);
        }

        /// <summary>
        /// Switching to inactive also empties the time fill, so a later SetTime has to restore it.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value)
                SetTreasureInfo(Active);
            else
            {
                SetTreasureInfo(InActive);
                TimeImage.fillAmount = 0;
            }

            IsActive = value;
        }

        public void SetTime(float value)
        {
            TimeImage.fillAmount = value;
        }

        /// <summary>
        /// The pulse scales to double size over one second after the delay, on unscaled time. The
        /// sound and the one-second fade start only when the scale begins, not at the call.
        /// </summary>
        public void DoPulse(float delay)
        {
            if (Pulsed)
                return;
            if (PulseImage != null)
            {
                PulseImage.gameObject.SetActive(true);
                PulseImage.transform.DOScale(2f, 1f).SetUpdate(true).SetDelay(delay).OnStart(()=>{
                    Singleton<AudioManager>.Instance.PlayOneShot(PulseSound, 1f, SoundType.UI, 1f);
                    PulseImage.DOFade(0f, 1f).SetUpdate(true);
                });            
            }
            // Marked as pulsed even when there is no PulseImage, so a missing image still uses up
            // the single pulse.
            Pulsed = true;
        }

        /// <summary>
        /// Image references left unassigned are skipped, so a button may have only a background or
        /// only a treasure image.
        /// </summary>
        protected void SetTreasureInfo(TreasureInfo info)
        {
            if (BackGroundImage != null)
                BackGroundImage.sprite = info.BackGroundSprite;

            if (TreasureImage != null)
                TreasureImage.sprite = info.TreasureSprite;
        }

        protected virtual void OnButtonClick()
        {
            if (IsActive && OnClick != null)
                OnClick();
        }
    }
}
