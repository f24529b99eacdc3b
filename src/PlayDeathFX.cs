/*
 * Shows fire effects when the root object's Health dies. Start hides them and subscribes to
 * OnDeath. The death handler activates and plays each system, ResetFX hides and stops them again,
 * and OnDestroy unsubscribes from the same root Health.
 */
using UnityEngine;

public partial class PlayDeathFX : MonoBehaviour 
{
	public ParticleSystem[] fire;

	void Start()
	{
		// The Health is looked up on the root, so this effect can sit on any child; without a
		// Health, no death hook is added.
		Health health = transform.root.GetComponent<Health>();
		if(health != null)
			health.OnDeath += PlayDeathFX_onDeath;

		for(int i = 0; i < fire.Length; i++)
			fire[i].gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		Health health = transform.root.GetComponent<Health>();
		if(health != null)
			health.OnDeath -= PlayDeathFX_onDeath;
	}

	public void ResetFX()
	{
		for(int i = 0; i < fire.Length; i++)
		{
			fire[i].gameObject.SetActive(false);
			fire[i].Stop();
		}
	}
	

	void PlayDeathFX_onDeath()
	{
		for(int i = 0; i < fire.Length; i++)
		{
			fire[i].gameObject.SetActive(true);
			fire[i].Play();
		}
	}
}
