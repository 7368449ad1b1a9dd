/*
 * While active, each body in the trigger is pulled toward this object by one velocity unit per
 * physics step.
 */
using UnityEngine;

public class MagneticZone : MonoBehaviour
{	
	public bool isActive = true;
	void OnTriggerStay(Collider collider) {
		if (!isActive) return;
		collider.attachedRigidbody.AddForce((transform.position - collider.transform.position).normalized,ForceMode.VelocityChange);
	}
}
