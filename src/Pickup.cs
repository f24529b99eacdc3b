/*
 * Collectible that runs once, on first trigger contact. It resolves its type into a value and
 * raises the account's count for special types. It then reports the pickup through EventManager
 * and flies its first child to the touching collider's parent in 0.35 seconds. When the flight
 * ends it plays its sound and destroys itself. The pickedUp flag blocks repeat triggers during the
 * flight, and SetPickup clears that flag and sets a new value.
 */
using DG.Tweening;
using UnityEngine;
using WelbeVel;
using WelbeVel.Audio;

public partial class Pickup : MonoBehaviour
{
    public PickupType Type;
    public float Value;
    public AudioClip PickupSound;
    private bool pickedUp;
    private bool isSpecial;
    private SpecialType special;

    public void SetPickup(float value) {
        Value = value;
        pickedUp = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (pickedUp)
            return;

        // Runs before EventManager.Pickup because it overwrites Value: a Cash pickup reports 200
        // whatever SetPickup set, while types not listed in the switch keep their own Value.
        IsPickupSpecial();
        if (isSpecial) {
            Account.Instance.SpecialPowerAmounts[special]++;
            Account.Instance.AccountChanged();
        }

        EventManager.Pickup(Type, Value);
        pickedUp = true;

        // The other collider must have a parent; only child 0 is moved, so the pickup's own
        // transform stays where it was.
        TweenToPosition(other.transform.parent.position);
    }

    void TweenToPosition(Vector3 pos){

        transform.GetChild(0).DOMove(pos, 0.35f).SetEase(Ease.Linear).OnComplete(CompleteTween);
    }

    void CompleteTween(){

        if (PickupSound != null)
            AudioManager.Instance.PlayOneShot(PickupSound, 1, SoundType.FX);

        Destroy(gameObject);
    }

    void IsPickupSpecial() {
        isSpecial = false;
        switch (Type)
        {
            case PickupType.Airstrike:
                special = SpecialType.Airstrike;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Repair:
                special = SpecialType.Repair;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Torpedo:
                special = SpecialType.Torpedo;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Flamethrower:
                special = SpecialType.Flamethrower;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Cash:
                Value = 200;
                break;
            case PickupType.Gold:
                Value = 5;
                break;
        }
    }

    void OnSpecialAmountReceived(SpecialType type, int amount) {
        type = special;
        amount = 1;
    }
}
