/*
 * Wraps a particle system found on this object or a child as a pooled item that plays, pauses and
 * stops with or without its children. While enabled, Update polls whether the particles are alive
 * and calls Ready once they have died out.
 */
using WelbeVel.Effects.Api;
using WelbeVel.Pool.Impl;
using UnityEngine;

public partial class PoolableEffect : PoolableItem, IEffect
{
	#region fields

	[SerializeField] private bool _withChildren = true;

	private ParticleSystem _particleSystem;

	#endregion

	#region methods (called by the engine)

	private void Awake()
	{
		GetParticleSystem();
	}

	private void OnEnable()
	{
		GetParticleSystem();
	}

	#endregion

	#region methods (inherited)

	public void Pause()
	{
		if (_particleSystem != null) _particleSystem.Pause(_withChildren);
	}

	public void Play()
	{
		if (_particleSystem != null) _particleSystem.Play(_withChildren);
	}

	public void Stop()
	{
		if (_particleSystem != null) _particleSystem.Stop(_withChildren);
	}

	#endregion

	#region methods (private)

	private void GetParticleSystem()
	{
		if (_particleSystem == null)
			_particleSystem = GetComponentInChildren<ParticleSystem>();
	}

	private void Update()
	{
		if (!_isEnabled || _particleSystem == null) return;

		// A looping system stays alive, so Ready is reached only after it has been stopped and its
		// particles have faded.
		_isAlive = _particleSystem.IsAlive(_withChildren);
		if (!_isAlive) Ready();
	}

	#endregion

	public override void ResetState()
	{
		base.ResetState();
	}
}
