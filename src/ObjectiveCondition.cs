/*
 * Base for mission conditions. Begin marks a condition active, and Stop marks it inactive and
 * complete. Subclasses raise ConditionSuccess or ConditionFail for the owning objective and the
 * Global pair for GlobalCondition wrappers. ConditionChanged passes the index set with
 * SetConditionUpdatedCallback to the HUD callback so it can refresh that row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectiveCondition
{
	public bool Active => _active;
	protected bool _active = false;
	public bool Complete => _complete;
	protected bool _complete = false;
	public Action ConditionFail;
	public Action ConditionSuccess;
	public Action GlobalConditionSuccess;
	public Action GlobalConditionFail;

	private int conditionIndex;
	public Action<int> OnConditionUpdated = null;

	public virtual void Awake()
	{
		OnConditionUpdated = null;
	}

	public virtual void Begin()
	{
		this._active = true;
	}

	public virtual void Stop()
	{
		// Complete means stopped, not succeeded.
		this._complete = true;
		this._active = false;
	}

	public virtual void UpdateCondition()
	{
		if (!_active)
		{
			return;
		}
	}

	public virtual void SetConditionUpdatedCallback(Action<int> cb, int index)
	{
		conditionIndex = index;
		OnConditionUpdated = cb;
	}

	protected virtual void ConditionChanged()
	{
		if (OnConditionUpdated != null)
			OnConditionUpdated(conditionIndex);
	}

	/// <summary>
	/// Defaults: one HUD row and no texts.
	/// </summary>
	public virtual int GetConditionAmount()
	{
		return 1;
	}

	public virtual List<string> GetPrefixes()
	{
		return new List<string>();
	}

	public virtual List<string> GetSuffix()
	{
		return new List<string>();
	}
}
