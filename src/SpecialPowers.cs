/*
 * Binds a list of special power buttons to their stored amounts. Each button's click raises
 * SpecialClicked for its type with an amount of 1. The labels show Account's counts and are
 * refreshed on enable and on every account change. For Flamethrower, the Infinity marker is shown
 * when the current tank's ID is "UK_Crocodile".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public partial class SpecialPowers : MonoBehaviour
{

	[System.Serializable]
	public partial class Power
	{
		public SpecialType Type;
		public Button Button;
		public Text Label;
		public GameObject Infinity;
		public int Amount;
	}

	public List<Power> Specials;
	public Color NormalColor = Color.white;
	public Color EmptyColor = Color.red;

	void Start()
	{

		foreach(Power power in Specials)
		{
			// The lambda captures this copy, so each button sends the type its entry had when
			// Start ran.
			SpecialType _tempType = power.Type;
			power.Button.onClick.AddListener(()=>this.Onclick(_tempType));

			if(power.Type == SpecialType.Flamethrower && Singleton<Database>.Instance.Tanks[Singleton<Account>.Instance.CurrentShipIndex].ID == "UK_Crocodile")
				power.Infinity.SetActive(true);
		}
	}

	protected void OnEnable()
	{
		Singleton<Account>.Instance.OnChanged += OnChanged;
		OnChanged();//update ui
	}

	protected void OnDisable()
	{
		Singleton<Account>.Instance.OnChanged -= OnChanged;
	}

	void Onclick(SpecialType type)
	{
		EventManager.SpecialClicked(type, 1);
	}

	void OnSpecialAmountReceived(SpecialType type, int amount)
	{
		Debug.Log("Special recieved: "+type.ToString());

		// Only the first entry with a matching type is updated, and a type with no entry is
		// ignored.
		Power power = Specials.Find(x=>x.Type==type);
		if(power != null)
		{
			power.Amount = amount;
			power.Label.text = amount.ToString();
			power.Label.color = amount != 0 ? Color.white : Color.red;

			Singleton<Account>.Instance.AccountChanged();
		}
	}

	void OnChanged()
	{
		foreach(Power power in Specials)
		{
			if(Singleton<Account>.Instance.SpecialPowerAmounts.ContainsKey(power.Type)) 
			{
				int amount = Singleton<Account>.Instance.SpecialPowerAmounts[power.Type];
				power.Label.text = amount.ToString();
				// Counts of 0 or below use EmptyColor.
				power.Label.color = amount > 0.0f ? NormalColor : EmptyColor;
			}
			else
			{
				power.Label.text = "0";
				power.Label.color = EmptyColor;
			}
		}
	}
}
