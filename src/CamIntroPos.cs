/*
 * Per-waypoint settings for the intro camera path: speed, trigger distance, jump flag and which of
 * four objects to show or hide, linked by nextPos.
 */
using UnityEngine;

public class CamIntroPos : MonoBehaviour {

	public float speed = 0.5f;
	public float fieldOfView 		= 60;
	public float triggerDistance 	= 16;

	public bool jumpToNext;

	public bool fadeToNext;
	public bool unfade;

	public bool triggerObject1;
	public bool triggerObject2;
	public bool triggerObject3;
	public bool triggerObject4;

	public bool unTriggerObject1;
	public bool unTriggerObject2;
	public bool unTriggerObject3;
	public bool unTriggerObject4;

	public CamIntroPos nextPos;
}
