/*
 * Shows the garage's selected vehicle name and flag, and swaps fixed English labels on the
 * surrounding screen for Chinese text or hides them. Start subscribes to the garage menu's
 * item-change event and then runs the handler once. Each change re-runs the shop label pass,
 * writes the item's display name into the name texts, maps known names to fixed replacements, and
 * sets the flag images. Update repeats the week label swap every frame, so that label is replaced
 * again whenever something resets it to its English text.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CurrentShipUI : MonoBehaviour {
  public WelbeVel.Garage.GarageMenu GarageMenu;
  public Text[] NameTexts;
  public Image[] Flags;

  public void Start() {

    GarageMenu.OnItemChanged += OnItemChanged;

    // The direct call fills the texts for the item already selected; the subscription alone would
    // leave them empty until the first change.
    OnItemChanged();
  }

  private void RewriteShopLabels() {
    // Searches everything under this object's grandparent; the parameterless overload returns only
    // active texts, so labels hidden by an earlier pass are not visited again.
    Text[] textComponents = transform.parent.gameObject.transform.parent.gameObject.GetComponentsInChildren<Text>();
    for (int i = 0; i < textComponents.Length; i++) {
      // Matches are whole-string and case-sensitive, so a price written any other way is left
      // visible.
      if (textComponents[i].text == "39.99") {
        textComponents[i].gameObject.SetActive(false);
      } else if (textComponents[i].text == "14.99") {
        textComponents[i].gameObject.SetActive(false);
      } else if (textComponents[i].text == "9.99") {
        textComponents[i].gameObject.SetActive(false);
      } else if (textComponents[i].text == "4.99") {
        textComponents[i].gameObject.SetActive(false);
      } else if (textComponents[i].text == "DAILY REWARDS") {
        textComponents[i].text = "登入奖励";
      } else if (textComponents[i].text == "Week 1") {
        Debug.Log("可进入");
        textComponents[i].text = "登入一周";
      } else if (textComponents[i].text == "PURCHASE ONLY!") {
        textComponents[i].text = "暂未接入广告";
      } else if (textComponents[i].text == "+50% REWARDS") {
        Debug.Log("可进入1");
        // Hides the label's parent rather than the label, which removes the whole badge around it.
        textComponents[i].gameObject.transform.parent.gameObject.SetActive(false);
      }
    }
  }
  private void RewriteWeekLabel() {
    Text[] textComponents = transform.parent.gameObject.transform.parent.gameObject.GetComponentsInChildren<Text>();
    for (int i = 0; i < textComponents.Length; i++) {
      if (textComponents[i].text == "Week 1") {
        textComponents[i].text = "登入一周";
      }
    }
  }
  private void Update() {
    // After the first replacement the text no longer matches, so later frames only scan.
    RewriteWeekLabel();
  }

  protected void OnItemChanged() {
    RewriteShopLabels();
    // With no current item, names and flags keep whatever they showed before.
    if (GarageMenu.CurrentItem != null) {
      for (int i = 0; i < NameTexts.Length; i++) {
        if (NameTexts[i] != null) {
          // The name is written first and then compared, so a name with no mapping stays exactly
          // as the item data gives it.
          NameTexts[i].text = GarageMenu.CurrentItem.Data.UIFriendlyName;
          if (NameTexts[i].text == "Panzer III") {
            NameTexts[i].text = "铠装坦克 III";
          } else if (NameTexts[i].text == "T-34/76") {
            NameTexts[i].text = "坦克34/76";
          } else if (NameTexts[i].text == "M4 Easy Eight") {
            NameTexts[i].text = "坦克一4";
          } else if (NameTexts[i].text == "Cromwell") {
            NameTexts[i].text = "克伦威尔";
          } else if (NameTexts[i].text == "T-34/85") {
            NameTexts[i].text = "坦克34/85";
          } else if (NameTexts[i].text == "M4 Sherman") {
            NameTexts[i].text = "谢尔曼";
          } else if (NameTexts[i].text == "KV-1") {
            NameTexts[i].text = "坦克一1";
          } else if (NameTexts[i].text == "Panther") {
            NameTexts[i].text = "铠装坦克";
          } else if (NameTexts[i].text == "Panther II") {
            NameTexts[i].text = "铠装坦克 II";
          } else if (NameTexts[i].text == "Crocodile Flametank") {
            NameTexts[i].text = "鳄鱼号";
          } else if (NameTexts[i].text == "Tiger") {
            NameTexts[i].text = "泰格号";
          } else if (NameTexts[i].text == "M24 Chaffee") {
            NameTexts[i].text = "查菲号";
          } else if (NameTexts[i].text == "Panzer IV") {
            NameTexts[i].text = "铠装坦克 IV";
          }
        }
      }
      // Flags come from the same item as the names; null slots are skipped.
      for (int i = 0; i < Flags.Length; i++) {
        if (Flags[i] != null)
          Flags[i].sprite = GarageMenu.CurrentItem.Data.UIFlag;
      }
    }
  }
}
