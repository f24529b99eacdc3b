/*
 * Slides a UI element in from an offset to its current anchored position and can fade its RawImage
 * in from transparent, both started by Animate, which OnEnable calls when DoOnEbable is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WelbeVel.MoreGames
{
    public partial class TweenIn : MonoBehaviour
    {
        public enum TweenDirection { None, Left, Right, Up, Down }

        public bool DoOnEbable;
        public TweenDirection direction;
        public float From;
        public float Speed;
        public Ease Easing;
        public bool FadeIn;

        void OnEnable()
        {
            if (DoOnEbable)
                Animate();
        }

        public void Animate()
        {
            // The position before offsetting is the target, so the element ends where it was laid
            // out; with Left and From 100 it starts 100 units left and slides right.
            Vector2 endPosition = (transform as RectTransform).anchoredPosition;


            switch (direction)
            {
                case TweenDirection.Left:
                    (transform as RectTransform).anchoredPosition += new Vector2(-From, 0f);
                    break;
                case TweenDirection.Right:
                    (transform as RectTransform).anchoredPosition += new Vector2(From, 0f);
                    break;
                case TweenDirection.Up:
                    (transform as RectTransform).anchoredPosition += new Vector2(0f, -From);
                    break;
                case TweenDirection.Down:
                    (transform as RectTransform).anchoredPosition += new Vector2(0f, From);
                    break;
                case TweenDirection.None:
                default:
                    break;
            }

            // SetUpdate(true) runs the tween on unscaled time, so it still plays with
            // Time.timeScale at zero.
            DOTween.To(() => (transform as RectTransform).anchoredPosition, x => (transform as RectTransform).anchoredPosition = x, endPosition, Speed)
                .SetEase(Easing).SetUpdate(true);

            RawImage image = GetComponent<RawImage>();
            if (FadeIn && image != null)
            {
                // Multiplying by (1,1,1,0) zeroes only alpha; the fade then lasts twice Speed,
                // outlasting the slide.
                image.color *= new Color(1, 1, 1, 0);
                image.DOFade(1, Speed * 2)
                .SetEase(Easing).SetUpdate(true);
            }
        }
    }
}
