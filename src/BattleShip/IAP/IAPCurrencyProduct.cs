/*
 * Currency product: a purchase adds Amount to the account's hard currency and adds the same amount
 * to a running total of purchased currency kept in SecurePlayerPrefs.
 */
using System;
using UnityEngine;

using WelbeVel;
using WelbeVel.IAP.Products;

namespace BattleShip.IAP
{
	public partial class IAPCurrencyProduct : DefaultProduct
	{
		public int Amount;
		public string DiscountUIText;
		public int FreeChestIndex;

		public IAPCurrencyProduct()
		{
			DiscountUIText = String.Empty;
			
			FreeChestIndex = -1;
		}

		protected override void ProductPurchase()
		{
			Singleton<Account>.Instance.HardCurrency += Amount;
			SecurePlayerPrefs.SetInt("PurchasedIAPCurrency", SecurePlayerPrefs.GetInt("PurchasedIAPCurrency", 0) + Amount);
		}
	}
}
