/*
 * On entry, deactivates the object and reports a lost ball only if it has a BallInfo whose
 * isClogget is false.
 */
using UnityEngine;

public class OutBallControl : MonoBehaviour
{
	void OnTriggerEnter (Collider collid) {
		CEvent.Event("DeactivateBall",collid.gameObject);

		BallInfo inf = collid.GetComponent<BallInfo>();
		if (inf != null && !inf.isClogget) CEvent.Event("BallIsOut");
	}
}
