/*
 * Rotates its own transform by speed every frame while target is set.
 */
using UnityEngine;

public partial class ObjectRotator : MonoBehaviour {

	public Transform target;
	public Vector3 speed;

	private Transform myTransform;

	private void Awake(){
		myTransform = this.transform;
	}

	private void Update(){
		if (target != null)
		myTransform.Rotate (speed);
	}

}
