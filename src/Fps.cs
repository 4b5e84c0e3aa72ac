/*
 * Counts frames per second and switches Config.LOW_FPS, and possibly VERY_LOW_FPS, based on the
 * count. In debug mode it also draws the last count and the race steps.
 */
using UnityEngine;

public class Fps : MonoBehaviour {


	private float lastTime;
	private int nbFPS = 0 ;
	private int currentFPS = 0;

	private int countLowFps ;

	void Start () {
		
		countLowFps = 0 ;
		lastTime = Time.time;
		nbFPS = 0 ;

	}
	
	void Update () {
	
		// Each time a full second has passed, the frame count for that second is checked.
		if (Time.time - lastTime >= 1.0f)
		{
				// Low mode is only cleared when forceLOWFPS is off. Each second at or above
				// constLowFps1 adds to the counter, and its fourth such increment clears the flag.
				if ( Config.LOW_FPS && currentFPS >= Config.constLowFps1 && ! Config.forceLOWFPS )
				{
					countLowFps ++ ;
					if ( countLowFps > 3 )
					{
						countLowFps = 0 ;
						Config.LOW_FPS = false;
					}
				}
				else if ( ! Config.LOW_FPS && currentFPS < Config.constLowFps1 )
				{
					 
					// The same counter, which is not reset by other seconds, drives the switch
					// into low mode. VERY_LOW_FPS is also set when that second's count is at or
					// below constLowFps2.
					countLowFps ++ ;

					if ( countLowFps > 3 )
					{
						countLowFps = 0 ;
						if ( currentFPS <= Config.constLowFps2 )
							Config.VERY_LOW_FPS = true;
						Config.LOW_FPS = true;
					}
				}

			lastTime = Time.time;
			// nbFPS keeps the last full second's count for display. The frame that closes a second
			// is not itself counted.
			nbFPS = currentFPS;
			currentFPS = 0 ;
		}
		else
		{
			currentFPS ++ ;
		}
	}
	
	
	void OnGUI()
	{
		// The overlay is drawn only when Config.DEBUG is set.
		if (! Config.DEBUG) return;

		GUI.skin = Config.guiskin ;
		GUI.skin.GetStyle("Label").fontSize = Mathf.RoundToInt( 10 * Config.WidthRatio);
		
		GUI.Box(new Rect( Screen.width - 160 *  Config.WidthRatio  ,
		                 Screen.height - 25 * Config.HeightRatio,
		                 160 * Config.WidthRatio,
		                 25 * Config.HeightRatio)
		        , "");
				
		GUI.Label(new Rect( Screen.width  - 160 *  Config.WidthRatio  ,
		                    Screen.height - 25 * Config.HeightRatio,
		                    160 * Config.WidthRatio,
		                    25 * Config.HeightRatio)
		          , "LowFps : " + Config.LOW_FPS + " - " + nbFPS , "Label");
	
		
		GUI.Label(new Rect( Screen.width  - 160 *  Config.WidthRatio  ,
		                    Screen.height - 45 * Config.HeightRatio,
		                    160 * Config.WidthRatio,
		                    25 * Config.HeightRatio)
		          , "Step : "+ Config.Step + " - MStep : "+ Config.MissionStep, "Label");
	}

}
