// The shop's data as the project's assets hold it: ships (Database.Tanks with their model prefabs and PlayerShipData), the guns they name, the commander, the flags and the in-app catalogue.
using System;
using System.Collections.Generic;
using BattleShip.IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.TimeHelper;

public static partial class Scenes
{
    // Ship IDs: the TankType names (enemies spawn by them; the rewards and special powers read three of them), the starter and the Tiger.
    public const string PanzerIII = "German_PanzerIII", Tiger = "German_Tiger", Crocodile = "UK_Crocodile", PanzerIV = "German_PanzerIV", Panther = "German_Panther";
    // Gun IDs, lightest first, as a gun slot's UpgradeGunNames lists them; AntiTankGun is the gun GroundEnemy asks for.
    public static readonly string[] MainGuns = { "Cannon_75mm", "Cannon_88mm", "Cannon_128mm" }, SideGuns = { "AA_20mm", "AA_37mm" };
    public const string AntiTankGun = "AntiTankGun", Commander = "Captain";
    // Flags: the one "Default", two Special and two National ones.
    public static readonly string[] SpecialFlags = { "Navy", "Pirate" }, NationalFlags = { "German", "British" };
    // In-app products and the daily offer.
    public const string GoldProduct = "gold_100", GoldChestProduct = "gold_550", NoAdsProductId = "noads", GoldSaleProduct = "gold_sale", DailyOfferId = "daily_gold";

    // Fills the Database with the ships, the guns, the commander and the flags.
    public static void AddShopData(Database database)
    {
        foreach (var id in MainGuns) database.Guns.Add(new Database.Gun { ID = id, Prefab = GunPrefab(database, id) });
        foreach (var id in SideGuns) database.Guns.Add(new Database.Gun { ID = id, Prefab = GunPrefab(database, id) });
        database.Guns.Add(new Database.Gun { ID = AntiTankGun, Prefab = GunPrefab(database, AntiTankGun) });

        AddShip(database, PanzerIII, TankType.German_PanzerIV, ShipData("Panzer III", "German", false, 0, 0), true);
        AddShip(database, Tiger, TankType.German_Panther, ShipData("Tiger", "German", true, 50, 12000), false);
        AddShip(database, Crocodile, TankType.UK_Crocodile, ShipData("Crocodile Flametank", "British", true, 120, 30000), true);
        var panzerIV = ShipData("Panzer IV", "German", true, 0, 0);
        panzerIV.DailyRewards = true;
        panzerIV.DailyRewardText = "Week 1";
        AddShip(database, PanzerIV, TankType.German_PanzerIV, panzerIV, true);
        var panther = ShipData("Panther", "German", true, 0, 0);
        panther.IAPOnly = true;
        AddShip(database, Panther, TankType.German_Panther, panther, true);

        var captain = ScriptableObject.CreateInstance<CommanderDataObject>();
        captain.name = Commander;
        captain.PrimaryGun = captain.AutomaticGun = captain.Speed = 1;
        captain.Armor = 2;
        database.Commanders.Add(captain);

        AddFlag(database, "Default", FlagCategory.Default);
        foreach (var id in SpecialFlags) AddFlag(database, id, FlagCategory.Special);
        foreach (var id in NationalFlags) AddFlag(database, id, FlagCategory.National);
    }

    // A shop ship: its Database entry and model prefab.
    public static Database.Tank AddShip(Database database, string id, TankType type, PlayerShipData data, bool tracks)
    {
        var tank = new Database.Tank { ID = id, TankType = type, ShopItem = true, Prefab = ShipModel(database, id, data, tracks) };
        database.Tanks.Add(tank);
        return tank;
    }

    // A ship's data: a main and a side gun slot with their upgrade guns, each slot's stat range, five upgrade prices per slot and the shop camera.
    public static PlayerShipData ShipData(string name, string nation, bool locked, int gold, int cash)
    {
        var data = ScriptableObject.CreateInstance<PlayerShipData>();
        data.name = data.UIFriendlyName = name;
        data.UIFlag = Icon(nation);
        data.Locked = locked;
        data.HardCurrency = gold;
        data.SoftCurrency = cash;
        data.PrimaryGunLvlMin = 0.3f; data.PrimaryGunLvlMax = 0.8f;
        data.AutomaticGunLvlMin = 0.2f; data.AutomaticGunLvlMax = 0.7f;
        data.ArmorLvlMin = 0.4f; data.ArmorLvlMax = 0.9f;
        data.SpeedLvlMin = 0.3f; data.SpeedLvlMax = 0.8f;
        data.GunSlots.Add(GunSlot(SlotType.MainGunsA1, true, MainGuns, new Vector3(0, 1, 2), new Vector3(0, 1, -2)));
        data.GunSlots.Add(GunSlot(SlotType.SideGunsB, false, SideGuns, new Vector3(1, 1, 0), new Vector3(-1, 1, 0)));
        data.UpgradeItems = new[]
        {
            Upgrade(UpgradeSlotType.PrimairyGun, CurrencyType.SoftCurrency, 150),
            Upgrade(UpgradeSlotType.SecondaryGun, CurrencyType.SoftCurrency, 80),
            Upgrade(UpgradeSlotType.Armor, CurrencyType.SoftCurrency, 100),
            Upgrade(UpgradeSlotType.Speed, CurrencyType.HardCurrency, 5),
        };
        data.ShopCameraSettings = new CameraSetting { Offset = 12, DurationOffset = 0.5f };
        return data;
    }

