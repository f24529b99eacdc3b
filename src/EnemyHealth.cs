/*
 * Kills an enemy: reports the kill and an optional pickup drop, stops its control and treads,
 * freezes physics after 0.3 s, wrecks its guns, explodes, then dissolves over 8 s.
 */
using DG.Tweening;
using UnityEngine;
 

public class EnemyHealth : DestroyFxHealth
{
    public EnemyHealth()
    {
        DropPickup = true;
    }

    protected override void Death()
    {
        hasDied = true;
        OnDeathCallBack();
        EventManager.EnemyKilled(transform);
        if(DropPickup)
            EventManager.DropPickup(transform.position);
        GetComponent<CharacterShip>().enabled = false;

        var track = GetComponent<TrackMovement>();
        if (track != null)
            track.enabled = false;

        DOVirtual.DelayedCall(0.3f, DisableAllPhysics);

        DamageTheModel();

        PlayExplosionParticle();

        PlayDeathShaderFx(8, 1);

        destroyed?.Invoke();
    }
   
}
