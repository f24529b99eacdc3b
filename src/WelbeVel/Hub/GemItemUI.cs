/*
 * Animates a gem icon. SetActive pops the image in with a bouncing scale tween, DoJumpFx flies it
 * to a target transform and hides it at the end, and ResetGem restores the scale and position
 * captured in Awake. Both tweens are kept in fields so that starting a new one or resetting kills
 * the previous one. They use unscaled time, so they keep running while the game is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Audio;

namespace WelbeVel.Hub
{
    public partial class GemItemUI : MonoBehaviour
    {
        public Image GemImage;
        public AudioClip BlinkSound;

        private Vector3 _defaultScale;
        private Vector3 _defaultPosition;
        private Tween _scaleTween;
        private Tween _jumpTween;

        protected virtual void Awake()
        {
            _defaultScale = transform.localScale;
            _defaultPosition = transform.position;
        }

        public virtual void ResetGem()
        {
            transform.localScale = _defaultScale;
            transform.position = _defaultPosition;

            if (_scaleTween != null) _scaleTween.Kill();
            if (_jumpTween != null) _jumpTween.Kill();

            SetActive(true);
        }

        public bool IsPlaying()
        {
            return _jumpTween != null && _jumpTween.IsPlaying();
        }

        public virtual Tween DoJumpFx(Transform endPos, float duration)
        {
            var startPos = GemImage.transform.position;

            // Killing the old jump first keeps two tweens from writing the image position at once,
            // and IsPlaying then reflects only the newest jump.
            if (_jumpTween != null) _jumpTween.Kill();

            AudioManager.Instance.PlayOneShot(BlinkSound, 1, SoundType.UI);

            _jumpTween = DOVirtual.Float(0, 1, duration, progress => {
                var s = startPos;

                s.x = Mathf.Lerp(startPos.x, endPos.position.x, progress);
                // x and z move linearly, while y follows Math3D.CubicInterpolate with the start
                // and end points each passed twice.
                s.y = Math3D.CubicInterpolate(startPos, startPos, endPos.position, endPos.position, progress).y;
                s.z = Mathf.Lerp(startPos.z, endPos.position.z, progress);

                GemImage.transform.position = s;
            }).SetUpdate(true).OnComplete(() => {
                SetActive(false);
            });

            return _jumpTween;
        }

        public virtual void SetActive(bool value, float delay = 0.0f)
        {
            if (GemImage == null) return;

            if (_scaleTween != null) _scaleTween.Kill();

            GemImage.enabled = value;

            if (value)
            {
                // The image is enabled at once but at zero scale, so it stays invisible through
                // any delay and then bounces up to the scale saved in Awake.
                GemImage.transform.localScale = Vector3.zero;
                _scaleTween = GemImage.transform.DOScale(_defaultScale, 1f);
                _scaleTween.SetEase(Ease.OutBounce);
                _scaleTween.SetUpdate(true);
                _scaleTween.SetDelay(delay);
            }
        }
    }
}
