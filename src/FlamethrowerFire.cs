/*
 * Gives a gun a timed flamethrower special. One flame effect is spawned under each of the gun's
 * fire positions. The effects are switched on for FlameDuration seconds when the Flamethrower
 * special is used, and while burning they are aimed every frame along the camera ray through the
 * last targeting screen point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;

public partial class FlamethrowerFire : MonoBehaviour 
{
    public float FlameDuration = 5f;

    private GameObject[] flamethrowerInstances;
    private ParticleSystem[] flamethrowerEffects;
    private AudioSource[] flameSounds;
    private bool flameActive;
    private Vector2 screenPos;

    private void Awake()
    {
        EventManager.RequestTargettingPosition(SetTargettingPosition);
        Gun g = GetComponent<Gun>();
        flamethrowerInstances = new GameObject[g.FirePositions.Length];

        List<ParticleSystem> effects = new List<ParticleSystem>();
        for (int i = 0; i < g.FirePositions.Length; i++)
        {
            // The shell prefab is parented to the fire position, so each flame starts at its
            // muzzle and moves with it.
            var go = Instantiate(Singleton<Database>.Instance.GetProjectile(ProjectileType.Flamethrower).Shell, g.FirePositions[i].position, g.FirePositions[i].rotation, g.FirePositions[i]);

            flamethrowerInstances[i] = go;
            var comps = go.GetComponentsInChildren<ParticleSystem>();
            for (int j = 0; j < comps.Length; j++)
                effects.Add(comps[j]);
        }

        flamethrowerEffects = effects.ToArray();

        // One AudioSource per flame instance is read from the instance root; an entry stays null
        // when the root has none, and the play and stop loops skip those entries.
        flameSounds = new AudioSource[flamethrowerInstances.Length];
        for (int i = 0; i < flamethrowerInstances.Length; i++)
        {
            flameSounds[i] = flamethrowerInstances[i].GetComponent<AudioSource>();
        }
    }

	private void OnEnable() 
	{
        EventManager.OnSpecialUsed += OnSpecialUsed;
	}

	private void OnDisable() 
	{
		EventManager.OnSpecialUsed -= OnSpecialUsed;
	}

    private void OnSpecialUsed(SpecialType specialType, int amount)
    {
        if (specialType != SpecialType.Flamethrower)
            return;

        // Using the special while a flame already burns does not stack or extend it: one charge
        // goes back to the account's Flamethrower count and AccountChanged is raised.
        if (!flameActive)
            StartCoroutine(StartFlamethrower());
        else 
        {
            Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] += 1;
            Singleton<Account>.Instance.AccountChanged();
        }
    }

    private IEnumerator StartFlamethrower()
    {
        flameActive = true;
        for (int i = 0; i < flamethrowerEffects.Length; i++)
            flamethrowerEffects[i].Play();
        for (int i = 0; i < flameSounds.Length; i++)
            if (flameSounds[i] != null) flameSounds[i].Play();

        yield return new WaitForSeconds(FlameDuration);

        for (int i = 0; i < flamethrowerEffects.Length; i++)
            flamethrowerEffects[i].Stop();
        for (int i = 0; i < flameSounds.Length; i++)
            if (flameSounds[i] != null) flameSounds[i].Stop();
        flameActive = false;
    }

    private void SetTargettingPosition(Vector2 pos)
    {
        screenPos = pos;
    }

    private void Update() 
	{
		if (flameActive)
		{
            var ray = Camera.main.ScreenPointToRay(screenPos);
            // The look point is 1000 units along the ray's direction from this object rather than
            // from the camera, so every flame points parallel to the camera ray.
            for (int i = 0; i < flamethrowerInstances.Length; i++)
    			flamethrowerInstances[i].transform.LookAt(transform.position + ray.direction * 1000);
        }
	}
}
