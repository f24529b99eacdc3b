/*
 * Maps integer ids to effect handlers held in an EffectHandlerCollection and forwards playback
 * calls to it. Awake finds or adds the collection, sets it up with the debug flag, and only then
 * calls the virtual Instantiation, where subclasses register handlers through Add. Play, Pause and
 * Stop do nothing when there is no collection.
 */
using WelbeVel.Audio;
using WelbeVel.Effects.Impl;
using UnityEngine;

public partial class EffectsHandler : MonoBehaviour
{
	#region fields

	[SerializeField] protected EffectHandlerCollection _collection;
	[SerializeField] protected bool _isDebugging;

	#endregion

	#region properties

	public EffectHandlerCollection Collection {
		get { return _collection; }
	}

	#endregion

	#region methods (exposed)

	public int CountAlive(int id)
	{
		return _collection.CountAlive(id);
	}

	public bool IsPlaying(int id)
	{
		return _collection.IsPlaying(id);
	}

	public void Play(int id)
	{
		if (_collection != null) _collection.Play(id);
	}

	public void Play(int id, Vector3 position)
	{
		if (_collection != null) _collection.Play(id, position);
	}

	public void Play(int id, Vector3 position, Quaternion rotation)
	{
		if (_collection != null) _collection.Play(id, position, rotation);
	}

	public void Pause(int id)
	{
		if (_collection != null) _collection.Pause(id);
	}

	public void Stop(int id)
	{
		if (_collection != null) _collection.Stop(id);
	}

	#endregion

	#region methods (called by the engine)

	protected void Awake()
	{
		// A collection linked in the inspector is kept; otherwise one on this object is used, and
		// one is added if none exists, so _collection is always set after this.
		if (_collection == null) {
			_collection = GetComponent<EffectHandlerCollection>();
			if (_collection == null) _collection = gameObject.AddComponent<EffectHandlerCollection>();
		}

		_collection.Instantiation(_isDebugging);

		Instantiation();
	}

	#endregion

	#region methods (protected)

	protected virtual void Instantiation()
	{
	}

	protected void Add(int id, EffectHandlerBase effectHandler)
	{
		if (!CheckCollection()) return;

		if (effectHandler == null)
		{
			DebugLog("effectHandler is null");
			return;
		}

		// The handler gets its id before it joins the collection.
		effectHandler.Instantiation(id);
		_collection.Add(id, effectHandler);
	}

	protected void DebugLog(string message)
	{
		// Logs only when _isDebugging is set, and prefixes the message with this component.
		if (_isDebugging) Debug.Log(string.Format("<color=blue>{0}</color> - <b>{1}</b>", this, message));
	}

	protected bool CheckCollection()
	{
		if (_collection == null)
		{
			DebugLog("EffectHandlerCollection is null, did you linked it in the inspector?");
			return false;
		}
		return true;
	}

	#endregion
}
