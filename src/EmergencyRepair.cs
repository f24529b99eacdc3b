/*
 * Offers a revive after the player dies: a completed reward video raises the repair event, while
 * declining raises the kill event and plays the death animation. Both paths close the menu
 * registered as "EmergencyRepair".
 */
using UnityEngine;
using Store;
using WelbeVel.Ads;
using WelbeVel.UI;
using DG.Tweening;
using I2.Loc;

public class EmergencyRepair : MonoBehaviour {
  public void WatchAd() {
    VideoAdHandler.Instance.ShowRewardVideo(OnAdComplete);
  }

  private void OnAdComplete() {
    EventManager.EmergencyRepairShip();
    MenuManager.Instance.CloseMenu("EmergencyRepair");
  }

  public void Close() {
    EventManager.PlayerKilled();
    MenuManager.Instance.CloseMenu("EmergencyRepair");

    PlayerHealth playerHealth = FindObjectOfType<PlayerHealth>();
    if (playerHealth != null) {
      playerHealth.PlayDeath();
    }
  }
}
