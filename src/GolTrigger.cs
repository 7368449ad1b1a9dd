/*
 * Raises a "Gol" event once per ball entering this trigger, while OnTriggerSta_y slows a collider
 * and pulls it toward the trigger's centre.
 */
using UnityEngine;

public class GolTrigger : MonoBehaviour {

	/// <summary>
	/// Shared by all colliders and never reset here, so only seven calls take effect.
	/// </summary>
	int inSlowlyCount;
	Rigidbody currRigid;
	Transform thisTransform;

	void Awake() {
		thisTransform = transform;
	}
	
	void OnTriggerEnter(Collider collid) {
		BallInfo info = collid.gameObject.GetComponent(typeof(BallInfo)) as BallInfo;
		if(info == null) {
			return;
		}
		if(info.isClogget) {
			return;
		}
		// Set before the event, so later entries raise nothing.
		info.isClogget = true;
		CEvent.Event("Gol", info);
	}
	
	void OnTriggerSta_y(Collider collid) {
		if(inSlowlyCount > 6) {
			return;
		}
		// Removes 40% of the linear velocity on each call.
		collid.rigidbody.AddForce(collid.rigidbody.velocity * -0.4f, ForceMode.VelocityChange);
		collid.rigidbody.AddTorque(collid.rigidbody.angularVelocity * -0.2f, ForceMode.VelocityChange);
		Vector3 pos = thisTransform.position;
		// Keeps the ball's own height, so only x and z are pulled.
		pos.y = collid.transform.position.y;
		collid.transform.position = Vector3.Lerp(collid.transform.position, pos, Time.fixedDeltaTime * 12.5f);
		inSlowlyCount++;
	}

}
