/*
 * Rotates its own transform by speed every frame while target is set.
 */
using UnityEngine;

public partial class ObjectRotator : MonoBehaviour {

	private void Awake(){
		myTransform = this.transform;
	}

	private void Update(){
		if (target != null)
		myTransform.Rotate (speed);
	}

}
