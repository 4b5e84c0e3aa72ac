/*
 * Moves the intro camera along a chain of CamIntroPos waypoints and fades up to four objects in
 * and out. With a spline assigned, a normalized time in 0..1 advances along it, and reaching the
 * waypoint the spline reports at that time applies its show and hide flags and moves on. Without
 * one, the camera steers toward each waypoint in turn and switches when within triggerDistance.
 * isMoving turns false at the end of the path, which IntroCamScript reads to end the intro. Each
 * frame, every alpha eases toward its target and is written into the matching material colour.
 */
using UnityEngine;


public class PointFollow3D : MonoBehaviour {

	public BezierSpline    	myFuckingSpline;
	[HeaderAttribute("Public Members")]
	public CamIntroPos      firstIntroPosition;
	public GameObject   	targetObject;

	public float        	objectAlphaSpeed;

	public Material     	fade1;
	public Material     	fade2;
	public Material     	fade3;
	public Material     	fade4;

	/// <summary>
	/// Base rate for alpha easing; fading out runs four times faster than this.
	/// </summary>
	public float        	fadeSpeed = 0.5f;

	/// <summary>
	/// Targets set by waypoint flags: 1 to show, 0 to hide.
	/// </summary>
	[HeaderAttribute("Debug (ReadOnly)")]
	public float        	object1TargetAlpha;
	public float        	object2TargetAlpha;
	public float        	object3TargetAlpha;
	public float        	object4targetAlpha;
	
	/// <summary>
	/// Current alphas, eased toward the targets each frame and written into fade1 to fade4.
	/// </summary>
	public float        	object1Alpha;
	public float        	object2Alpha;
	public float        	object3Alpha;
	public float        	object4Alpha;

	/// <summary>
	/// Each is deactivated when its alpha drops below 0.02 and reactivated above 0.01.
	/// </summary>
	public GameObject       triggerObject1;
	public GameObject       triggerObject2;
	public GameObject       triggerObject3;
	public GameObject       triggerObject4;

	/// <summary>
	/// Cleared when the path ends; IntroCamScript watches for that change.
	/// </summary>
	[HeaderAttribute("Debug (ReadOnly)")]
	public bool             isMoving;

	public CamIntroPos     	targetIntroPos;
	public CamIntroPos      lastIntroPos;

	public float        	fadeTarget;

	public float        	fadeCurrent;

	/// <summary>
	/// Normalized spline parameter; the spline branch stops once it reaches 1.
	/// </summary>
	public float        	currentTime;

	/// <summary>
	/// Smoothed speed that eases toward the target waypoint's speed instead of jumping to it.
	/// </summary>
	public float        	speedMod;

	public  float            lerpSpeedMultiplier        = 1;
	public  float            rotationSpeedMultiplier    = 1;
	public  float            bezierSpeedMultiplier      = 1;

	public Vector3      	lastPos = Vector3.zero;
	public Quaternion      	lastRotation = Quaternion.identity;
	
	/// <summary>
	/// Where the path says the camera should be; in the no-spline branch the transform trails
	/// behind this point.
	/// </summary>
	public Vector3          trackingPoint         = Vector3.zero;
	public Quaternion        trackingRotation      = Quaternion.identity;

	public float speedChangeLerp = 0.5f;
	
	void Start(){

		// With a spline, the first waypoint counts as passed and its nextPos becomes the target;
		// in both cases the camera snaps to the target's pose.
		if (myFuckingSpline != null){
 
			targetIntroPos = firstIntroPosition.nextPos;
            lastIntroPos   = firstIntroPosition;

		} else {

			targetIntroPos = firstIntroPosition;
            lastIntroPos   = firstIntroPosition;
        }
		
		transform.position = targetIntroPos.transform.position;
		transform.rotation = targetIntroPos.transform.rotation;
		
		trackingPoint = transform.position;
		trackingRotation = transform.rotation;
		
		isMoving = true;
	}

