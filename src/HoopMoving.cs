/*
 * Oscillates a hoop around its starting local position: horizontally, vertically or both,
 * depending on moveType. The last instance to wake becomes the static handler used by SetSpeedHoop
 * and HoopTransformPosition. Motion runs only while moveHoop is set. SpeedUp ramps speed,
 * PauseHoop halts motion for a time, and StopHoop returns everything to its starting state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HoopMoving : MonoBehaviour
{
	private float maxAmpl = 1.0f;
	private float maxAmplY = 0.2f;
	private float speed;
	private float maxSpeed;
	private float signX = 1.0f;
	private float signY = 1.0f;
	private Transform thisTransform;
	private Vector3 beginPosition;
	private int moveType = 0; // 0 - left&right,1 - up&down,2 - squared
	private static HoopMoving handler;
	private float pTime;
	private bool moveHoop;
	void Awake () {
		handler = this;
		CEvent.Registry(this,new string[]{"SpeedUp","StopHoop","PauseHoop"});
		thisTransform = transform;
		beginPosition = thisTransform.localPosition;
		Reset();
	}
	void Reset () {
		speed = 0.0f;
		maxAmpl = 1.0f;
		maxAmplY = 0.2f;
		maxSpeed = 5f;
		signY = signX = 1.0f;
		moveType = 0;
	}
	void Update () {
		MoveHoop();
	}
	private void MoveHoop () {
		if (!moveHoop) return;
		Vector3 pos = thisTransform.localPosition;
		float dlt = speed * Time.deltaTime;
		if (moveType == 0 || moveType == 2) {
			pos.x += dlt * signX;
			// On reaching the amplitude the direction flips and the step is taken back. For
			// example, from start 0 at x 1.02 with step 0.05, the sign becomes -1 and x becomes
			// 0.97.
			if (Mathf.Abs(beginPosition.x - pos.x) >= maxAmpl) {
				signX *= -1;
				pos.x += dlt * signX;
			}
		}
		if (moveType == 1 || moveType == 2) {
			pos.y += dlt * signY;
			// The vertical range is uneven: up to three times maxAmplY above the start (0.6 by
			// default) but only maxAmplY below it (0.2).
			if (pos.y - beginPosition.y >= maxAmplY*3 || pos.y - beginPosition.y <= -maxAmplY) {
				signY *=-1;
				pos.y += dlt * signY;
			}
		}
		// At zero speed the position is left untouched even while motion is enabled.
		if (speed != 0f) thisTransform.localPosition = pos;	
			
	}
	private void SpeedUp () {
		// The first call from rest enables motion. Each call adds 0.175 while below maxSpeed, so
		// speed can finish at 5.075.
		if (speed == 0f) moveHoop = true;
		if (speed < maxSpeed) speed += 0.175f;
	}
	private void StopHoop () {
		rigidbody.isKinematic = false;
		// Cancels a pending pause so it cannot switch motion back on after the stop.
		StopAllCoroutines();
		moveHoop = false;
		Reset();
		thisTransform.localPosition = beginPosition;
		rigidbody.isKinematic = true;
	}
	private void PauseHoop (float time) {
		pTime = time;
		StartCoroutine("PauseHoopAtTime");
	}
	private IEnumerator PauseHoopAtTime () {
		moveHoop = false;
		yield return new WaitForSeconds(pTime);
		moveHoop = true;
	}
	public static void SetSpeedHoop (float val) {
		SetSpeedHoop(val, 0);
	}
	/// <summary>
	/// Changing mode snaps the hoop back to its start first. Speed is set directly, without the
	/// maxSpeed cap. An awake instance is required, since handler is dereferenced.
	/// </summary>
	public static void SetSpeedHoop (float val, int mt) {
		if (handler.moveType != mt) {
			handler.thisTransform.localPosition = handler.beginPosition;
			handler.moveType = mt;
		}
		handler.moveHoop = true;	
		handler.speed = val;
	}
	/// <summary>
	/// Gives the world position, unlike the local positions used elsewhere, and zero when no
	/// instance exists.
	/// </summary>
	public static Vector3 HoopTransformPosition {
		get{
			if (handler != null) return handler.transform.position;
			return Vector3.zero;
		}
	}
}
