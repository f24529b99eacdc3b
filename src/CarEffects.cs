/*
 * Gives a car named effect slots on top of EffectsHandler's integer ids. Each EffectType casts
 * straight to its id, and the exhaust smoke array is spread over consecutive ids so that one call
 * reaches every pipe. Instantiation registers each assigned handler under its id during the base
 * Awake and skips unset collision slots. Play, Pause and Stop expand ExhaustSmoke to every smoke
 * id and pass other types straight through.
 */
using WelbeVel.Effects.Impl;

public partial class CarEffects : EffectsHandler
{
	public enum EffectType
	{
		CollisionHit,
		CollisionCriticalHit,
		CollisionLooping,
		ExhaustSmoke
	}

	protected const int BaseExhaustID = 0;

	[UnityEngine.SerializeField] private EffectHandlerBase _collisionHit;
	[UnityEngine.SerializeField] private EffectHandlerBase _collisionCriticalHit;
	[UnityEngine.SerializeField] private EffectHandlerBase _collisionLooping;
	[UnityEngine.SerializeField] private EffectHandlerBase[] _exhaustSmokes;

	#region properties

	public EffectHandlerBase CollisionHit {
		get { return _collisionHit; }
	}

	public EffectHandlerBase CollisionCriticalHit {
		get { return _collisionCriticalHit; }
	}

	public EffectHandlerBase CollisionLooping {
		get { return _collisionLooping; }
	}

	public EffectHandlerBase[] ExhaustSmokes {
		get { return _exhaustSmokes; }
	}

	#endregion

	#region methods (exposed)

	public int GetCountAlive(EffectType effectType)
	{
		return _collection.CountAlive(GetID(effectType));
	}

	public bool IsPlaying(EffectType effectType)
	{
		return base.IsPlaying(GetID(effectType));
	}

	public void Play(EffectType effectType)
	{
		// ExhaustSmoke is expanded to one id per entry in _exhaustSmokes, so an empty array plays
		// nothing.
		if (effectType == EffectType.ExhaustSmoke) {
			for (int i = 0; i < _exhaustSmokes.Length; i++)
				base.Play(GetExhaustSmokeID(i));
		} else {
			base.Play(GetID(effectType));
		}
	}

	public void Play(EffectType effectType, UnityEngine.Vector3 position)
	{
		if (effectType == EffectType.ExhaustSmoke) {
			for (int i = 0; i < _exhaustSmokes.Length; i++)
				base.Play(GetExhaustSmokeID(i), position);
		} else {
			base.Play(GetID(effectType), position);
		}
	}

	public void Play(EffectType effectType, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
	{
		if (effectType == EffectType.ExhaustSmoke) {
			for (int i = 0; i < _exhaustSmokes.Length; i++)
				base.Play(GetExhaustSmokeID(i), position, rotation);
		} else {
			base.Play(GetID(effectType), position, rotation);
		}
	}

	public void Pause(EffectType effectType)
	{
		if (effectType == EffectType.ExhaustSmoke) {
			for (int i = 0; i < _exhaustSmokes.Length; i++)
				base.Pause(GetExhaustSmokeID(i));
		} else {
			base.Pause(GetID(effectType));
		}
	}

	public void Stop(EffectType effectType)
	{
		if (effectType == EffectType.ExhaustSmoke) {
			for (int i = 0; i < _exhaustSmokes.Length; i++)
				base.Stop(GetExhaustSmokeID(i));
		} else {
			base.Stop(GetID(effectType));
		}
	}

	#endregion

	#region methods (inherited)

	protected override void Instantiation()
	{
		if (_collisionHit != null) Add(GetID(EffectType.CollisionHit), _collisionHit);
		if (_collisionCriticalHit != null) Add(GetID(EffectType.CollisionCriticalHit), _collisionCriticalHit);
		if (_collisionLooping != null) Add(GetID(EffectType.CollisionLooping), _collisionLooping);

		// When no smoke array is assigned, no smoke ids are registered.
		if (_exhaustSmokes != null) {
			for (int i = 0; i < _exhaustSmokes.Length; i++)
				Add(GetExhaustSmokeID(i), _exhaustSmokes[i]);
		}
	}

	#endregion

	#region methods (protected)

	protected int GetExhaustSmokeID(int i)
	{
		// Smoke ids start three past BaseExhaustID: with BaseExhaustID 0, smoke index 2 gets id 5.
		// GetID undoes the enum cast, so the value does not have to be a named member.
		return GetID((CarEffects.EffectType)(3 + (BaseExhaustID + i)));
	}

	protected EffectType GetEffectType(int id)
	{
		return (EffectType)id;
	}

	protected int GetID(EffectType effectType)
	{
		return (int)effectType;
	}

	#endregion
}
