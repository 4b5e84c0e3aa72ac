/*
 * Tracks the car's signed forward speed each frame, adds the distance travelled to the shared
 * Config totals, and records the top speed. It also handles a fall into water by spinning and
 * splashing the car, setting the failure text on the Write component and reporting the loss to
 * ManageMission. Awake must run first, because it caches the components that FailedWater needs.
 */
using UnityEngine;

public class CarPhysics : MonoBehaviour {

	private Rigidbody thisRigidbody;
	private Transform thisTransform;
	public Transform heliSplash;
	public float Speed = 0.0f ;

	public CarControl m_CarControl;
	private Write myWrite;
	private ManageMission manageMission ;

	public Material bodyColor;



	void Awake() {
		thisRigidbody = rigidbody;
		thisTransform = transform;
		m_CarControl = GetComponent(typeof(CarControl)) as CarControl;

		myWrite = GameObject.Find ("Main Camera" ).GetComponent (typeof(Write)) as Write ;
		manageMission = GameObject.Find ("Missions" ).GetComponent< ManageMission >() ;

		bodyColor.color = Config.COLORCAR;


	}

	void Update () 
	{
		// Dotting velocity with the forward axis gives a signed speed, so the value is negative
		// while reversing and near zero while sliding sideways.
		Speed = Vector3.Dot (thisRigidbody.velocity, thisTransform.forward);
		// The absolute speed times the frame time gives units travelled, and dividing by 1000
		// gives km: 20 units/s over 0.5 s adds 0.01.
		Config.DistanceKM += Mathf.Abs (Speed) * Time.deltaTime / 1000f;
		
		// The top speed is only recorded while MissionStep is 0.
		if (Speed > Config.MaxSpeed && Config.MissionStep == 0)
			Config.MaxSpeed = Speed;
	}

	public void FailedWater()
	{
		thisRigidbody.AddRelativeTorque(new Vector3(300.0f, 200 * Utils.nbRandomSens(), 200 * Utils.nbRandomSens()), ForceMode.Impulse);
		Instantiate(heliSplash, thisTransform.position, thisTransform.rotation);

		myWrite.hasFailedExplication = true ;
		myWrite.failedExplication = "Don't fall in the water !" ;

		manageMission.LostMission();
	}

}
