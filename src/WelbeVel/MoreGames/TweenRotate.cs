/*
 * On every enable, spins this RectTransform endlessly around Z, one linear turn per Speed seconds,
 * ignoring time scale, clockwise unless direction is antiClockWise.
 */
using UnityEngine;
using DG.Tweening;

namespace WelbeVel.MoreGames {

    public partial class TweenRotate : MonoBehaviour {

        public enum RotateDirection { clockWise, antiClockWise }

        public RotateDirection direction;
        public float Speed;

        private Tween tween;

        void OnEnable() {
            if (tween != null) tween.Kill();
            tween = (transform as RectTransform).DORotate(new Vector3(0, 0, (direction == RotateDirection.antiClockWise) ? 360 : -360), Speed, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);
        }
    }
}
