/*
 * Uses DOTween to pull the main camera back whenever a mission completes, a special mission
 * completes or a mission fails. It eases the GameCamera on or above the main camera toward
 * distance 25 and height 15 over ten seconds. If no GameCamera is found, nothing happens.
 */
using DG.Tweening;
using UnityEngine;

public class MissionFinishedCamFx : MonoBehaviour
{
    void OnEnable()
    {
        MissionEvents.OnMissionComplete += PlayDeathCameraFx;
        MissionEvents.OnSpecialMissionComplete += PlayDeathCameraFx;
        MissionEvents.OnMissionFail += PlayDeathCameraFx;
    }
    void OnDisable()
    {
        MissionEvents.OnMissionComplete -= PlayDeathCameraFx;
        MissionEvents.OnSpecialMissionComplete -= PlayDeathCameraFx;
        MissionEvents.OnMissionFail -= PlayDeathCameraFx;
    }
    protected void PlayDeathCameraFx()
    {
        GameCamera gameCamera = Camera.main.GetComponentInParent<GameCamera>();
        if (gameCamera != null)
        {
            DOVirtual.Float(gameCamera.distance, 25f, 10f, (a) => gameCamera.distance = a);
            DOVirtual.Float(gameCamera.height, 15f, 10f, (a) => gameCamera.height = a);
        }
    }
}
