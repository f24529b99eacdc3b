/*
 * A buy button for a special power. A click asks Account to charge Price in the chosen currency.
 * Only if that succeeds does it add PowerUpAmount to the stored count for SpecialType, signal the
 * account change and save. The price label is set once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.Utility;
using WelbeVel;

public partial class PurchaseSpecialPower : MonoBehaviour
{
	public SpecialType SpecialType;
	public int PowerUpAmount;
	public int Price;
	public CurrencyType currencyType;
	public Text PriceText;

	private UIButton UIButton;

	protected void Awake()
	{
		UIButton = GetComponent<UIButton>();
		UIButton.onClick.AddListener(OnClick);

		if(PriceText!=null)
			PriceText.text = UtilityFunctions.ConvertToMoney(Price);
	}

	protected void OnClick()
	{
		if(Singleton<Account>.Instance.PurchaseItem(Price, currencyType))
		{
			Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType]+=PowerUpAmount;
			Singleton<Account>.Instance.AccountChanged();
			Singleton<Account>.Instance.Save();
			Debug.Log("PurchaseSpecialPower");
		}
	}

}
