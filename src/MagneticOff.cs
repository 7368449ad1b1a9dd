/*
 * While the linked zone is active, an entering body stops colliding with the zone's collider and
 * is sent straight down at half its speed.
 */
using UnityEngine;

public class MagneticOff : MonoBehaviour
{
	public MagneticZone magnetic;
	void OnTriggerEnter(Collider collider) {
		if (!magnetic.isActive) return;
		Physics.IgnoreCollision(magnetic.collider,collider);
		float velo = collider.attachedRigidbody.velocity.magnitude;
		collider.attachedRigidbody.velocity = Vector3.zero;
		collider.attachedRigidbody.velocity = Vector3.up * -velo*0.5f;
	}
}
