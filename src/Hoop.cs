/*
 * Marks any ball that hits the hoop's collider or enters its trigger as not clean, which stops
 * GameManager.Gol from counting it as a clean goal.
 */
using UnityEngine;


public class Hoop : MonoBehaviour {
    void OnCollisionEnter (Collision collis) {
        BallInfo bInfo = collis.collider.gameObject.GetComponent(typeof(BallInfo)) as BallInfo;
        if (bInfo != null)
        {
            bInfo.isClean = false;
        }
    }

    void OnTriggerEnter (Collider other) {
        BallInfo bInfo = other.gameObject.GetComponent(typeof(BallInfo)) as BallInfo;
        if (bInfo != null) {
            bInfo.isClean = false;
        }
    }
}
