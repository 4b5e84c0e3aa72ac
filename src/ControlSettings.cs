/*
 * Holds inspector-set animation curves for turning with each input kind and for forward input.
 */
using UnityEngine;

public class ControlSettings : MonoBehaviour 
{
	public AnimationCurve TURN_CURVE_STICK;
	public AnimationCurve TURN_CURVE_WHEEL;
	public AnimationCurve TURN_CURVE_TILT;

	public AnimationCurve FORWARD_CURVE;
}
