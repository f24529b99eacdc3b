using UnityEngine;
using WelbeVel;
using WelbeVel.UI;

public partial class SpecialPowerNotification : MonoBehaviour
{
	void OnEnable()
	{
		Singleton<Account>.Instance.OnChanged += OnChanged;
		OnChanged();
	}

	void OnDisable()
	{
		Singleton<Account>.Instance.OnChanged -= OnChanged;
	}

	void OnChanged()
	{
		if(NotificationText != null)
		{
			if(Singleton<Account>.Instance.SpecialPowerAmounts.ContainsKey(SpecialType)) 
			{
				int amount = Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType];
				NotificationText.text = amount.ToString();
				NotificationText.color = amount > 0.0f ? NormalColor : EmptyColor;
			}
			else
			{
				NotificationText.text = "0";
				NotificationText.color = EmptyColor;
			}
		}
	}
}
