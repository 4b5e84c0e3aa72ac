/*
 * Turns input values into CarControl motor, brake and steer inputs, shaped by response curves
 * copied from ControlSettings. StartMe must run before any other method, because it looks up every
 * component and curve, and it leaves the car braked. The first nonzero throttle while waiting
 * moves Config.Step to Playing. Camera, map and siren buttons work while waiting or playing, but
 * driving inputs work only while playing.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour {
    private CameraMove    myCameraMove;
	private ManageGUI myGui;
	private MapGui myMap;
	
	/// <summary>
	/// The full brake value, used for holds and for reversals.
	/// </summary>
	private float breakForce = 1f;
	private CarControl m_CarControl;
	private CarPhysics myCar;
	/// <summary>
	/// After a hold, the first playing Forward call clears this flag without releasing the brake,
	/// and the next call releases it.
	/// </summary>
	private bool isBreaking;
	
	private AnimationCurve TURN_CURVE_STICK;
	private AnimationCurve TURN_CURVE_WHEEL;
	private AnimationCurve TURN_CURVE_TILT;
	private AnimationCurve FORWARD_CURVE;
	
	private GyroManage myGyrophare;

	public void StartMe () {
		m_CarControl = base.GetComponent(typeof(CarControl)) as CarControl;
		myCar=base.GetComponent(typeof(CarPhysics))as CarPhysics;
		myGyrophare=base.GetComponent(typeof(GyroManage))as GyroManage;
		myCameraMove=GameObject.Find("Main Camera").GetComponent(typeof(CameraMove)) as CameraMove;
		myGui=GameObject.Find("GuiControl").GetComponent(typeof(ManageGUI)) as ManageGUI;
		myMap=GameObject.Find("MapButton").GetComponent<MapGui>();
		ControlSettings myControl=GameObject.Find("Main Camera").GetComponent(typeof(ControlSettings)) as ControlSettings;
		TURN_CURVE_STICK=myControl.TURN_CURVE_STICK;
		TURN_CURVE_WHEEL=myControl.TURN_CURVE_WHEEL;
		TURN_CURVE_TILT=myControl.TURN_CURVE_TILT;
		FORWARD_CURVE=myControl.FORWARD_CURVE;
		isBreaking=true;
		m_CarControl.brakeInput= breakForce;
	}

	public void Forward(float force) {	
		if(Config.Step!=RaceStep.Playing){
			if(Config.Step==RaceStep.WaitPlayer && force!=0f){
				Config.Step=RaceStep.Playing;
				isBreaking=false;
				
				m_CarControl.brakeInput=breakForce;
				return;
			}
			return;
		}
		// The curve is applied to the magnitude and the sign is restored, so -0.5 becomes
		// -curve(0.5).
		float a=FORWARD_CURVE.Evaluate(Mathf.Abs(force)) * Mathf.Sign(force);
		
		// Pushing against the current motion at a speed above 1 brakes rather than only reversing
		// the motor.
		if(Mathf.Abs(a)>0.01f && Mathf.Abs(myCar.Speed)>1 &&  Mathf.Sign(myCar.Speed)!=Mathf.Sign(a)){
			m_CarControl.brakeInput=breakForce;
		}else if(isBreaking){
			isBreaking=false;
		}else if (!isBreaking){
			m_CarControl.brakeInput=0.0f;
		}
		
		m_CarControl.motorInput=a;

	}

	public void Turn(float force ) {
		if(Config.Step!=RaceStep.Playing)return;
		float a;
		// PadMode 1 uses the stick curve and 2 the wheel curve; any other value uses the tilt
		// curve.
		if(Config.PadMode==1){
			a= TURN_CURVE_STICK.Evaluate( Mathf.Abs(force)) * Mathf.Sign(force);
		}else if (Config.PadMode==2){
			a= TURN_CURVE_WHEEL.Evaluate( Mathf.Abs(force)) * Mathf.Sign(force);
		}else{
			a= TURN_CURVE_TILT.Evaluate( Mathf.Abs(force)) * Mathf.Sign(force);
		}
		a*=0.7f; // force max border +-0.7 with the curge ---- force max inner +-0.4 with the curge ---- force max inner +-0.35 whitout the curge
		m_CarControl.steerInput= a;
	}
	
	public void ResetView (bool b){
		if(Config.Step!=RaceStep.Playing && Config.Step!=RaceStep.WaitPlayer)return;
		myCameraMove.setResetView(b);
	}
	public void ShowMap (bool b){
		if(Config.Step!=RaceStep.Playing && Config.Step!=RaceStep.WaitPlayer){
			myMap.wholemapHide();
			return;
		}
		if(b)myMap.wholemapShow();
		else myMap.wholemapHide();
	}
	
	public void RotateView (float x, float y){
		if(Config.Step!=RaceStep.Playing && Config.Step!=RaceStep.WaitPlayer)return;
		myCameraMove.setRotate(new Vector3(x,y,0));
	}

	public void Action (){
		if(Config.Step!=RaceStep.Playing && Config.Step!=RaceStep.WaitPlayer)return;
	}
	
	public void Breaks (){
		if(Config.Step!=RaceStep.Playing && Config.Step!=RaceStep.WaitPlayer)return;
		// The GUI brake texture gets the inverse of SetGyro's result.
		bool b=myGyrophare.SetGyro();
		myGui.RefreshBreakTexture(!b);
	}
	

	
	public void Reset (bool turn){
		m_CarControl.motorInput= 0;
		// Steers at 0.6 in a random direction when turn is set.
		if(turn)m_CarControl.steerInput= Utils.nbRandomSens()*0.6f;
		else m_CarControl.steerInput= 0;
		m_CarControl.brakeInput=0.5f;
		// Holds the car braked until the next playing Forward calls release it.
		isBreaking=true;
		m_CarControl.brakeInput= breakForce;
		myGyrophare.SetForceGyro(false);
		myGui.RefreshBreakTexture(true);
	}
}
