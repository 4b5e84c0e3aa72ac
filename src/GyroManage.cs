/*
 * Switches a police light set of one or two Gyrophare objects and an optional Siren. It also tells
 * ManageGUI, if a GuiControl object exists, to refresh its brake texture. Start applies the
 * inspector value of isActive.
 */
using UnityEngine;

public class GyroManage : MonoBehaviour {


	public Gyrophare gyro1 ;
	public Gyrophare gyro2 ;
	public Siren audioSiren ;
	private ManageGUI myGui;

	public bool isActive ;

	void Awake()
	{
		// The GUI object is optional; without it no texture is refreshed.
		if ( GameObject.Find ("GuiControl" ) )
			myGui = GameObject.Find ("GuiControl" ).GetComponent (typeof(ManageGUI)) as ManageGUI;
	}

	void Start () 
	{
		SetForceGyro(isActive);
	}

	/// <summary>
	/// Flips the state and returns the new value. Unlike SetForceGyro, it does not refresh the GUI
	/// texture.
	/// </summary>
	public bool SetGyro()
	{
		if ( ! isActive )
		{
			gyro1.SetActive (true);
			if ( gyro2 ) gyro2.SetActive (true);
			if ( audioSiren ) audioSiren.Play( );
		}
		else
		{
			gyro1.SetActive (false);
			if ( gyro2 ) gyro2.SetActive (false);
			if ( audioSiren ) audioSiren.Stop( );
		}
		isActive = ! isActive ;

		return isActive;
	}


	public void SetForceGyro ( bool onoff )
	{
		// The texture is refreshed with the opposite of onoff.
		if ( myGui ) myGui.RefreshBreakTexture( ! onoff );

		gyro1.SetActive(onoff);
		if (gyro2) gyro2.SetActive(onoff);
		if ( audioSiren ) 
		{
			if ( onoff ) audioSiren.Play( );
			else audioSiren.Stop( );
		}
		isActive = onoff ;
	}


	
}
