/*
 * Shows the stored count of one special power type as text, refreshed on enable and whenever
 * Account raises OnChanged. A count above zero uses NormalColor. A count of zero or below uses
 * EmptyColor, and so does a missing entry, which shows "0".
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;

public partial class SpecialPowerNotification : MonoBehaviour
{
	public SpecialType SpecialType;
	public Text NotificationText;
	public Color NormalColor;
	public Color EmptyColor;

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
