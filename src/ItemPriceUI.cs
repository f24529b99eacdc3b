/*
 * Shows the current garage item's balance in one chosen currency, taken from that item's ship
 * data, in a Text label. It subscribes to the garage's item-changed event in Start and calls the
 * handler right away, so the label is filled before any change happens.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using WelbeVel;
using WelbeVel.Utility;

public partial class ItemPriceUI : MonoBehaviour
{
    public WelbeVel.Garage.GarageMenu GarageMenu;
    public CurrencyType Currency;
    public Text CurrencyText;
    
    public void Start()
    {
        GarageMenu.OnItemChanged += OnItemChanged;
        OnItemChanged();
    }

    /// <summary>
    /// Hard currency is printed as a plain number and soft currency goes through the money
    /// formatter; any other currency type shows "0".
    /// </summary>
    protected string GetCurrency(PlayerShipData shipData)
    {
        switch (Currency)
        {
            case CurrencyType.HardCurrency:
                return shipData.HardCurrency.ToString();
            case CurrencyType.SoftCurrency:
                return UtilityFunctions.ConvertToMoney(shipData.SoftCurrency);
            default:
                return "0";
        }
    }

    protected void OnItemChanged()
    {
        if (CurrencyText != null && GarageMenu.CurrentItem != null)
            CurrencyText.text = GetCurrency(GarageMenu.CurrentItem.PlayerShipData);
    }
}
