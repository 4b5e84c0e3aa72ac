/*
 * Declares an enum with three walker modes: Once, Loop and PingPong.
 */
using UnityEngine;

public enum SplineWalkerMode {
	Once,
	Loop,
	PingPong
}
