/*
 * Orbits a camera around a target object using the rotation from a touch panel. SetCameraSettings
 * swaps the active settings and tweens the orbit distance toward the new offset. LateUpdate then
 * places and turns the camera each frame, after the target has moved.
 */
using UnityEngine;
using DG.Tweening;

public partial class ShopCamera : MonoBehaviour
{
    public GameObject Target;
    public CameraTouchPanel TouchPanel;
    public CameraSetting CurrentCameraSettings;

    private Tween _tweenOffset;
    private float currentOffset;

    public void SetCameraSettings(CameraSetting cameraSetting)
    {
        CurrentCameraSettings = cameraSetting;

        if (_tweenOffset != null)
            _tweenOffset.Kill();

        // Killing the running tween first stops two tweens from writing currentOffset at once. The
        // new tween starts from the current value, so switching settings in the middle of a tween
        // carries on smoothly.
        _tweenOffset = DOVirtual.Float(currentOffset, cameraSetting.Offset, cameraSetting.DurationOffset, (a) => { currentOffset = a; }).SetEase(cameraSetting.Ease);
    }

    void LateUpdate()
    {
        if (Target != null)
        {
            if (TouchPanel != null)
            {
                if (CurrentCameraSettings != null)
                {
                    Quaternion rotation = TouchPanel.GetRotation() * Quaternion.Euler(CurrentCameraSettings.RotationOffset);
                    // The camera sits currentOffset units behind the target along the combined
                    // rotation, then is shifted by PositionOffset in world space.
                    transform.position = CurrentCameraSettings.PositionOffset + Target.transform.position + (rotation * Vector3.back * currentOffset);
                    transform.rotation = rotation;
                }
            }
        }
    }
}
