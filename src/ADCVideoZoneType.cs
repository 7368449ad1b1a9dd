/*
 * Lists the video zone kinds as numbered values, with None at zero.
 */
using UnityEngine;

public enum ADCVideoZoneType
{
	None = 0,
	Interstitial = 1,
	V4VC = 2
}
