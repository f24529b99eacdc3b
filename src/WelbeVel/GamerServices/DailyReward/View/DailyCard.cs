/*
 * SetPageText fills the card's texts from its properties. SetButtonState records the state and
 * shows the card as claimable, claimed or locked. A click on the button runs Claim, which passes
 * it on to OnClick only while the card is Current. Until SetButtonState is called, the card counts
 * as Locked, so clicks do nothing.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.UI;

namespace WelbeVel.GamerServices.DailyReward.View
{
    /// <summary>
    /// One day's card in the login-streak window: its day, title and amount, and a button that claims it on its day.
    /// </summary>
    public class DailyCard : MonoBehaviour
    {
        public Text DayText;
        public Text TitelText;
        public Text AmmountText;
        public UIButton Button;
        public GameObject ClaimedObject;
        public GameObject LockedObject;
        public UnityEvent OnClick;

        public int CardNumber { get; set; }
        public string Titel { get; set; }
        public int Ammount { get; set; }
        public IDailyRewardModel Model { get; set; }

        protected RewardState state = RewardState.Locked;

        protected void Awake()
        {
            // Claim is the only listener added here, so OnClick handlers can run only through its
            // state check.
            Button.onClick.AddListener(Claim);
        }

        public void SetPageText()
        {
            // The day label is the localised Day Button term, a space and CardNumber; for card 3
            // it ends in " 3".
            DayText.text = ScriptLocalization.Get("Daily Rewards/Day Button") + " " + CardNumber;
            TitelText.text = Titel;
            AmmountText.text = Ammount.ToString();
        }

        public void SetButtonState(RewardState value)
        {
            state = value;
            // Only the Current state leaves the button clickable. The claimed overlay shows only
            // for Unlocked and the locked overlay only for Locked.
            Button.Interactable = value == RewardState.Current;
            ClaimedObject.SetActive(value == RewardState.Unlocked);
            LockedObject.SetActive(value == RewardState.Locked);
        }

        protected void Claim()
        {
            // The state is checked again here, so a click on a card that is no longer Current does
            // nothing.
            if (state == RewardState.Current)
                OnClick.Invoke();
        }
    }
}