    static ShipDataObject.GunSlot GunSlot(SlotType type, bool controllable, string[] guns, params Vector3[] locations)
    {
        var slot = new ShipDataObject.GunSlot { SlotType = type, Controllable = controllable, UpgradeGunNames = guns };
        foreach (var at in locations)
        {
            slot.Locations.Add(at);
            slot.YRotation.Add(at.z < 0 ? 180 : 0);
            slot.RotationLimit.Add(new Vector2(-150, 150));
        }
        return slot;
    }

    // Five levels, each costing one more step of the price.
    static PlayerShipData.UpgradeInfo Upgrade(UpgradeSlotType slot, CurrencyType currency, int step)
    {
        var prices = new PlayerShipData.UpgradeCurrency[5];
        for (int i = 0; i < prices.Length; i++) prices[i] = new PlayerShipData.UpgradeCurrency { Currency = step * (i + 1), CurrencyType = currency };
        return new PlayerShipData.UpgradeInfo { UpgradeSlot = slot, UpgradeCurrencys = prices };
    }

    // A ship's model prefab: ShipObject with its data, and a hull (ShipInfo) with its material and, if it has them, tracks.
    public static GameObject ShipModel(Database database, string id, PlayerShipData data, bool tracks)
    {
        var model = Prefab(database, id);
        model.AddComponent<ShipObject>().ShipData = data;
        var hull = Child("Hull", model.transform);
        var info = hull.AddComponent<ShipInfo>();
        info.MeshRenderer = hull.AddComponent<MeshRenderer>();
        info.MeshRenderer.sharedMaterials = new[] { Mat(id + "_hull") };
        if (tracks)
        {
            var track = Child("Tracks", hull.transform).AddComponent<MeshRenderer>();
            track.sharedMaterials = new[] { Mat(id + "_tracks") };
            info.Tracks = new[] { track };
        }
        return model;
    }

    // A gun prefab: a turret with a barrel (its renderer carries the gun material) and a fire position.
    public static GameObject GunPrefab(Database database, string id)
    {
        var gun = Prefab(database, id).AddComponent<Gun>();
        var barrel = Child("Barrel", gun.transform);
        barrel.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat("gun") };
        gun.Barrel = barrel.transform;
        gun.FirePositions = new[] { Child("FirePosition", barrel.transform).transform };
        gun.RotateSpeedY = 60;
        gun.RotateSpeedX = 20;
        return gun.gameObject;
    }

    // A flag: its icon (Path) and texture (Path2) as Resources assets.
    static void AddFlag(Database database, string id, FlagCategory category)
    {
        var flag = new Database.Flag { ID = id, FlagCat = category, Path = "Flags/" + id, Path2 = "Flags/" + id + "_Texture" };
        EngineHost.RegisterAsset(flag.Path, Icon(id));
        EngineHost.RegisterAsset(flag.Path2, new Texture2D(1, 1, TextureFormat.RGB24, false) { name = id });
        database.Flags.Add(flag);
    }

    // The in-app catalogue IAPManager loads from Resources "WelbeVel/IAP": two gold packs, no-ads, the gold sale and its daily offer (every weekday, until midnight).
    public static IAPInfo AddIapCatalogue()
    {
        var info = ScriptableObject.CreateInstance<IAPInfo>();
        var gold = Product<IAPCurrencyProduct>(GoldProduct, "100 Gold", "Gold", ProductType.Consumable);
        gold.Amount = 100;
        var chest = Product<IAPCurrencyProduct>(GoldChestProduct, "550 Gold", "GoldChest", ProductType.Consumable);
        chest.Amount = 550;
        var sale = Product<SpecialOfferProduct>(GoldSaleProduct, "Gold sale", "Gold", ProductType.Consumable);
        sale.Discount = "50%";
        info.IAPProducts = new IAPProduct[] { gold, chest, Product<NoAdsProduct>(NoAdsProductId, "No Ads", "NoAds", ProductType.NonConsumable), sale };

        var offer = ScriptableObject.CreateInstance<DailyOffer>();
        offer.name = offer.ID = DailyOfferId;
        for (int day = 0; day < 7; day++)
            offer.Offers.Add(new DailyOfferInfo { Week = (DayOfWeek)day, CountDownTime = new TimeInfo(), NextOfferDelay = new TimeInfo(), ProductIds = new List<string> { GoldSaleProduct } });
        info.SpecialOffers = new SpecialOfferBase[] { offer };
        EngineHost.RegisterAsset("WelbeVel/IAP", info);
        return info;
    }

    static T Product<T>(string id, string title, string group, ProductType type) where T : DefaultProduct
    {
        var product = ScriptableObject.CreateInstance<T>();
        product.name = product.ID = id;
        product.Titel = title;
        product.ProductGroup = group;
        product.productType = type;
        return product;
    }

    // An active object under the Database's inactive "Prefabs" holder: a prefab that lasts as long as the Database (across scene loads).
    public static GameObject Prefab(Database database, string name)
    {
        var holder = database.transform.Find("Prefabs");
        if (holder == null)
        {
            holder = Child("Prefabs", database.transform).transform;
            holder.gameObject.SetActive(false);
        }
        return Child(name, holder);
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static Material Mat(string texture)
    {
        var mat = new Material((Shader)null) { name = texture };
        mat.mainTexture = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = texture };
        return mat;
    }

    static Sprite Icon(string name)
    {
        return Sprite.Create(new Texture2D(1, 1, TextureFormat.RGB24, false) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
    }
}
