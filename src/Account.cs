/*
 * Holds the player's persistent account state (currencies, control settings, selected ship,
 * commander and flag, unlocked commanders and special-power stock) as a singleton backed by
 * PlayerPrefs and SecurePlayerPrefs. Awake runs Load. Unless IgnoreSave is set, Save writes
 * everything back on pause, on quit and after some setting changes. Most setters persist their own
 * key and raise OnChanged through AccountChanged so listeners can refresh. While the object is
 * enabled, the EventManager handlers answer control-setup queries through callbacks, credit
 * currency pickups and spend special powers. PurchaseItem checks and deducts currency for the
 * garage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Account : WelbeVel.Singleton<Account>
{
    /// <summary>
    /// Stock per special power, filled by Load with one entry per SpecialType. The handlers and
    /// Save index it directly, so they expect every value to be present.
    /// </summary>
    public Dictionary<SpecialType, int> SpecialPowerAmounts;
    public event Action OnChanged;
    public bool IgnoreSave;
    /// <summary>
    /// Set at the start of Load. The control getters call Load while it is still false.
    /// </summary>
    private bool _loaded;
    private int _hardCurrency;
    private int _softCurrency;
    private ControlType _rotateControls;
    private bool _autoaim;
    private ThrottleType _movementControls;
    private int _currentShipIndex;
    private int _currentFactionIndex;
    private int _currentCommandorIndex;
    private string _currentFlag;
    private List<int> _unlockedCommandors;

    public int HardCurrency
    {
        get
        {
            return _hardCurrency;
        }
        set
        {
            _hardCurrency = value;
            // Each change is written under its key at once and announced, so the balance survives
            // a crash before Save runs.
            SecurePlayerPrefs.SetInt("HardCurrency", _hardCurrency);
            AccountChanged();
        }
    }
    public int SoftCurrency
    {
        get
        {
            return _softCurrency;
        }
        set
        {
            _softCurrency = value;
            SecurePlayerPrefs.SetInt("SoftCurrency", _softCurrency);
            AccountChanged();
        }
    }
    public bool CanShowAd
    {
        get
        {
            // Has no backing field and reads storage on every call. An absent key counts as 1, so
            // ads are allowed until this is set to false.
            return SecurePlayerPrefs.GetInt("CanShowAd", 1) == 1;
        }
        set
        {
            SecurePlayerPrefs.SetInt("CanShowAd", value == false ? 0 : 1);
        }
    }
    public ControlType RotateControls
    {
        get
        {
            // Lazy load covers reads that happen before Awake has run Load.
            if (!_loaded)
                Load();
            return _rotateControls;
        }
        set
        {
            PlayerPrefs.SetInt("RotateControls", (int)value);
            _rotateControls = value;
            AccountChanged();
        }
    }
    public bool AutoAim
    {
        get
        {
            if (!_loaded)
                Load();
            return _autoaim;
        }
        set
        {
            PlayerPrefs.SetInt("AutoAim", value == false ? 0 : 1);
            _autoaim = value;
            AccountChanged();
        }
    }
    public ThrottleType MovementControls
    {
        get
        {
            if (!_loaded)
                Load();
            return _movementControls;
        }
        set
        {
            PlayerPrefs.SetInt("MovementControls", (int)value);
            _movementControls = value;
            AccountChanged();
        }
    }
    public int CurrentShipIndex
    {
        get
        {
            return _currentShipIndex;
        }
        set
        {
            // Only memory and OnChanged are touched here. The index reaches storage through
            // SaveShipIndex or Save.
            _currentShipIndex = value;
            AccountChanged();
        }
    }

    public int CurrentFactionIndex
    {
        get
        {
            return _currentFactionIndex;
        }

        set
        {
            _currentFactionIndex = value;
            // Written straight to plain PlayerPrefs without raising OnChanged. Save does not write
            // this key, so this setter is its only persistence.
            PlayerPrefs.SetInt("CurrentFactionIndex", _currentFactionIndex);
        }
    }

    public int CurrentCommandorIndex
    {
        get
        {
            return _currentCommandorIndex;
        }
        set
        {
            // An equal value is ignored, so re-selecting the same commander writes nothing and
            // raises no event.
            if (_currentCommandorIndex != value)
            {
                _currentCommandorIndex = value;
                SecurePlayerPrefs.SetInt("CurrentCommandorIndex", _currentCommandorIndex);
                AccountChanged();
            }
        }
    }

    public string CurrentFlag
    {
        get
        {
            return _currentFlag;
        }
        set
        {
            // Changes memory only. The flag reaches storage through Save.
            if (_currentFlag != value)
                _currentFlag = value;
        }
    }

    public Account()
    {
        // Defaults for a fresh instance. Load in Awake replaces them with stored values or its own
        // defaults.
        _autoaim = true;
        _rotateControls = ControlType.Touch;
        _movementControls = ThrottleType.Joystick;
        _unlockedCommandors = new List<int>();
        SpecialPowerAmounts = new Dictionary<SpecialType, int>();
    }

    protected override void Awake()
    {
        base.Awake();
        IgnoreSave = false;
        Load();
    }

    private void OnEnable()
    {
        // These subscriptions mirror OnDisable one to one, so a disabled account receives no
        // events and re-enabling does not double the handlers.
        EventManager.OnMovementControlSetup += EventManager_OnRequestMovementControls;
        EventManager.OnMovementSetupChanged += EventManager_OnMovementControlsChanged;
        EventManager.OnRequestRotateControlSetup += EventManager_OnRequestRotateControlSetup;
        EventManager.OnRotateControlSetupChanged += EventManager_OnRotateControlSetupChanged;
        EventManager.OnPickup += EventManager_OnPickup;
        EventManager.OnSpecialClick += EventManager_OnSpecialClicked;
        EventManager.OnRequestSpecialAmount += EventManager_OnRequestSpecialAmount;
    }

    private void OnDisable()
    {
        EventManager.OnMovementControlSetup -= EventManager_OnRequestMovementControls;
        EventManager.OnMovementSetupChanged -= EventManager_OnMovementControlsChanged;
        EventManager.OnRequestRotateControlSetup -= EventManager_OnRequestRotateControlSetup;
        EventManager.OnRotateControlSetupChanged -= EventManager_OnRotateControlSetupChanged;
        EventManager.OnPickup -= EventManager_OnPickup;
        EventManager.OnSpecialClick -= EventManager_OnSpecialClicked;
        EventManager.OnRequestSpecialAmount -= EventManager_OnRequestSpecialAmount;
    }

    private void OnApplicationPause(bool pause)
    {
        // Saves only when the app goes into the background, not when it resumes.
        if (pause)
            Save();
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    /// <summary>
    /// If the chosen currency is short, shows a localized message box and returns false. Otherwise
    /// it deducts the cost through the property setter, which persists the balance and raises
    /// OnChanged.
    /// </summary>
    public virtual bool PurchaseItem(int value, CurrencyType currencyType)
    {
        int val = currencyType == CurrencyType.HardCurrency ? Instance.HardCurrency : Instance.SoftCurrency;
        // Example: 50 gold and a cost of 80 gives -30, so the purchase fails. A cost of 30 passes
        // and leaves 20.
        if (val - value < 0)
        {
            if (currencyType == CurrencyType.HardCurrency)
            {
                string headerText = I2.Loc.ScriptLocalization.Get("Messages/Not Enough Gold Message");
                if (string.IsNullOrEmpty(headerText))
                {
                    // Fallback text used when the localization lookup returns null or empty.
                    headerText = "你的金子不足";
                }
                string bodyText = I2.Loc.ScriptLocalization.Get("Messages/Insufficient Funds Title");
                if (string.IsNullOrEmpty(bodyText))
                {
                    bodyText = "货币数量不足";
                }
                WelbeVel.UI.MenuManager.Instance.MessageBox(headerText, bodyText, WelbeVel.UI.MessageType.Okay, null, null);
            }
            else
            {
                string headerText = I2.Loc.ScriptLocalization.Get("Messages/Not Enough Cash Message");
                if (string.IsNullOrEmpty(headerText))
                {
                    headerText = "你的纸币不足";
                }
                string bodyText = I2.Loc.ScriptLocalization.Get("Messages/Insufficient Funds Title");
                if (string.IsNullOrEmpty(bodyText))
                {
                    bodyText = "货币数量不足";
                }
                WelbeVel.UI.MenuManager.Instance.MessageBox(headerText, bodyText, WelbeVel.UI.MessageType.Okay, null, null);
            }
            return false;
        }
        else
        {
            if (currencyType == CurrencyType.HardCurrency)
            {
                // Mathf.Max keeps the stored balance from going below zero.
                HardCurrency = Mathf.Max(Instance.HardCurrency - value, 0);
            }
            else
            {
                SoftCurrency = Mathf.Max(Instance.SoftCurrency - value, 0);
            }
            return true;
        }
    }

    public void UnlockCommandor(int index)
    {
        // A duplicate index is ignored, but OnChanged and a full Save still run every time.
        if (!_unlockedCommandors.Contains(index))
            _unlockedCommandors.Add(index);
        AccountChanged();
        Save();
    }

    public bool ContainsCommandor(int index)
    {
        return _unlockedCommandors.Contains(index);
    }

    private void EventManager_OnPickup(PickupType pickup, float amount)
    {
        switch (pickup)
        {
            case PickupType.Gold:
                // The cast truncates float amounts toward zero, so a 2.9 gold pickup adds 2. Other
                // pickup types are ignored here.
                HardCurrency += (int)amount;
                break;
            case PickupType.Cash:
                SoftCurrency += (int)amount;
                break;
        }
    }

    private void EventManager_OnRequestSpecialAmount(System.Action<SpecialType, int> item)
    {
        // Reports every power to the callback. Casting i to SpecialType assumes the enum values
        // run from 0 to n-1 without gaps.
        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++)
            item((SpecialType)i, SpecialPowerAmounts[(SpecialType)i]);
    }

    private void EventManager_OnSpecialClicked(SpecialType item, int amount)
    {
        // The flamethrower on the ship whose Database ID is "UK_Crocodile" is used without
        // spending stock. The ship is looked up in Database.Tanks at CurrentShipIndex.
        if (item == SpecialType.Flamethrower && WelbeVel.Singleton<Database>.Instance.Tanks[CurrentShipIndex].ID == "UK_Crocodile")
        {
            EventManager.SpecialUsed(item, amount);
        }
        else if (amount > 0 && SpecialPowerAmounts[item] > 0)
        {
            // Other powers need a positive amount and stock, and the stock is clamped at zero.
            // With 2 in stock and a request of 3, 0 is left, while SpecialUsed still receives the
            // requested 3.
            SpecialPowerAmounts[item] = Math.Max(SpecialPowerAmounts[item] - amount, 0);
            EventManager.SpecialUsed(item, amount);
            AccountChanged();
        }
    }

    private void EventManager_OnRequestMovementControls(System.Action<int> controlsType)
    {
        controlsType((int)_movementControls);
    }

    private void EventManager_OnMovementControlsChanged(int item)
    {
        // Sets the field directly, so nothing is stored or announced until Save writes the key.
        _movementControls = ((ThrottleType)item);
        Save();
    }

    private void EventManager_OnRequestRotateControlSetup(System.Action<int> controlsType)
    {
        controlsType((int)RotateControls);
    }

    private void EventManager_OnRotateControlSetupChanged(int item)
    {
        // Goes through the property, which writes the key and raises OnChanged before Save runs.
        RotateControls = (ControlType)item;
        Save();
    }

    /// <summary>
    /// Writes only the special-power counts, keyed by each enum name, and does not check
    /// IgnoreSave.
    /// </summary>
    public void SaveSpecials()
    {
        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++) //Sets save values in case of crash
        {
            SecurePlayerPrefs.SetInt(((SpecialType)i).ToString(), SpecialPowerAmounts[(SpecialType)i]);
        }
    }

    /// <summary>
    /// Call this when the device is about to quit or pause
    /// </summary>
    public void Save()
    {
        // While IgnoreSave is set nothing is written, including on pause and quit.
        if (IgnoreSave)
            return;
        // Reading RotateControls and MovementControls through their properties runs Load first if
        // it has not run yet.
        PlayerPrefs.SetInt("RotateControls", (int)RotateControls);
        PlayerPrefs.SetInt("AutoAim", _autoaim == false ? 0 : 1);
        PlayerPrefs.SetInt("MovementControls", (int)MovementControls);
        SecurePlayerPrefs.SetInt("HardCurrency", _hardCurrency);
        SecurePlayerPrefs.SetInt("SoftCurrency", _softCurrency);
        SecurePlayerPrefs.SetInt("CurrentShipIndex", CurrentShipIndex);
        SecurePlayerPrefs.SetInt("CurrentCommandorIndex", _currentCommandorIndex);
        // The commander list is stored as an XML string, which Load reads back with the matching
        // deserializer.
        SecurePlayerPrefs.SetString("UnlockedCommandors", WelbeVel.Serialize.SerializeToString.XmlSerializeToString(_unlockedCommandors));
        SecurePlayerPrefs.SetString("CurrentFlag", _currentFlag);
        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++) //Sets save values in case of crash
        {
            SecurePlayerPrefs.SetInt(((SpecialType)i).ToString(), SpecialPowerAmounts[(SpecialType)i]);
        }
        ZPlayerPrefs.Save();
    }

    public void Load()
    {
        // Marked before reading, so later control getters skip the lazy Load.
        _loaded = true;
        // Restored through the setters, which also write the values back and raise OnChanged. An
        // absent key reads as 1 for each of the three controls.
        RotateControls = (ControlType)PlayerPrefs.GetInt("RotateControls", 1);
        AutoAim = PlayerPrefs.GetInt("AutoAim", 1) == 1;
        MovementControls = (ThrottleType)PlayerPrefs.GetInt("MovementControls", 1);
        _hardCurrency = SecurePlayerPrefs.GetInt("HardCurrency", 0);
        _softCurrency = SecurePlayerPrefs.GetInt("SoftCurrency", 0);
        _currentShipIndex = SecurePlayerPrefs.GetInt("CurrentShipIndex", 0);
        _currentCommandorIndex = SecurePlayerPrefs.GetInt("CurrentCommandorIndex", 0);
        // Falls back to an empty list when deserialization yields null.
        _unlockedCommandors = WelbeVel.Serialize.SerializeToString.XmlDeserializeFromString<List<int>>(SecurePlayerPrefs.GetString("UnlockedCommandors", string.Empty)) ?? new List<int>();
        _currentFactionIndex = PlayerPrefs.GetInt("CurrentFactionIndex", 0);
        // The flag defaults to "Default" when none is stored.
        _currentFlag = SecurePlayerPrefs.GetString("CurrentFlag", "Default");
        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            // Dictionary.Add throws on an existing key, so this loop expects SpecialPowerAmounts
            // to be empty, as the constructor leaves it.
            SpecialPowerAmounts.Add((SpecialType)i, SecurePlayerPrefs.GetInt(((SpecialType)i).ToString(), 0));
        }
    }

    public void SaveShipIndex()
    {
        // Persists only the ship index, without Save's other keys or its IgnoreSave check.
        SecurePlayerPrefs.SetInt("CurrentShipIndex", _currentShipIndex);
    }

    public void AccountChanged()
    {
        // The null check covers the case of no subscribers.
        if (OnChanged != null)
            OnChanged();
    }
}
