using UnityEngine;

/// <summary>
/// transform Extension methods class
/// </summary>
public static class TransformDeepChildExtension
{
public static Transform FindDeepChild(this Transform aParent, string aName)
{
	Transform result = aParent.Find(aName);
	
	if (result != null)//if found return it
		return result;
	
	//search recursively
	foreach (Transform child in aParent)
	{
		result = child.FindDeepChild(aName);
		
		if (result != null)//if found return it
			return result;
	}

	return null;
	}
}
