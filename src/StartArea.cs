/*
 * Raises CreateBall each time any collider leaves this trigger.
 */
using UnityEngine;

public class StartArea : MonoBehaviour
{

	void OnTriggerExit (Collider collid) {
		CEvent.Event("CreateBall");
	}
}
