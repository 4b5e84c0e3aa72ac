/*
 * Builds a minimap image that marks each mission start. Awake clears a 512x512 texture, and the
 * button projects every StartMission's x and z onto it as a red cross, then writes the result as a
 * PNG.
 */
using UnityEngine;
using System.IO ;

public class GenerateMap : MonoBehaviour {

	private StartMission[] allLevelPositions;

	private float ratioMap2D3D ;
	private Texture2D myMiniMap ;
	private int sizePNG = 512  ;


	void Awake()
	{
		allLevelPositions = GameObject.Find ("Missions").GetComponentsInChildren<StartMission>();

		// 3000 world units span the 512 pixels, with world origin at the image centre.
		ratioMap2D3D = sizePNG / 3000.0f  ; 
		myMiniMap = new Texture2D(sizePNG, sizePNG, TextureFormat.ARGB32, false);

		for ( int x = 0 ; x < sizePNG ; x ++ )
		{
			for ( int y = 0 ; y < sizePNG ; y ++ )
			{
				myMiniMap.SetPixel(x, y, Color.clear);
			}
		}
	}


	void OnGUI()
	{
		if (GUI.Button(new Rect(0, 0, 100 , 50 ), "Generate Map")){

			foreach( StartMission levelPos in allLevelPositions) {
				DrawCross(ProjectionMap( levelPos.transform.position.x ) ,ProjectionMap( levelPos.transform.position.z ) ) ;
			}

			// Apply must run before encoding so the pixel changes are in the texture; the PNG goes
			// to the folder above the data path.
			myMiniMap.Apply();

			// Encode and save texture.
			File.WriteAllBytes(Application.dataPath + "/../Minimap.png",
			                        myMiniMap.EncodeToPNG());
		}
	}

	int ProjectionMap ( float v )
	{
		// For example, x = -750 gives -128 + 256 = 128.
		return Mathf.RoundToInt ( (v * ratioMap2D3D) + sizePNG / 2f ) ;
	}


	/// <summary>
	/// Each arm of the cross is drawn only when it stays inside the image; the centre pixel itself
	/// is not checked.
	/// </summary>
	void DrawCross(int x , int y )
	{
		myMiniMap.SetPixel(x, y, Color.red);

		if ( x > 0 )
			myMiniMap.SetPixel(x - 1, y, Color.red);
		if ( x < sizePNG - 1 ) 
			myMiniMap.SetPixel(x + 1, y, Color.red);
		if ( y > 0 ) 
			myMiniMap.SetPixel( x , y - 1 , Color.red);
		if ( y < sizePNG  - 1 ) 
			myMiniMap.SetPixel(x, y + 1, Color.red);
	}
}
