/*
 * Controls scene detail. On awake it turns pixel lights off and destroys every object listed in
 * allGameObject, and the two quality methods switch the main camera's rendering path.
 */
using UnityEngine;

public class DetailShow : MonoBehaviour {

	public GameObject[] allGameObject ;
	Terrain myTerrain ;
	Transform watterEffect ;
	
	GameObject myOmbre ;
	GameObject myTerrainObj ;
	
	Transform lightEffect ;
	Ombre myOmbreScript ;
	
	void Awake () 
	{
		QualitySettings.pixelLightCount = 0 ;
		hideDetail();
	}

	public void hideDetail()
	{
		foreach (GameObject myGameObject in allGameObject)
		{
			// Objects are destroyed rather than hidden, so calling this again has nothing to
			// restore.
			Destroy (myGameObject);
		}
	}

	public void setLowQuality() 
	{
		// Both quality levels set pixelLightCount to 0 and differ only in rendering path.
		QualitySettings.pixelLightCount = 0 ;
		Camera.main.renderingPath = RenderingPath.VertexLit;
	}

	public void setHighQuality() 
	{
		QualitySettings.pixelLightCount = 0 ;
		Camera.main.renderingPath = RenderingPath.Forward;
	}
}
