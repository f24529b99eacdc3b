/*
 * DoDeath stores a callback and runs the overridable death sequence, which by default completes at
 * once. Complete fires the callback and clears it, so a second Complete does nothing.
 */
using System;
using UnityEngine;

public partial class Death : MonoBehaviour 
{
	private Action callback;

	public void DoDeath( Action cb )
	{
		callback = cb;
		DoDeath();
	}

	protected virtual void DoDeath()
	{
		Complete();
	}

	protected virtual void Complete()
	{
		if( callback != null )
			callback();

		callback = null;
	}
}
