using System;
using UnityEngine;

public partial class Death : MonoBehaviour 
{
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
