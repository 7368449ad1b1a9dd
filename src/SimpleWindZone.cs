/*
 * Adds the fixed force as a velocity change to each body in the trigger every physics step.
 */
using UnityEngine;

public class SimpleWindZone : MonoBehaviour
{
	public Vector3 force;
	
	public bool isActive = true;
	
	void OnTriggerStay(Collider collider) {
		collider.attachedRigidbody.AddForce(force,ForceMode.VelocityChange);
	}
}
