/*
 * Death handling for allied units. It marks the unit dead, runs the death callback and reports the
 * kill. It then stops the ship and track movement scripts and plays damage, explosion and shader
 * effects, with physics shut off through a short delayed call.
 */
using DG.Tweening;

public class AllyHealth : DestroyFxHealth
{
    public AllyHealth()
    {
    }

    protected override void Death()
    {
        hasDied = true;
        OnDeathCallBack();

        EventManager.AllyKilled(transform);

        GetComponent<CharacterShip>().enabled = false;
        var trackMovement = GetComponent<TrackMovement>();
        if (trackMovement != null) trackMovement.enabled = false;

        // Physics is switched off 0.3 seconds later through a DOTween delayed call, not in the
        // same frame as the death.
        DOVirtual.DelayedCall(0.3f, DisableAllPhysics);

        DamageTheModel();
        PlayExplosionParticle();
        PlayDeathShaderFx(8f, 1);

        if (destroyed != null) destroyed();
    }
}
