/*
 * A wheel item whose prize is a store product. Awake looks the product up by ProductId and uses
 * its title and sprite for display. GetReward runs the product's own purchase handling directly,
 * then logs an analytics event outside the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Audio;
using DG.Tweening;
using I2.Loc;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;
using WelbeVel.Analytics;

namespace WelbeVel.SpinTheWheel
{
	public partial class IAPObjectWheelItem : WheelItemBase
	{
		public string ProductId;

		protected IAPProduct IAPProduct;
		protected DefaultProduct spinProduct;

		public IAPObjectWheelItem()
		{
			ProductId = string.Empty;

			Modifier = 1;
		}

		protected override void Awake()
		{
			base.Awake();

			IAPProduct = Singleton<IAPManager>.Instance.GetProduct(ProductId);
			// The cast throws if the product found under ProductId is an IAPProduct of another
			// type.
			spinProduct = (DefaultProduct)IAPProduct;

			singleItemName = spinProduct.Titel;

			// The product title is put in front of the GameObject name to make each item easy to
			// tell apart in the scene.
			gameObject.name = singleItemName + " " + gameObject.name;

			// The item's image is replaced only when the product has a sprite.
			if (spinProduct.Sprite != null)
				WinningItem.sprite = spinProduct.Sprite;
		}

		public override string PopupMessage { get
			{
				if(!string.IsNullOrEmpty(LocalisedID))
					return ScriptLocalization.Get(LocalisedID);
				return this.singleItemName;
			} }

		public override string ItemName { get
			{
				if (!string.IsNullOrEmpty(LocalisedID))
					return ScriptLocalization.Get(LocalisedID);
				return this.singleItemName;
			} }

		public override void GetReward()
		{
			Transform transform = (WinningItem != null) ? WinningItem.transform : this.transform;

			// This applies the product's purchase effect through OnProductPurchase, the same
			// handling a real purchase runs.
			spinProduct.OnProductPurchase();

			if (!Application.isEditor)
				AnalyticsManager.CreateEvent("IAP used spin", ": Won " + ProductId);
		}

		/// <summary>
		/// Left empty, so this prize does not scale with the value passed in.
		/// </summary>
		public override void SetValue(float value)
		{
		}
	}
}
