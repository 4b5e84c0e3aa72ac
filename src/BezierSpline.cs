using UnityEngine;

/// <summary>
/// Cubic Bezier path in the transform's local space: points holds anchor, two handles, anchor...
/// (3 per curve + 1), and camIntroPos one intro waypoint per anchor.
/// </summary>
public class BezierSpline : MonoBehaviour {

	public Vector3[] points;
	public CamIntroPos[] camIntroPos;

	public int CurveCount {
		get { return (points.Length - 1) / 3; }
	}

	// Curve index that t (0..1 over the whole spline) falls in, and t within that curve.
	private int CurveAt(ref float t)
	{
		if (t >= 1f)
		{
			t = 1f;
			return CurveCount - 1;
		}
		if (t < 0f) t = 0f;
		t *= CurveCount;
		int i = (int)t;
		t -= i;
		return i;
	}

	public Vector3 GetPoint(float t)
	{
		int i = CurveAt(ref t) * 3;
		float u = 1f - t;
		Vector3 p = points[i] * (u * u * u) + points[i + 1] * (3f * u * u * t) + points[i + 2] * (3f * u * t * t) + points[i + 3] * (t * t * t);
		return transform.TransformPoint(p);
	}

	public CamIntroPos GetCamIntroPos(float t)
	{
		int i = CurveAt(ref t);
		return i < camIntroPos.Length ? camIntroPos[i] : null;
	}
}
