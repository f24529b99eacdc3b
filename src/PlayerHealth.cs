/*
 * Player health. It reports its fraction of StartHealth on each change, and restores full health
 * with a shader and sound effect when the Repair special is used. In endless mode,
 * EndlessManager.CheckRevive can take the first death instead of dying.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Utility;

public partial class PlayerHealth : DestroyFxHealth 
{
    public AudioClip RepairSound;

    private List<Tween> _repairTweans;

    public PlayerHealth()
    {
        _repairTweans = new List<Tween>();
    }

	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.OnSpecialUsed += EventManager_OnSpecialUsed;
	}

	private void OnDisable()
	{
		EventManager.OnSpecialUsed -= EventManager_OnSpecialUsed;
	}

	private void EventManager_OnSpecialUsed(SpecialType special, int amount)
	{
		if (special != SpecialType.Repair)
			return;

		PlayRecoverHealthFx();
        RecoverHealth(StartHealth);
        
        WelbeVel.Singleton<AudioManager>.Instance.PlayOneShot(RepairSound, 0.7f, SoundType.FX, 1f);
	}

    protected void PlayRecoverHealthFx()
    {
        var renderers = GetComponentsInChildren<MeshRenderer>();
        // Tweens from an earlier repair are killed first, so two repairs never drive the same
        // _time property at once.
        foreach (var tween in _repairTweans)
            tween.Kill();
        _repairTweans.Clear();

        foreach (var meshRenderer in renderers)
        {
            if (meshRenderer != null && meshRenderer.material != null)
            {
                meshRenderer.sharedMaterial.SetColor("_Color", new Color(1, 1, 1, 0.7f));
                meshRenderer.sharedMaterial.SetFloat("_time", 3);
                _repairTweans.Add(meshRenderer.sharedMaterial.DOFloat(-100, "_time", 9));
            }
        }
    }

	protected override void OnHealthChanged()
	{
		EventManager.PlayerHealthChanged(currentHealth / StartHealth);
	}

	protected override void Death()
	{
		// CheckRevive returns true only the first time on an EndlessManager, opening the
		// EmergencyRepair menu and skipping this death. A later death reaches PlayerKilled with
		// the revive used, which makes EndlessManager fail the wave.
		if (EndlessManager.Instance != null && EndlessManager.Instance.CheckRevive())
			return;

		base.Death();
		EventManager.PlayerKilled();

		PlayDeath();
		
		if (destroyed != null)
			destroyed();
	}
	
	public void PlayDeath()
	{
		DamageTheModel();
		PlayDeathShaderFx(20, 0.5f);

		PlayExplosionParticle();
	}
}
