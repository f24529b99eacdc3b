/*
 * Tweens this transform's scale to ScaleFactor or back to 1 over Speed seconds, first killing a
 * still-playing tween so two tweens never drive the scale at once.
 */
using UnityEngine;
using DG.Tweening;

namespace WelbeVel.MoreGames {

    public partial class TweenScale : MonoBehaviour {

        public float ScaleFactor;
        public float Speed;
        public Ease Easing;

        private Tween tween;

        public void ScaleBack() {
            if (tween != null && tween.IsPlaying()) tween.Kill();
            tween = transform.DOScale(1, Speed).SetEase(this.Easing);
        }

        public void Scale() {
            if (tween != null && tween.IsPlaying()) tween.Kill();
            tween = transform.DOScale(ScaleFactor, Speed).SetEase(this.Easing);
        }
    }
}
