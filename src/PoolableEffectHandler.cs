/*
 * Plays an effect by taking an instance from a pool and keeping it in a queue until that instance
 * reports ready. Instantiation sets the id, makes the queue and fills the pool from the prefab, so
 * it must run before any Play. Each Play restarts every queued effect, then pops, places and
 * starts one more instance and enqueues it.
 */
using WelbeVel.Effects.Api;
using WelbeVel.Effects.Impl;
using WelbeVel.Pool.Api;
using WelbeVel.Pool.Impl;
using System.Collections.Generic;
using UnityEngine;

public partial class PoolableEffectHandler : EffectHandlerBase
{
	#region Container

	public partial class Container
	{
		public IPoolableItem PoolableItem;
		public IEffect Effect;

		#region methods

		public Container()
		{

		}

		#endregion
	}

	#endregion

	#region fields

	[SerializeField] private ComponentPool _pool;
	[SerializeField] private PoolableEffect _prefab;
	[SerializeField] private int _capacity;
	[SerializeField] private bool _resizable;

	private int _id;
	private Queue<Container> _queue;

	#endregion

	#region properties

	public override int ID {
		get { return _id; }
	}

	public override bool IsPlaying {
		get {
			bool isPlaying = false;
			// Only the oldest queued effect is checked; an empty queue reports false.
			if (_queue.Count > 0) isPlaying = _queue.Peek().Effect.IsAlive;
			return isPlaying;
		}
	}

	public override int CountAlive {
		get {
			int count = 0;
			if (_queue != null) {
				foreach (Container item in _queue)
				{
					if (item.Effect.IsAlive) count++;
				}
			}
			return count;
		}
	}

	#endregion

	#region methods (inherited)

	public override void Instantiation(int id)
	{
		_id = id;
		_queue = new Queue<Container>();
		_pool.Instantiation(_prefab, _capacity, _resizable);
	}

	public override void Play()
	{
		Play(Vector3.zero, Quaternion.identity);
	}

	public override void Play(Vector3 position)
	{
		Play(position, Quaternion.identity);
	}

	/// <summary>
	/// Every overload ends here; Play() places the instance at the world origin with no rotation.
	/// </summary>
	public override void Play(Vector3 position, Quaternion rotation)
	{
		if (_queue.Count > 0)
		{
			foreach (Container item in _queue)
			{
				if (item.Effect != null)
					item.Effect.Play();
			}
		}

		// play new ...
		Container container = new Container();
		container.PoolableItem = _pool.Pop(true);

		// Each instance's ready event is tied to Effect_OnReady, which removes the subscription
		// again.
		container.PoolableItem.OnReady += Effect_OnReady;
		
		container.Effect = container.PoolableItem.GameObject.GetComponent<IEffect>();
		if (container.Effect != null)
		{
			container.Effect.Transform.position = position;
			container.Effect.Transform.rotation = rotation;
			container.Effect.Play();
		}

		_queue.Enqueue(container);
	}

	public override void Pause()
	{
		foreach (Container item in _queue)
		{
			if (item.Effect != null)
				item.Effect.Pause();
		}
	}

	public override void Stop ()
	{
		foreach (Container item in _queue)
		{
			if (item.Effect != null)
				item.Effect.Stop();
		}
	}

	#endregion

	#region methods (private)

	void Effect_OnReady ()
	{
		// Treats the oldest entry as the one that became ready: it unsubscribes that item and
		// removes it from the queue.
		Container container = _queue.Peek ();
		container.PoolableItem.OnReady -= Effect_OnReady;
			
		_queue.Dequeue ();
	}

	#endregion
}
