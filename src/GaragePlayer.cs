/*
 * Shows a player ship in the garage, with gun models picked from the saved upgrade levels and a
 * highlight on the part an upgrade affects. CreateNewSet switches on an upgrade slot. Primary
 * guns, hull and tracks either get a pulsing highlight material or their original materials back,
 * while secondary guns are swapped for the model of a given level. Highlight materials are built
 * lazily from selectedShader and the default textures captured in SpawnShip. Update drives their
 * _blend value from a timer that CreateNewSet resets. The flag is spawned with its physics
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GaragePlayer : CharacterShip {
    public PlayerShipData PlayerShipData;
    public Shader selectedShader;
    public Shader LockedShader;
    public Material DefaultGunMaterial;

    protected ShipInfo shipInfo;
    protected bool fetchGunMaterial;
    /// <summary>
    /// Counts seconds since the last CreateNewSet and drives the highlight pulse in Update.
    /// </summary>
    protected float timer;
    protected List<GameObject> _SelectedGuns;
    protected List<GameObject> _DisabledGuns;
    /// <summary>
    /// These lazily built highlight materials stay null until first requested. Update checks for
    /// null before pulsing them.
    /// </summary>
    protected Material _seletedGunMaterial;
    protected Material[] _shiptMaterial;
    protected Material[] _tracksMaterial;
    protected Material[] _LockedShaderMaterial;
    /// <summary>
    /// The default material arrays are captured in SpawnShip, and the highlight and locked arrays
    /// are built from their textures.
    /// </summary>
    protected Material[] _defaultShipMaterial;
    protected Material[] _defaultTrackMaterial;
    protected Material[] _defaultGunMaterial;

    public GaragePlayer() {
        _SelectedGuns = new List<GameObject>();
        _DisabledGuns = new List<GameObject>();
        fetchGunMaterial = true;
    }

    public override bool IsPlayerController {
        get { return true; }
    }

    /// <summary>
    /// ShipData is read before the base call. The flag is spawned afterwards, when the hull from
    /// InstantiateShip and the guns already exist.
    /// </summary>
    protected override void InitializeShip(ShipObject obj) {
        ShipDataObject data = obj.ShipData;

        base.InitializeShip(obj);

        PlayerShipData = (PlayerShipData)data;
        if (PlayerShipData == null)
            Debug.LogError("Player " + ShipID + " ship does not have PlayerShipData:");

        SpawnFlag();
    }

    protected override void SpawnFlag() {
        base.SpawnFlag();

        if (flagSpawner != null)
            flagSpawner.DisableFlagPhysics();
    }

    protected Material SeletedGunMaterial {
        get {
            if (_seletedGunMaterial == null) {
                _seletedGunMaterial = new Material(selectedShader);
                // DefaultGunMaterial must be assigned. Only its _MainTex is copied onto the new
                // material; its other properties are not.
                _seletedGunMaterial.SetTexture("_MainTex", DefaultGunMaterial.GetTexture("_MainTex"));
            }

            return _seletedGunMaterial;
        }
    }

    protected Material[] ShipSeletedMaterial {
        get {
            if (_shiptMaterial == null) {
                // Needs _defaultShipMaterial from SpawnShip. It makes one highlight material per
                // hull material slot, and each keeps that slot's texture.
                _shiptMaterial = new Material[_defaultShipMaterial.Length];
                for (int i = 0; i < _shiptMaterial.Length; i++) {
                    _shiptMaterial[i] = new Material(selectedShader);
                    _shiptMaterial[i].SetTexture("_MainTex", _defaultShipMaterial[i].GetTexture("_MainTex"));
                }
            }

            return _shiptMaterial;
        }
    }

    protected Material[] TracksSelectedMaterial {
        get {
            // Returns null when the ship had no tracks, and SetTracksShader then leaves the tracks
            // unchanged.
            if (_tracksMaterial == null && _defaultTrackMaterial != null) {
                _tracksMaterial = new Material[_defaultTrackMaterial.Length];
                for (int i = 0; i < _tracksMaterial.Length; i++) {
                    _tracksMaterial[i] = new Material(selectedShader);
                    _tracksMaterial[i].SetTexture("_MainTex", _defaultTrackMaterial[i].GetTexture("_MainTex"));
                }
            }

            return _tracksMaterial;
        }
    }

    protected Material[] LockedShaderMaterial {
        get {
            if (_LockedShaderMaterial == null) {
                // Built the same way as the hull highlight, one material per hull slot, but with
                // LockedShader.
                _LockedShaderMaterial = new Material[_defaultShipMaterial.Length];
                for (int i = 0; i < _LockedShaderMaterial.Length; i++) {
                    _LockedShaderMaterial[i] = new Material(LockedShader);
                    _LockedShaderMaterial[i].SetTexture("_MainTex", _defaultShipMaterial[i].GetTexture("_MainTex"));
                }
            }

            return _LockedShaderMaterial;
        }
    }

    protected override void Start() {
        base.Start();
    }

    /// <summary>
    /// Defaults are captured after base.SpawnShip, because the hull, its ShipInfo and the guns
    /// exist only then. The gun defaults come from the first barrel that has a MeshRenderer.
    /// </summary>
    public override void SpawnShip(string ID) {
        fetchGunMaterial = true;

        base.SpawnShip(ID);

        shipInfo = GetComponentInChildren<ShipInfo>();
        if (shipInfo != null) {
            _defaultShipMaterial = shipInfo.MeshRenderer.sharedMaterials;
            if (shipInfo.Tracks.Length > 0)
                _defaultTrackMaterial = shipInfo.Tracks[0].sharedMaterials;
        }

        _defaultGunMaterial = GetGunMaterials();

    }

    /// <summary>
    /// Maps level onto UpgradeGunNames with index = round(level / 5 × count − 1), clamped to the
    /// list. With three names, level 5 gives 2, level 2 gives round(0.2) = 0, and level 0 gives −1,
    /// clamped to 0. The slot must be listed in Data.GunSlots.
    /// </summary>
    protected virtual GameObject GetGunForSlot(SlotType slot, bool controllable, int level) {
        GameObject gunToShow = null;
        ShipDataObject.GunSlot gunSlot = Data.GunSlots.Find(x => x.SlotType == slot);

        int index = Mathf.RoundToInt(level / 5f * gunSlot.UpgradeGunNames.Length - 1);
        index = Mathf.Clamp(index, 0, gunSlot.UpgradeGunNames.Length - 1);
        gunToShow = WelbeVel.Singleton<Database>.Instance.GetGun(gunSlot.UpgradeGunNames[index]).Prefab;

        return gunToShow;
    }
    protected override GameObject GetGunForSlot(SlotType slot, bool controllable) {
        // Controllable slots follow the primary-gun upgrade and all others the secondary-gun
        // upgrade. ShipStats is already loaded here, because base SpawnShip calls Load before
        // InitializeShip.
        UpgradeSlotType upgradeSlotType = controllable ? UpgradeSlotType.PrimairyGun : UpgradeSlotType.SecondaryGun;
        UpgradeSlotInfo upgradeSlot = ShipStats.Upgrades.Find(x => x.SlotType == upgradeSlotType);

        return GetGunForSlot(slot, controllable, upgradeSlot.Level);
    }

    /// <summary>
    /// Replaces each gun of the Fireable in place with the model for level. The new gun copies the
    /// old one's world position and rotation and is parented to the Fireable's transform, so the
    /// gun count stays the same.
    /// </summary>
    protected void CreateNewGunSet(Fireable fireable, UpgradeSlotType slot, int level, bool selected) {
        for (int i = 0; i < fireable.Guns.Count; i++) {
            Gun oldGun = fireable.Guns[i];
            GameObject gunObject = Instantiate<GameObject>(GetGunForSlot(fireable.SlotType, fireable.Controllable, level));
            Gun newGun = gunObject.GetComponent<Gun>();

            gunObject.transform.parent = fireable.transform;
            gunObject.transform.position = oldGun.transform.position;
            gunObject.transform.rotation = oldGun.transform.rotation;

            Destroy(oldGun.gameObject);

            fireable.Guns[i] = newGun;
        }
    }

    /// <summary>
    /// Fills every material slot of every renderer under the gun with mat and keeps each renderer's
    /// slot count.
    /// </summary>
    protected void SetGunShader(Gun gun, Material mat) {
        MeshRenderer[] gunMesh = gun.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer part in gunMesh) {
            var materials = new Material[part.sharedMaterials.Length];
            for (int j = 0; j < materials.Length; j++)
                materials[j] = mat;

            part.sharedMaterials = materials;
        }
    }

    /// <summary>
    /// Highlighting primary guns tints the barrels of every Fireable, while secondary guns get new
    /// models and no tint. Slot types outside the switch only reset the timer. The reset restarts
    /// the pulse at its peak: at timer 0 the blend is (cos 0 + 1) / 2 × 0.5 = 0.5.
    /// </summary>
    public void CreateNewSet(UpgradeSlotType slot, int level, bool selected) {
        switch (slot) {
            case UpgradeSlotType.PrimairyGun:
                SetGunShader(selected ? new[] { SeletedGunMaterial } : _defaultGunMaterial);
                break;
            case UpgradeSlotType.SecondaryGun:
                Fireable[] fireables = GetComponents<Fireable>();
                foreach (var item in fireables) {
                    if (!item.Controllable)
                        CreateNewGunSet(item, slot, level, selected);
                }
                break;
            case UpgradeSlotType.Armor:
                SetShipShader(selected ? ShipSeletedMaterial : _defaultShipMaterial);
                break;
            case UpgradeSlotType.Speed:
                SetTracksShader(selected ? TracksSelectedMaterial : _defaultTrackMaterial);
                break;
        }

        timer = 0;
    }


    protected override void OnEnable() {
        base.OnEnable();

    }
    /// <summary>
    /// Restores the guns only, so hull and tracks keep whatever CreateNewSet last set. It does
    /// nothing when SpawnShip found no gun materials.
    /// </summary>
    public void ResetAllMaterials() {
        SetGunShader(_defaultGunMaterial);

    }

    /// <summary>
    /// Does nothing when there is no ShipInfo or the array is null.
    /// </summary>
    protected void SetShipShader(Material[] mat) {
        if (shipInfo != null && mat != null && shipInfo.MeshRenderer.sharedMaterials != mat && shipInfo.MeshRenderer.sharedMaterials != mat)
            shipInfo.MeshRenderer.sharedMaterials = mat;
    }

    /// <summary>
    /// Only barrels are tinted. The barrel's renderer and every renderer beneath it get the whole
    /// array, so the array length sets their material slot count.
    /// </summary>
    protected void SetGunShader(Material[] mat) {
        if (mat != null) {
            foreach (Fireable fireable in Fireables) {
                foreach (Gun gun in fireable.Guns) {
                    if (gun.Barrel != null) {
                        MeshRenderer renderer = gun.Barrel.GetComponent<MeshRenderer>();
                        if (renderer != null)
                            renderer.sharedMaterials = mat;

                        MeshRenderer[] gunMesh = gun.Barrel.GetComponentsInChildren<MeshRenderer>();
                        if (gunMesh != null) {
                            foreach (MeshRenderer part in gunMesh)
                                part.sharedMaterials = mat;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the sharedMaterials of the first barrel that has a MeshRenderer, or null when none
    /// has one, for example on a ship without guns.
    /// </summary>
    protected Material[] GetGunMaterials() {
        foreach (Fireable fireable in Fireables) {
            foreach (Gun gun in fireable.Guns) {
                if (gun.Barrel != null) {
                    MeshRenderer renderer = gun.Barrel.GetComponent<MeshRenderer>();
                    if (renderer != null)
                        return renderer.sharedMaterials;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Every track renderer gets the same array.
    /// </summary>
    protected void SetTracksShader(Material[] mat) {
        if (shipInfo != null && mat != null) {
            for (int i = 0; i < shipInfo.Tracks.Length; i++) {
                if (shipInfo.Tracks[i].sharedMaterials != mat)
                    shipInfo.Tracks[i].sharedMaterials = mat;
            }
        }
    }

    public override void ShipStatsChanged() {
        base.ShipStatsChanged();
    }

    protected override void Update() {
        base.Update();

        timer += Time.deltaTime;

        // The blend follows (cos(2t) + 1) / 2 × 0.5, so it swings between 0 and 0.5 with a period
        // of π seconds. At t = π/4 ≈ 0.785 s it is 0.25.
        if (_seletedGunMaterial != null)
            _seletedGunMaterial.SetFloat("_blend", ((Mathf.Cos(timer * 2) + 1) / 2) * .5f);

        // Only material sets that have been created get updated. Because renderers share these
        // instances, every renderer that uses one pulses together.
        if (_shiptMaterial != null) {
            foreach (var m in _shiptMaterial)
                m.SetFloat("_blend", ((Mathf.Cos(timer * 2) + 1) / 2) * .5f);
        }

        if (_tracksMaterial != null) {
            foreach (var m in _tracksMaterial)
                m.SetFloat("_blend", ((Mathf.Cos(timer * 2) + 1) / 2) * .5f);
        }
    }
}
