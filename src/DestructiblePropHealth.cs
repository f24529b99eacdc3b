/*
 * Swaps a prop from its intact child to its wrecked child on death, plays the particle systems
 * gathered by ResetHealth and reports the kill; ResetHealth restores the intact model.
 */
using UnityEngine;
public partial class DestructiblePropHealth : Health
{
    public GameObject PropAlive;
    public GameObject PropDestroyed;

    private ParticleSystem[] destroyFX;

    protected override void Death()
    {
        base.Death();
        if(PropAlive != null)
            PropAlive.SetActive(false);
        if (PropDestroyed != null)
            PropDestroyed.SetActive(true);
        for (int i = 0; i < destroyFX.Length; i++)
        {
            destroyFX[i].Play();
        }
        EventManager.EnemyKilled(transform);
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void ResetHealth()
    {
        base.ResetHealth();
        if (PropAlive != null)
            PropAlive.SetActive(true);
        if (PropDestroyed != null)
            PropDestroyed.SetActive(false);
        // Death plays whatever this collects, so ResetHealth must have run before a death.
        destroyFX = GetComponentsInChildren<ParticleSystem>();
    }
}
