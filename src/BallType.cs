/*
 * Lists the ball kinds, numbered from 1, with each later kind one higher.
 */
using UnityEngine;

public enum BallType
{
	Simple = 1,
	FreezTime,
	SpeedyTime,
	FreezHoop,
	FreezHoopAndTime
}
