/*
 * Builds the garage carousel from Database.Tanks, keeping only tanks marked ShopItem. It maps
 * between the account's index into the full tank list and the carousel's index into the shop-only
 * list. Showing a ship updates its name, the lock, IAP-only and daily-reward UI events, the
 * purchase buttons, the camera and the account's selected ship. The currency buttons call
 * BuyItemCurrency, which charges through Account.PurchaseItem and on success unlocks and saves the
 * ship's stats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WelbeVel.Garage
{
    /// <summary>
    /// Allow player to select garageItems
    /// </summary>
    public partial class GarageMenu : ItemSelect<GaragePlayer>
    {
        /// <summary>
        /// Static, so the count survives reloads of the garage scene. It decides when the ad offer
        /// appears.
        /// </summary>
        private static int _menuLoadCount;

        public GameObject BoatPrefab;
        public Transform ItemParent;
        public ShopCamera ShopCamera;
        public Text ItemName;
        public WelbeVel.UI.UIButton HardCurrencyButton;
        public WelbeVel.UI.UIButton SoftCurrencyButton;
        public GameObject AdOffer;
        public UnityEvent<bool> ItemUnlocked;
        public UnityEvent<bool> Itemlocked;
        public UnityEvent<bool> IAPOnly;
        public UnityEvent<bool> IAPOnlyInvert;
        public UnityEvent<bool> DailyRewards;
        public Text DailyRewardText;

        /// <summary>
        /// Example of the index mapping: with tanks A (shop), B (not shop), C (shop) and D (shop),
        /// CurrentShipIndex 3 has three tanks before D, two of them shop items, so the carousel
        /// starts at index 2, which is D. If the current ship is B instead, the count is 1 and C is
        /// shown. The mapping must run before base.Start shows CurrentItemIndex.
        /// </summary>
        protected override void Start()
        {
            // The account keeps an index into Database.Tanks; the garage lists the shop ships only.
            _currentItemIndex = Singleton<Database>.Instance.Tanks.Take(Account.Instance.CurrentShipIndex).Count(x => x.ShopItem);
            base.Start();
            if (LoadInScenes.Instance != null && LoadInScenes.Instance.ShowMissionScreen)
            {
                LoadInScenes.Instance.ShowMissionScreen = false;
                WelbeVel.UI.MenuManager.Instance.OpenMenu("Missions", true, true);
            }
            // The first garage start sets AskedLanguage to 1, and later starts find it already
            // set.
            if (PlayerPrefs.GetInt("AskedLanguage", 0) == 0)
                PlayerPrefs.SetInt("AskedLanguage", 1);
            _menuLoadCount += 1;
            // The offer is shown on every third garage load: the 3rd, the 6th and so on.
            AdOffer.SetActive(_menuLoadCount % 3 == 0);
            
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void Awake()
        {
            Debug.Log("主页———");
            base.Awake();
            if (HardCurrencyButton != null)
                HardCurrencyButton.onClick.AddListener(delegate () { BuyItemCurrency(CurrencyType.HardCurrency); });
            if (SoftCurrencyButton != null)
                SoftCurrencyButton.onClick.AddListener(delegate () { BuyItemCurrency(CurrencyType.SoftCurrency); });
        }

        protected override List<GaragePlayer> SpawnShopItems()
        {
            List<GaragePlayer> shipSelect = new List<GaragePlayer>();
            foreach (Database.Tank tank in Singleton<Database>.Instance.Tanks)
            {
                if (tank.ShopItem)
                {
                    // One instance per shop tank, in Database.Tanks order. The index mapping in
                    // Start and the FindIndex in ShowItem rely on this order.
                    GameObject instance = Instantiate(BoatPrefab, ItemParent);
                    instance.transform.localScale = new Vector3(71.94379f, 71.94379f,71.94379f);
                    instance.name = tank.ID;
                    GaragePlayer ship = instance.GetComponent<GaragePlayer>();
                    // Kinematic, so physics does not move the display model.
                    ship.Rigidbody.isKinematic = true;
                    ship.SpawnShip(tank.ID);
                    instance.transform.localRotation = Quaternion.identity;
                    instance.transform.localPosition = Vector3.zero;
                    // Spawned inactive. ShowItem activates only the selected one.
                    instance.SetActive(false);
                    shipSelect.Add(ship);
                }
            }
            return shipSelect;
        }

        protected override void ShowItem(int index)
        {
            base.ShowItem(index);
            GaragePlayer item = Items[index];
            if (ItemName != null)
            {
                ItemName.text = item.Data.UIFriendlyName;
                Debug.Log("坦克 "+ItemName.text);
            }
            LockedEvent(item.ShipStats.Unlocked == false, item.PlayerShipData.IAPOnly, item.PlayerShipData.DailyRewards, item.PlayerShipData.DailyRewardText);
            SetPurchaseButtons();
            item.ResetAllMaterials();
            if (ShopCamera != null)
                ShopCamera.SetCameraSettings(item.PlayerShipData.ShopCameraSettings);
            // Maps back from the carousel to the full tank list by ID. The account setter raises
            // OnChanged but does not persist the index.
            Account.Instance.CurrentShipIndex = Singleton<Database>.Instance.Tanks.FindIndex(x => x.ID == item.ShipID);
            Debug.Log("攥着");
        }

        protected void SetPurchaseButtons()
        {
            if (HardCurrencyButton != null)
            {
                // Price buttons appear only for locked ships.
                HardCurrencyButton.gameObject.SetActive(CurrentItem.ShipStats.Unlocked == false);
                HardCurrencyButton.Text.text = CurrentItem.PlayerShipData.HardCurrency.ToString();
            }
            if (SoftCurrencyButton != null)
            {
                SoftCurrencyButton.gameObject.SetActive(CurrentItem.ShipStats.Unlocked == false);
                // The soft price is formatted through ConvertToMoney, while the hard price is
                // shown as a plain number.
                SoftCurrencyButton.Text.text = Utility.UtilityFunctions.ConvertToMoney(CurrentItem.PlayerShipData.SoftCurrency).ToString();
            }
        }

        public void BuyItemCurrency(CurrencyType currencyType)
        {
            GaragePlayer item = Items[CurrentItemIndex];
            int itemCost = currencyType == CurrencyType.SoftCurrency ? item.PlayerShipData.SoftCurrency : item.PlayerShipData.HardCurrency;
            
            // PurchaseItem shows its own message and returns false when funds are short, so
            // nothing is unlocked.
            if (Account.Instance.PurchaseItem(itemCost, currencyType))
                ItemPurchased(CurrentItemIndex);
        }

        public void ItemPurchased(int value)
        {
            GaragePlayer item = Items[value];
            // Loads the ship's stored stats before setting Unlocked, so Save writes the current
            // data together with the unlock.
            item.Load();
            item.ShipStats.Unlocked = true;
            item.Save();
            item.ResetAllMaterials();
            // The UI is refreshed only when the purchased ship is the one on screen.
            if (value == _currentItemIndex)
            {
                // The empty default text clears the daily-reward label.
                LockedEvent(false, false, false);
                SetPurchaseButtons();
            }
        }

        /// <summary>
        /// Drives the bound UI events from the lock state. Example: a locked IAP-only ship sends
        /// false to ItemUnlocked, true to Itemlocked, true to IAPOnly and false to IAPOnlyInvert.
        /// </summary>
        protected void LockedEvent(bool locked, bool shopOnly, bool dailyRewards, string dailyRewardText = "")
        {
            // Daily-reward ships never show as IAP-only, and IAPOnlyInvert follows the unlock
            // state instead. A locked daily-reward ship therefore sends false to both.
            if (dailyRewards == true)
            {
                if (ItemUnlocked != null)
                    ItemUnlocked.Invoke(!locked);
                if (Itemlocked != null)
                    Itemlocked.Invoke(locked);
                if (IAPOnly != null)
                    IAPOnly.Invoke(false);
                if (IAPOnlyInvert != null)
                    IAPOnlyInvert.Invoke(!locked);
            }
            else
            {
                if (ItemUnlocked != null)
                    ItemUnlocked.Invoke(!locked);
                if (Itemlocked != null)
                    Itemlocked.Invoke(locked);
                if (IAPOnly != null)
                    IAPOnly.Invoke(shopOnly);
                if (IAPOnlyInvert != null)
                    IAPOnlyInvert.Invoke(!shopOnly);
            }
            
            if (DailyRewards != null)
            {
                DailyRewards.Invoke(dailyRewards);
                // DailyRewardText is written only when the DailyRewards event is set, so it must
                // be assigned in that case.
                DailyRewardText.text =  dailyRewardText; 
            }
        }
    }
}
