/*
 * Plays a sinking particle effect when the Health on the root object reports death, and shuts the
 * effect off after a set time. The effect is moved under the object tagged "ParticlePool" and
 * placed at the ship's position only when played.
 */
using System.Collections;
using UnityEngine;

public partial class ShipSinkEffect : MonoBehaviour
{
	public Transform sinkEffectTransform;
	public float sinkEffectDuration = 10f;

	private ParticleSystem[] sinkEffect;

	/// <summary>
	/// Unsubscribes from the death event; this is skipped if the root no longer has a Health.
	/// </summary>
	private void OnDestroy()
	{
		Health health = this.transform.root.GetComponent<Health>();
		if (health != null)
		{
			health.OnDeath -= this.PlayDeathFX_onDeath;
		}
	}

	private void OnDisable()
	{
		base.StopCoroutine(this.SinkDuration());
		if (this.sinkEffect != null)
		{
			for (int i = 0; i < this.sinkEffect.Length; i++)
			{
				this.sinkEffect[i].Stop();
			}
		}
	}

	private void PlayDeathFX_onDeath()
	{
		this.sinkEffectTransform.gameObject.SetActive(true);
		this.PlaySinkEffect();
	}

	/// <summary>
	/// Start needs a Health on the root and an object tagged "ParticlePool"; if either is missing,
	/// this throws. Reparenting means the effect no longer follows the ship's transform.
	/// </summary>
	private void Start()
	{
		this.transform.root.GetComponent<Health>().OnDeath += this.PlayDeathFX_onDeath;
		this.sinkEffect = this.sinkEffectTransform.GetComponentsInChildren<ParticleSystem>();
		this.sinkEffectTransform.SetParent(GameObject.FindGameObjectWithTag("ParticlePool").transform);
		this.sinkEffectTransform.gameObject.SetActive(false);
	}

	public void PlaySinkEffect()
	{
		this.sinkEffectTransform.position = base.transform.position;
		this.sinkEffectTransform.rotation = base.transform.rotation;
		for (int i = 0; i < this.sinkEffect.Length; i++)
		{
			this.sinkEffect[i].Play();
		}
		base.StartCoroutine(this.SinkDuration());
	}

	/// <summary>
	/// Runs on this component, so disabling the ship stops it; OnDisable then stops the particles
	/// instead.
	/// </summary>
	private IEnumerator SinkDuration()
	{
		yield return new WaitForSeconds(sinkEffectDuration);
		for (int i = 0; i < this.sinkEffect.Length; i++)
		{
			this.sinkEffect[i].Stop();
		}
		this.sinkEffectTransform.gameObject.SetActive(false);
	}
}
