/*
 * Shared base for store offers that checks whether the listed products are still buyable and tells
 * subscribers when an offer is ready. Product lookups go through IAPInfo, and the event accessor
 * keeps each handler subscribed at most once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.SpecialOffers
{
	/// <summary>
	/// SpecialOfferBase is the base class for any special offer etc.
	/// </summary>
	public abstract partial class SpecialOfferBase : ScriptableObject, IProduct
	{
		[SerializeField] protected string id;
		protected IAPInfo iapInfo;

		/// <summary>
		/// The IAPInfo asset the offer's products are looked up in.
		/// </summary>
		protected IAPInfo IAPInfo => iapInfo != null ? iapInfo : (iapInfo = IAPInfo.LoadIAPInfo());

		/// <summary>
		/// True while the offer is running.
		/// </summary>
		public abstract bool IsSpecialOffer { get; }

		/// <summary>
		/// The product the offer sells now, or null.
		/// </summary>
		public abstract IAPProduct GetProduct();

		/// <summary>
		/// ID of the product specified within the SpecialOfferInfo
		/// </summary>
		public string ID { get => id; set => id = value; }
		
		/// <summary>
		/// Event handler to let the listening methods know it's time to check for new offers
		/// </summary>
		protected event OfferEventHandler onNewOffer;

		/// <summary>
		/// Event handler that will be raised when a new offer is ready to be shown to the player
		/// </summary>
		public event OfferEventHandler OnNewOffer
		{
			// Adding a handler that is already subscribed does nothing, so subscribing the same
			// method twice still yields one call per raise.
			add { if (onNewOffer == null || !onNewOffer.GetInvocationList().Contains(value)) onNewOffer += value; }
			remove { onNewOffer -= value; }
		}

		/// <summary>
		/// Check if all of the specified products are disabled for purchase back
		/// </summary>
		/// <param name="ProductIds">List of the Product Ids</param>
		/// <returns>True when all products are purchased</returns>
		protected bool IsProductDisabled(List<string> ProductIds)
		{
			// A null list counts as disabled, and so does an empty one, because the loop never
			// clears the flag.
			if (ProductIds == null) return true;

			bool isDisabled = true;
			// Any single product that can still be bought makes the result false; for ["a" bought,
			// "b" not bought] it returns false.
			foreach (string tProductId in ProductIds)
				if (!IsProductDisabled(tProductId))
					if (isDisabled) isDisabled = false;

			return isDisabled;
		}

		/// <summary>
		/// Check if the specified product is disabled for purchase back
		/// </summary>
		/// <param name="ProductId">Product Id</param>
		/// <returns>Same IAPProduct.IsPurchased</returns>
		protected bool IsProductDisabled(string ProductId)
		{
			IAPProduct tProduct = IAPInfo.GetIAPProduct(ProductId);
			// A product id that IAPInfo doesn't know is treated as disabled.
			if (tProduct == null) return true;
			else return tProduct.IsPurchased;
		}

		/// <summary>
		/// Calls the OnNewOfferDelegate
		/// </summary>
		/// <param name="specialOffer">The provided offer that may or may not be a SpecialOffer</param>
		/// <param name="isSpecialOffer">Is this a SpecialOffer or regular StoreProduct</param>
		protected void CallNewOfferEvent(SpecialOfferBase specialOffer, bool isSpecialOffer)
		{
			// The event is raised only when at least one handler is subscribed.
			if (onNewOffer != null) onNewOffer(specialOffer, isSpecialOffer);
		}

		/// <summary>
		/// Perform the update of the special offer/bundle/etc.
		/// </summary>
		public virtual void Update() { }

		/// <summary>
		/// Whatever GetProduct() returns is cast to T, and a mismatch throws InvalidCastException.
		/// </summary>
		public IAPProduct GetProduct<T>() where T : IAPProduct => (T)GetProduct();
	}
}
