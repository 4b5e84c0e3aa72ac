/*
 * Drives the player car with simulated touches on the on-screen pads and checks what the control
 * component reads from them, how the car and the chase camera then move, and how the brake, map
 * and centre pads respond. At turns fractions of a pad's pixel rectangle into a touch, so 0.5,
 * 0.95 is the middle of the left pad, 95% of the way along its height. Line builds straight curves
 * whose output is slope times input. The first and third tests start the game normally. The second
 * builds the scene itself so it can swap the curves before the first frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
	/// <summary>
	/// Places the touch at the given fractions of the pad's pixelInset: fx 0.5 on a rect at x 100
	/// with width 200 gives x 200. The finger id lets two touches be held at once.
	/// </summary>
	static Touch At(GameObject pad, float fx, float fy, int finger, TouchPhase phase)
	{
		Rect r = pad.GetComponent<GUITexture>().pixelInset;
		return new Touch { fingerId = finger, position = new Vector2(r.x + r.width * fx, r.y + r.height * fy), phase = phase };
	}

	/// <summary>
	/// Both keys have the same value and tangent, so the curve is the straight line atOne × t:
	/// Line(0.5) maps 0.9 to 0.45.
	/// </summary>
	static AnimationCurve Line(float atOne)
	{
		return new AnimationCurve(new Keyframe(0f, 0f, atOne, atOne), new Keyframe(1f, atOne, atOne, atOne));
	}

	[Fact]
	public void PadsThrottleSteerAndBrakeTheCar()
	{
		StartGame();
		CarControl control = scene.Player.GetComponent<CarControl>();
		CarPhysics car = scene.Player.GetComponent<CarPhysics>();
		Transform player = scene.Player.transform;
		Vector3 start = player.position;

		// After two seconds of this hold, the test expects motorInput 0.9, no brake and a car
		// Speed above 10.
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		Assert.Equal(RaceStep.Playing, Config.Step);
		Host.RunFor(2f);
		Assert.Equal(0.9f, control.motorInput, 2);
		Assert.Equal(0f, control.brakeInput);
		Assert.True(car.Speed > 10f);

		float heading = player.eulerAngles.y;
		// Both touches are resent because each SetTouches call gives the whole set. Finger 1 stays
		// still to keep the throttle while finger 2 presses the right pad at 0.9. That reads as
		// steer 0.7 and must turn the car more than 10 degrees in a second.
		Host.SetTouches(At(scene.LeftPad, 0.5f, 0.95f, 1, TouchPhase.Stationary), At(scene.RightPad, 0.9f, 0.5f, 2, TouchPhase.Began));
		Host.RunFor(1f);
		Assert.Equal(0.7f, control.steerInput, 3);
		Assert.True(Mathf.DeltaAngle(heading, player.eulerAngles.y) > 10f);

		// Finger 2 is left out and finger 1 moves to the bottom of the left pad, so within one
		// frame steering drops to 0 and the brake goes to full.
		Host.SetTouches(At(scene.LeftPad, 0.5f, 0.05f, 1, TouchPhase.Moved));
		Host.Frame();
		Assert.Equal(0f, control.steerInput);
		Assert.Equal(1f, control.brakeInput);
		float fast = car.Speed;
		Host.RunFor(0.4f);
		// Braking for 0.4 s must cost more than 5 in Speed but must not stop the car.
		Assert.True(car.Speed < fast - 5f && car.Speed > 0f);
		scene.Release();
		Assert.Equal(0f, control.motorInput);

		// The top speed must cover the speed just sampled. The odometer, in km times 1000, must
		// lie between the straight-line distance and 20% more, because the path curved.
		Assert.True(Config.MaxSpeed >= fast);
		float driven = Config.DistanceKM * 1000f, straight = Vector3.Distance(start, player.position);
		Assert.InRange(driven, straight, straight * 1.2f);

		// The camera must sit 10 to 14 units behind the car on the ground plane and face the same
		// way. A dot product above 0.9 allows about 26 degrees off the car's forward.
		Vector3 cam = scene.MainCamera.transform.position, back = player.position - cam;
		back.y = 0f;
		Assert.InRange(back.magnitude, 10f, 14f);
		Assert.True(Vector3.Dot(back.normalized, player.forward) > 0.9f);
	}

	[Fact]
	public void EachPadModeSteersThroughItsCurve()
	{
		// Built without StartGame so the curves are replaced before the first frame reads them.
		scene = GameScene.Build();
		ControlSettings curves = scene.MainCamera.GetComponent<ControlSettings>();
		curves.TURN_CURVE_STICK = Line(0.2f);
		curves.TURN_CURVE_WHEEL = Line(0.4f);
		curves.TURN_CURVE_TILT = Line(0.6f);
		curves.FORWARD_CURVE = Line(0.5f);
		Host.Frame();
		CarControl control = scene.Player.GetComponent<CarControl>();
		PauseGui pause = scene.PauseBox.GetComponent<PauseGui>();

		scene.Hold(scene.RightPad, 0.9f, 0.5f);
		Assert.Equal(0f, control.steerInput);
		scene.Release();
		scene.Hold(scene.LeftPad, 0.5f, 0.95f);
		// The 0.9 that the first test reads at this height, through the 0.5 line, gives the 0.45
		// expected after one frame.
		Assert.Equal(1f, control.brakeInput);
		Host.Frame();
		Assert.Equal(0.45f, control.motorInput, 3);
		scene.Release();

		// On the 0.2 stick line, the right pad at 0.1 mirrors the first test's 0.7 to -0.7 and
		// gives -0.14. The -0.5 tilt set here is also what gyro mode reads further down.
		Host.SetTilt(new Vector3(-0.5f, 0f, 0f));
		scene.Hold(scene.RightPad, 0.1f, 0.5f);
		Assert.Equal(-0.14f, control.steerInput, 3);
		scene.Release();
		Assert.Equal(0f, control.steerInput);

		// The expected values fit steering by the angle the finger has turned around the wheel
		// centre since it began, 40 pixels out. A quarter turn clockwise reads 0.28 = 0.4 × 0.7,
		// and 45 degrees counter-clockwise of the start reads -0.14 = 0.4 × -0.35.
		pause.onClick_ControlWheel();
		Host.Frame();
		Assert.Equal(0f, control.steerInput);
		Rect w = scene.SteerPad.GetComponent<GUITexture>().pixelInset;
		Vector2 c = new Vector2(w.x + w.width / 2f, w.y + w.height / 2f);
		Host.SetTouches(new Touch { fingerId = 3, position = c + new Vector2(40f, 0f), phase = TouchPhase.Began });
		Host.Frame();
		Host.SetTouches(new Touch { fingerId = 3, position = c + new Vector2(0f, -40f), phase = TouchPhase.Moved });
		Host.Frame();
		Assert.Equal(0.28f, control.steerInput, 3);
		Host.SetTouches(new Touch { fingerId = 3, position = c + new Vector2(40f, 40f), phase = TouchPhase.Moved });
		Host.Frame();
		Assert.Equal(-0.14f, control.steerInput, 3);
		scene.Release();
		Assert.Equal(0f, control.steerInput);

		// Gyro mode steers from tilt without any touch. On the 0.6 line, x tilt -0.5 gives -0.42
		// and 0.25 gives 0.21, which fits 1.4 × x before the curve.
		pause.onClick_ControlGyro();
		Host.Frame();
		Assert.Equal(-0.42f, control.steerInput, 3);
		Host.SetTilt(new Vector3(0.25f, 0f, 0f));
		Host.Frame();
		Assert.Equal(0.21f, control.steerInput, 3);
	}

	[Fact]
	public void BrakeButtonMapButtonAndCentrePad()
	{
		StartGame();
		GyroManage gyro = scene.Player.GetComponent<GyroManage>();
		AudioSource siren = gyro.audioSiren.GetComponent<AudioSource>();
		// The button's texture name shows its state: break0 off, break1 on.
		GUITexture brake = scene.BreakButton.GetComponent<GUITexture>();
		Assert.Equal("break0", brake.texture.name);

		// Each press toggles the siren and both lights. They stay on after the first release and
		// go off at the second press.
		scene.Hold(scene.BreakButton, 0.5f, 0.5f);
		Host.Frame();
		Assert.True(gyro.isActive && siren.isPlaying && gyro.gyro1.GetComponent<Light>().enabled && gyro.gyro2.GetComponent<Light>().enabled);
		Assert.Equal("break1", brake.texture.name);
		scene.Release();
		scene.Hold(scene.BreakButton, 0.5f, 0.5f);
		scene.Release();
		Assert.False(gyro.isActive || siren.isPlaying || gyro.gyro1.GetComponent<Light>().enabled);
		Assert.Equal("break0", brake.texture.name);

		// While a touch lies inside the map button, the map is drawn Screen.height wide instead of
		// button-wide; on release it shrinks back.
		Texture map = new Texture2D(4, 4);
		scene.MapButton.GetComponent<MapGui>().mapTexture = map;
		Rect button = scene.MapButton.GetComponent<GuiButtonRect>().myRect;
		Host.Frame();
		Assert.Equal(button.width, Host.Drawn.Single(d => d.texture == map).position.width, 2);
		Host.SetTouches(new Touch { fingerId = 4, position = new Vector2(button.x + button.width / 2f, button.y + button.height / 2f), phase = TouchPhase.Began });
		Host.Frame();
		Assert.Equal(Screen.height, Host.Drawn.Single(d => d.texture == map).position.width, 2);
		scene.Release();
		Assert.Equal(button.width, Host.Drawn.Single(d => d.texture == map).position.width, 2);

		Transform cam = scene.MainCamera.transform;
		float carYaw = scene.Player.transform.eulerAngles.y;
		// Dragging a quarter of the screen width across the centre pad swings the camera 40 to
		// 45.1 degrees off the car's heading within 1.5 s. After release it returns to within a
		// degree in 2 s.
		scene.Hold(scene.CenterPad, 0.5f, 0.5f);
		Touch drag = Input.GetTouch(0);
		drag.position += new Vector2(Screen.width / 4f, 0f);
		drag.phase = TouchPhase.Moved;
		Host.SetTouches(drag);
		Host.RunFor(1.5f);
		Assert.InRange(Mathf.DeltaAngle(carYaw, cam.eulerAngles.y), 40f, 45.1f);
		scene.Release();
		Host.RunFor(2f);
		Assert.InRange(Mathf.DeltaAngle(carYaw, cam.eulerAngles.y), -1f, 1f);
	}
}