	void Update(){

		// Frame time smoothed and capped at 0.1 s, so a 0.5 s hitch advances motion no more than a
		// 0.1 s frame.
		float lerpDelay = Mathf.Clamp(Time.smoothDeltaTime, 0f, 0.1f); 
		float physicsDelay = Mathf.Clamp(Time.smoothDeltaTime, 0f, 0.1f);

        if (isMoving && myFuckingSpline != null) {
            // Exponential approach: with speedMod 0, target speed 1, delay 0.02 and
            // speedChangeLerp 0.5, speedMod becomes 0.01 this frame.
            speedMod += (targetIntroPos.speed - speedMod) * lerpDelay * speedChangeLerp;

            float currentSpeed = speedMod * bezierSpeedMultiplier * lerpDelay;

            currentTime += currentSpeed;

            // Past the end of the spline, motion stops and later frames skip both movement
            // branches; the return also skips this frame's alpha update.
            if (currentTime >= 1f) {
                isMoving = false;
                return;
            } else {
                // A waypoint only counts as reached when the spline maps the current time to that
                // same object, so waypoints are taken in chain order.
                CamIntroPos foundCamIntroPos = myFuckingSpline.GetCamIntroPos(currentTime);

                if (foundCamIntroPos != null && foundCamIntroPos == targetIntroPos) {

                    if (targetIntroPos.triggerObject1) { object1TargetAlpha = 1f; }
                    if (targetIntroPos.triggerObject2) { object2TargetAlpha = 1f; }
                    if (targetIntroPos.triggerObject3) { object3TargetAlpha = 1f; }
                    if (targetIntroPos.triggerObject4) { object4targetAlpha = 1f; }

                    // Hide flags come after show flags, so a waypoint setting both leaves the
                    // object hidden.
                    if (targetIntroPos.unTriggerObject1) { object1TargetAlpha = 0f; }
                    if (targetIntroPos.unTriggerObject2) { object2TargetAlpha = 0f; }
                    if (targetIntroPos.unTriggerObject3) { object3TargetAlpha = 0f; }
                    if (targetIntroPos.unTriggerObject4) { object4targetAlpha = 0f; }

                    lastIntroPos = targetIntroPos;
                    targetIntroPos = targetIntroPos.nextPos;

                    // A jump skips one whole curve: with 4 curves, time advances by 0.25, and the
                    // camera snaps to the new target.
                    if (lastIntroPos.jumpToNext) {

                        currentTime += 1f / myFuckingSpline.CurveCount;

                        transform.position = trackingPoint = targetIntroPos.transform.position;

                        transform.rotation = trackingRotation = targetIntroPos.transform.rotation;


                    }

                }

                trackingPoint = myFuckingSpline.GetPoint(currentTime);

                // Rotation progress is distance from the last waypoint over the waypoint gap: 5
                // units along a 20-unit gap gives 0.25. Slerp clamps this to 0..1, so overshooting
                // holds the target rotation.
                Vector3 lengthVect = targetIntroPos.transform.position - lastIntroPos.transform.position;

                float distIntro = lengthVect.magnitude;

                // Measured from the transform before it moves this frame.
                float distPos = (transform.position - lastIntroPos.transform.position).magnitude;

                float clampedDist = distPos / distIntro;

                trackingRotation = Quaternion.Slerp(lastIntroPos.transform.rotation, targetIntroPos.transform.rotation, clampedDist);

                transform.position = trackingPoint;

                // The actual rotation eases toward the tracked one, smoothing the turn at each
                // waypoint.
                transform.rotation = Quaternion.Slerp(transform.rotation, trackingRotation, lerpDelay * rotationSpeedMultiplier);
            }
        }

		if (isMoving && myFuckingSpline == null) {

            // A jump puts the tracking point on the waypoint, so the distance check below advances
            // the chain in the same frame.
            if (targetIntroPos.jumpToNext) {

				transform.position = targetIntroPos.transform.position;

				transform.rotation = targetIntroPos.transform.rotation;

                trackingPoint = targetIntroPos.transform.position;

                trackingRotation = targetIntroPos.transform.rotation;

            } else {

                // The step is a fixed distance per second: speed 10 and 0.02 s move the point 0.2
                // units, however far away the waypoint is.
                trackingPoint += (targetIntroPos.transform.position - trackingPoint).normalized * targetIntroPos.speed * physicsDelay;

                trackingRotation = Quaternion.Slerp(transform.rotation, targetIntroPos.transform.rotation, Time.deltaTime * rotationSpeedMultiplier);
					
				// The transform closes a fraction of its gap each frame: speed 10, delay 0.02 and
				// multiplier 1 cover 20% of it.
				transform.position += (trackingPoint - transform.position) * physicsDelay * targetIntroPos.speed * lerpSpeedMultiplier;

				transform.rotation = trackingRotation;
			}

			// targetObject sits on the tracking point, not on the lagging camera.
			targetObject.transform.position = trackingPoint;

			targetObject.transform.rotation = trackingRotation;

			fadeCurrent += (fadeTarget - fadeCurrent) * Time.deltaTime * fadeSpeed;

            // Within triggerDistance of the target, the next waypoint becomes the target and its
            // flags apply at once, unlike the spline branch, which applies the flags of the
            // waypoint just reached; after the last waypoint, motion stops.
            if ((trackingPoint - targetIntroPos.transform.position).magnitude < targetIntroPos.triggerDistance) {
                if (targetIntroPos.nextPos != null) {
                    targetIntroPos = targetIntroPos.nextPos;

                    if (targetIntroPos.triggerObject1) { object1TargetAlpha = 1f; }
                    if (targetIntroPos.triggerObject2) { object2TargetAlpha = 1f; }
                    if (targetIntroPos.triggerObject3) { object3TargetAlpha = 1f; }
                    if (targetIntroPos.triggerObject4) { object4targetAlpha = 1f; }

                    if (targetIntroPos.unTriggerObject1) { object1TargetAlpha = 0f; }
                    if (targetIntroPos.unTriggerObject2) { object2TargetAlpha = 0f; }
                    if (targetIntroPos.unTriggerObject3) { object3TargetAlpha = 0f; }
                    if (targetIntroPos.unTriggerObject4) { object4targetAlpha = 0f; }
                } else {
                    isMoving = false;
                }
            }
        }

		// Fading out runs four times faster than fading in, because a target below the current
		// alpha picks the 4 multiplier.
		float fade1Speed = (object1TargetAlpha < object1Alpha) ? 4 : 1;
		float fade2Speed = (object2TargetAlpha < object2Alpha) ? 4 : 1;
		float fade3Speed = (object3TargetAlpha < object3Alpha) ? 4 : 1;
		float fade4Speed = (object4targetAlpha < object4Alpha) ? 4 : 1;

		// Each alpha eases toward its target: with fadeSpeed 0.5, multiplier 4, a 0.02 s frame and
		// alpha 1 heading to 0, the alpha drops by 0.04.
		object1Alpha += (object1TargetAlpha - object1Alpha) * Time.deltaTime * fadeSpeed * fade1Speed;
		object2Alpha += (object2TargetAlpha - object2Alpha) * Time.deltaTime * fadeSpeed * fade2Speed;
		object3Alpha += (object3TargetAlpha - object3Alpha) * Time.deltaTime * fadeSpeed * fade3Speed;
		object4Alpha += (object4targetAlpha - object4Alpha) * Time.deltaTime * fadeSpeed * fade4Speed;

		// Unassigned materials are skipped; only alpha varies, the colour stays white.
		if (fade1) { fade1.SetColor("_Color", new Color(1f, 1f, 1f, object1Alpha)); }
		if (fade2) { fade2.SetColor("_Color", new Color(1f, 1f, 1f, object2Alpha)); }
		if (fade3) { fade3.SetColor("_Color", new Color(1f, 1f, 1f, object3Alpha)); }
		if (fade4) { fade4.SetColor("_Color", new Color(1f, 1f, 1f, object4Alpha)); }

		// Hiding below 0.02 and showing above 0.01 use different thresholds, so an alpha settling
		// between them leaves the active state unchanged and the object does not flicker.
		if (triggerObject1 != null) {
			if (object1Alpha < 0.02f && triggerObject1.gameObject.activeSelf) {
				triggerObject1.gameObject.SetActive(false);
			}

			if (object1Alpha > 0.01f && !triggerObject1.gameObject.activeSelf) {
				triggerObject1.gameObject.SetActive(true);
			}
		}
		
		if (triggerObject2 != null) {
			if (object2Alpha < 0.02f && triggerObject2.gameObject.activeSelf) {
				triggerObject2.gameObject.SetActive(false);
			}
			
			if (object2Alpha > 0.01f && !triggerObject2.gameObject.activeSelf) {
				triggerObject2.gameObject.SetActive(true);
			}
		}
		
		if (triggerObject3 != null) {
			if (object3Alpha < 0.02f && triggerObject3.gameObject.activeSelf) {
				triggerObject3.gameObject.SetActive(false);
			}
			
			if (object3Alpha > 0.01f && !triggerObject3.gameObject.activeSelf) {
				triggerObject3.gameObject.SetActive(true);
			}
		}
		
		
		// The fourth object follows the same rules, driven by object4targetAlpha through
		// object4Alpha.
		if (triggerObject4 != null){
			
			if (object4Alpha < 0.02f && triggerObject4.gameObject.activeSelf) {
				triggerObject4.gameObject.SetActive(false);
			}
			
			if (object4Alpha > 0.01f && !triggerObject4.gameObject.activeSelf){
				triggerObject4.gameObject.SetActive(true);
			}
		}


	}
}
