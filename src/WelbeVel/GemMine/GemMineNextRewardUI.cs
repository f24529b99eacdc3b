/*
 * Shows "next reward" progress as collected gems over the gems needed next, refreshing when the
 * collected-gems event fires or the localization language changes. On a gem update it also plays a
 * burst effect on a hidden copy of the icon, which grows to double size and fades out over one
 * second before hiding again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

namespace WelbeVel.GemMine
{
    public partial class GemMineNextRewardUI : MonoBehaviour
    {
        public Image Icon;
        public Text NextRewardText;

        private Image _icon;
        /// <summary>
        /// Slot 0 is the scale tween and slot 1 is the fade tween; both are killed before a new
        /// burst starts.
        /// </summary>
        private Tween[] _iconTween = new Tween[2];

        /// <summary>
        /// Clones Icon as a child of itself, with the same local position and scale, so the copy
        /// sits exactly over the original and can animate without moving it.
        /// </summary>
        protected void Awake()
        {
            if (Icon != null)
            {
                GameObject iconObj = Instantiate(Icon.gameObject, Icon.transform);
                _icon = iconObj.GetComponent<Image>();
                iconObj.SetActive(false);
                iconObj.transform.localScale = Vector3.one;
                iconObj.transform.localPosition = Vector3.zero;
            }
        }

        protected virtual void OnEnable()
        {
            // Subscribed on enable and removed on disable, so a disabled panel ignores gem and
            // language changes and catches up through the UpdateUI call here.
            GemMineCollectedGems.OnCollectedGemsUpdate += UpdateUIFx;
            LocalizationManager.OnLocalizeEvent += UpdateUI;
            UpdateUI();
        }

        protected virtual void OnDisable()
        {
            GemMineCollectedGems.OnCollectedGemsUpdate -= UpdateUIFx;
            LocalizationManager.OnLocalizeEvent -= UpdateUI;
        }

        /// <summary>
        /// Resets scale and colour before tweening, so an update during a running burst restarts it
        /// from full size and full alpha.
        /// </summary>
        protected virtual void UpdateUIFx()
        {
            if (_icon != null)
            {
                foreach (Tween tween in _iconTween)
                    if (tween != null)
                        tween.Kill();

                _icon.gameObject.SetActive(true);
                _icon.transform.localScale = Vector3.one;
                _icon.color = Color.white;
                _iconTween[0] = _icon.transform.DOScale(2f, 1f).SetUpdate(true);
                _iconTween[1] = _icon.DOFade(0f, 1f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => _icon.gameObject.SetActive(false));
            }

            UpdateUI();
        }

        protected virtual void UpdateUI()
        {
            if (NextRewardText == null)
                return;

            int gems = GemMineCollectedGems.CollectedGems;
            // For example, with 4 collected gems and 10 required next, the text reads the
            // localized label followed by " 4/10".
            NextRewardText.text = ScriptLocalization.Get("GemMine/Next Reward") + " " + gems + "/" + GemMineCollectedGems.GetNextRequiredGems(gems);
        }
    }
}
