/*
 * Keeps health between zero and StartHealth: damage lowers it, recovery raises it, and reaching
 * zero runs Death once, setting hasDied so later hits are ignored until ResetHealth or
 * RecoverHealth clears it. Start resets health and, if a hitmarker part is unset, fetches both
 * from the object tagged Hitmarker.
 */
using System;
using BehaviorDesigner.Runtime.Tactical;
using UnityEngine;
using WelbeVel;
using WelbeVel.Audio;

public partial class Health : MonoBehaviour, IDamageable
{
    public float StartHealth = 100f;
    public AudioClip DestroySound;
    public AudioSource hitmarkerSound;
    public Animator hitmarkerAnimator;
    public Transform lastAttacker;

    protected float currentHealth;
    protected bool hasDied;

    public event Action OnDeath;
    public event Action OnHit;

    public float CurrentHealth => currentHealth;

    protected virtual void Start()
    {
        ResetHealth();

        // Both parts are replaced from the same object even when only one was missing.
        if(hitmarkerSound == null || hitmarkerAnimator == null)
        {
            // Get hitmarker from scene data and locate it.
            GameObject hitmarkerScene = GameObject.FindGameObjectWithTag("Hitmarker");
            if (hitmarkerScene != null)
            {
                hitmarkerSound = hitmarkerScene.GetComponent<AudioSource>();
                hitmarkerAnimator = hitmarkerScene.GetComponent<Animator>();
            }
        }
    }

    public virtual void ResetHealth()
    {
        currentHealth = StartHealth;
        hasDied = false;
    }

    public virtual void RecoverHealth(float amount)
    {
        // With StartHealth 100 and health 90, recovering 25 gives 100; it also revives a dead
        // object.
        currentHealth = Mathf.Clamp(currentHealth + amount, 0, StartHealth);
        hasDied = false;
        OnHealthChanged();
    }

    public virtual void SetHealth(float health)
    {
        currentHealth = Mathf.Clamp(health, 0, StartHealth);
        OnHealthChanged();
    }

    public virtual void TakeDamage(float amount)
    {
        if (hasDied)
            return;

        // Objects tagged Player get no hitmarker feedback.
        if (tag != "Player" && hitmarkerAnimator != null && hitmarkerSound != null)
        {
            hitmarkerSound.Play();                          //Hitmarker sound!
            hitmarkerAnimator.Play("Hitmarker");
        }

        currentHealth = Mathf.Max(currentHealth - amount, 0);

        // Exact comparison holds because Mathf.Max clamps any overshoot to exactly 0, e.g. 30
        // health minus 50 damage gives 0.
        if (currentHealth == 0)
            Death();
        else
            OnHealthChanged();

        // Fires after Death as well, so listeners also see the killing hit.
        if(OnHit != null) 
            OnHit();
    }

    public virtual bool IsAlive()
    {
        return currentHealth > 0;
    }

    protected virtual void OnHealthChanged()
    {
    }

    protected virtual void Death()
    {
        if (DestroySound != null)
            Singleton<AudioManager>.Instance.PlayOneShot(DestroySound, 1f, SoundType.FX, UnityEngine.Random.Range(0.5f, 1.4f));

        //Set the flag to indicate to those who poll that we have died
        hasDied = true;

        //Emit the signal that we've died
        OnDeathCallBack();
    }

    public void Damage(float amount)
    {
        TakeDamage(amount);
    }

    protected void OnDeathCallBack()
    {
        if (OnDeath != null)
            OnDeath();
    }
}
