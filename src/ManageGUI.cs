/*
 * Lays out the on-screen touch controls once, in Awake, from the screen ratios and device flags in
 * Config, then draws the pause button in OnGUI. Awake scales the design sizes by Config.WidthRatio
 * and HeightRatio, caps them on tablets and mini tablets with DPI-based limits, and replaces them
 * outright for Config.Mini. It then finds each control by name, sets its pixelInset or rect and
 * calls its StartMe, mirroring horizontal positions when Config.leftHand is set, and finally
 * starts PlayerMove on the Player object. RefreshBreakTexture swaps the brake image, and the pause
 * button hands clicks to PauseGui.
 */
using UnityEngine;

public class ManageGUI : MonoBehaviour
{

		public GUITexture guiSteerPad;
		public GuiSteerWheel padSteerPad;
		public GUITexture guiLeftPad;
		public GuiPadVertical padLeftPad;
		public GUITexture guiRightPad;
		public GuiPadHorizontale padRightPad;
		public GUITexture guiCenterPad;
		public GuiPad padCenterPad;
		public Rect rectPause;
		public Rect rectCam;
		public GuiButton buttonBreak;
		public GUITexture guiBreak;
		public GuiButtonRect buttonMap;
		public MapGui myMap;
	
		public float size_Pad = 208f;	//Taille Pad (joystick) en pixels
		public float size_OneBTX = 80f;	//Taille bouton Carre en pixels
		public float size_CameraX = 48f;	//Taille bouton Carre en pixels
		public float size_FireX = 150.0f;	//Taille bouton FIRE en pixels
		public float size_FireY = 70.0f;	//Taille bouton FIRE en pixels
		public float pad_8 = 8.0f;
		public float padY_8 = 8.0f;
		public float pad_16 = 16.0f;
		public float pad_20 = 20.0f;
		public float pad_32 = 32.0f;
		public float pad_40 = 40.0f;
		private Texture2D  Break0 ;
		private Texture2D  Break1 ;
	
		public float posXTool;
		public float  posYTool ;
		public float  size_ToolX ;
		public float  size_GearY ;
		
		private PauseGui pauseMenu;

		private PlayerMove myMove;
		private bool initGui;

		private void Awake ()
		{
		float modBh = 0f;
		
		// Both brake images are loaded from Resources once here; RefreshBreakTexture only swaps
		// between them.
		Break0 = (Texture2D)Resources.Load ("img/break0");
		Break1 = (Texture2D)Resources.Load ("img/break1");
			
		float _widthRatio = Config.WidthRatio;
		float _heightRatio = Config.HeightRatio;
			
		// Pixel sizes are design values times the screen ratio; for example, WidthRatio 1.5 makes
		// the pad 297 px.
		size_Pad = 198f * _widthRatio;	//Taille Pad (joystick) en pixels
		size_OneBTX = 80f * _widthRatio;	//Taille bouton Carre en pixels
		size_CameraX = 60f * _widthRatio;	//Taille bouton Carre en pixels
		size_FireX = 150.0f * _widthRatio;	//Taille bouton FIRE en pixels
		size_FireY = 70.0f * _heightRatio;	//Taille bouton FIRE en pixels
		pad_8 = 8.0f * _widthRatio;
		padY_8 = 8.0f * _heightRatio;
		pad_16 = 16.0f * _heightRatio;
		pad_20 = 20.0f * _heightRatio;
		pad_32 = 32.0f * _widthRatio;
		pad_40 = 40.0f * _widthRatio;
			
			// On tablets a DPI-based ratio is used only as an upper bound through Mathf.Min, so
			// the screen-ratio size is kept unless it is larger; for example, 328 DPI gives a
			// ratio of 3.2 and a pad cap of 480 px.
			if (Config.Tablette) {
				
				_widthRatio = 1.6f * Config.screenDPI / 164f;
				_heightRatio = 1.6f * Config.screenDPI / 164f;				
				
				size_Pad = Mathf.Min (size_Pad, 150f * _widthRatio);	//Taille Pad (joystick) en pixels
				size_OneBTX = Mathf.Min (size_OneBTX, 71f * _widthRatio);	//Taille bouton Carre en pixels
				size_CameraX = Mathf.Min (size_CameraX, 50f * _widthRatio);	//Taille bouton Carre en pixels
				size_FireX = Mathf.Min (size_FireX, 130.0f * _widthRatio);	//Taille bouton FIRE en pixels
				size_FireY = Mathf.Min (size_FireY, 61f * _heightRatio);	//Taille bouton FIRE en pixels
				pad_8 = Mathf.Min (pad_8, 8.0f * _widthRatio);
				pad_16 = Mathf.Min (pad_16, 16.0f * _heightRatio);
				pad_20 = Mathf.Min (pad_20, 20.0f * _heightRatio);
				pad_32 = Mathf.Min (pad_32, 32.0f * _widthRatio);
				pad_40 = Mathf.Min (pad_40, 40.0f * _widthRatio);
			} 
			
			// Same capping with a divisor of 306 and larger limits; if both tablet flags are set,
			// this cap is applied on top of the first.
			if (Config.MiniTablette) {
				
				_widthRatio = 1.6f * Config.screenDPI / 306f;
				_heightRatio = 1.6f * Config.screenDPI / 306f;				
				
				size_Pad = Mathf.Min (size_Pad, 192f * _widthRatio);	//Taille Pad (joystick) en pixels
				size_OneBTX = Mathf.Min (size_OneBTX, 80f * _widthRatio);	//Taille bouton Carre en pixels
				size_CameraX = Mathf.Min (size_CameraX, 60.0f * _widthRatio);	//Taille bouton Carre en pixels
				size_FireX = Mathf.Min (size_FireX, 150.0f * _widthRatio);	//Taille bouton FIRE en pixels
				size_FireY = Mathf.Min (size_FireY, 70.0f * _heightRatio);	//Taille bouton FIRE en pixels
				pad_8 = Mathf.Min (pad_8, 8.0f * _widthRatio);
				padY_8 = Mathf.Min (padY_8, 8.0f * _heightRatio);
				pad_16 = Mathf.Min (pad_16, 16.0f * _heightRatio);
				pad_20 = Mathf.Min (pad_20, 20.0f * _heightRatio);
				pad_32 = Mathf.Min (pad_32, 32.0f * _widthRatio);
				pad_40 = Mathf.Min (pad_40, 40.0f * _widthRatio);
			}  
			
			// Every size is replaced rather than capped; the multiplier is whatever _widthRatio
			// holds here, which is the DPI ratio if a tablet flag was also set.
			if (Config.Mini) {
				
				_widthRatio = 1f * _widthRatio;
				_heightRatio = 1f * _heightRatio;				

				size_Pad = 204f * _widthRatio;	//Taille Pad (joystick) en pixels
				size_OneBTX = 80f * _widthRatio;	//Taille bouton Carre en pixels
				size_CameraX = 60f * _widthRatio;	//Taille bouton Carre en pixels
				size_FireX = 165f * _widthRatio;	//Taille bouton FIRE en pixels
				size_FireY = 77f * _heightRatio;	//Taille bouton FIRE en pixels
				pad_8 = 8.0f * _widthRatio;
				pad_16 = 15f * _heightRatio;
				pad_20 = 18f * _heightRatio;
				pad_32 = 20f * _widthRatio;
				pad_40 = 38f * _widthRatio;
			}
	
			// The vertical and horizontal pads share a strip 1.4 pad sizes long and a third of
			// that thick; for example, pad 198 gives 277.2 by 92.4.
			float sizeSteerWDTH31 = size_Pad * 1.40f;	//Taille sqeuence 3 pixels  DU HAUT
			float sizeSteerWDTH3 = sizeSteerWDTH31 / 3f;	//Taille sqeuence 3 pixels
	
			// Each lookup expects an object with exactly this name, carrying the component it is
			// cast to; the texture and the script of a control sit on the same object.
			guiLeftPad = (GUITexture)GameObject.Find ("LeftPad").GetComponent (typeof(GUITexture));
			padLeftPad = (GuiPadVertical)GameObject.Find ("LeftPad").GetComponent (typeof(GuiPadVertical));
			guiRightPad = (GUITexture)GameObject.Find ("RightPad").GetComponent (typeof(GUITexture));
			padRightPad = (GuiPadHorizontale)GameObject.Find ("RightPad").GetComponent (typeof(GuiPadHorizontale));
			guiSteerPad = (GUITexture)GameObject.Find ("SteerPad").GetComponent (typeof(GUITexture));
			padSteerPad = (GuiSteerWheel)GameObject.Find ("SteerPad").GetComponent (typeof(GuiSteerWheel));
			buttonBreak = (GuiButton)GameObject.Find ("BreakButton").GetComponent (typeof(GuiButton));
			guiBreak = (GUITexture)GameObject.Find ("BreakButton").GetComponent (typeof(GUITexture));
			guiCenterPad = (GUITexture)GameObject.Find ("CenterPad").GetComponent (typeof(GUITexture));
			padCenterPad = (GuiPad)GameObject.Find ("CenterPad").GetComponent (typeof(GuiPad));
			buttonMap = (GuiButtonRect)GameObject.Find ("MapButton").GetComponent (typeof(GuiButtonRect));
			myMap = (MapGui)GameObject.Find ("MapButton").GetComponent (typeof(MapGui));
			pauseMenu = (PauseGui)GameObject.Find ("PauseBox").GetComponent (typeof(PauseGui));

			// Mid grey with alpha 100/255, about 39 percent opacity, for four controls; the center
			// pad keeps its own color.
			Color _col = new Color (0.5f, 0.5f, 0.5f, 100.0f / 255.0f);

			guiLeftPad.color = _col;
			guiRightPad.color = _col;
			guiSteerPad.color = _col;
			guiBreak.color = _col;

			//positions des element a l'ecran
			float _pz = pad_32 + pad_8;
			// Left-handed mode mirrors each x position by measuring it from Screen.width instead
			// of from the left edge.
			if (Config.leftHand) {
				_pz = Screen.width - sizeSteerWDTH3 - (pad_32 + pad_8);
			}

			// pixelInset y counts from the bottom, so pad_32 keeps the controls just above the
			// bottom edge.
			guiLeftPad.pixelInset = new Rect (_pz, pad_32 + modBh, sizeSteerWDTH3, size_Pad * 1.28F);	//NS QUI MARCHE
			padLeftPad.StartMe ();
			_pz = Screen.width - sizeSteerWDTH31 - pad_32;
			if (Config.leftHand) {
				_pz = pad_32;
			}
			guiRightPad.pixelInset = new Rect (_pz, pad_32 + modBh + pad_8, sizeSteerWDTH31, sizeSteerWDTH3);	//Horizontal
			padRightPad.StartMe ();
			_pz = Screen.width - size_Pad * 1.10f - pad_32;
			if (Config.leftHand) {
				_pz = pad_32;
			}
			guiSteerPad.pixelInset = new Rect (_pz, pad_32 + modBh, size_Pad * 1.10f, size_Pad * 1.10f);
			padSteerPad.StartMe ();

			// The brake sits right of the vertical pad: left margin, pad width, then another
			// pad_32 gap; when mirrored, the same distances and the button width are taken from
			// the right edge.
			_pz = pad_32 + pad_8 + sizeSteerWDTH3 + pad_32;
			if (Config.leftHand) {
				_pz = Screen.width - sizeSteerWDTH3 - pad_32 - pad_8 - pad_32 - size_OneBTX * 1.20f;
			}
			guiBreak.pixelInset = new Rect (_pz, pad_32 + modBh, size_OneBTX * 1.20f, size_OneBTX * 1.20f);
			buttonBreak.StartMe ();

			// The map square is 0.7 pad sizes on a side, placed flush against the largest x and y
			// of the screen.
			float sizeMAP = size_Pad * 0.70f;
			buttonMap.myRect = new Rect (Screen.width - sizeMAP, Screen.height - sizeMAP, sizeMAP, sizeMAP);
			buttonMap.StartMe ();
			myMap.StartMe ();

			// The center pad is inset on both sides by the steer pad width plus 1.5 margins and
			// spans half the screen height, starting at 35 percent of it.
			guiCenterPad.pixelInset = new Rect (size_Pad*1.10f + pad_32 * 1.5f, Screen.height * 0.35f, Screen.width - ((size_Pad*1.10f + pad_32 * 1.5f) * 2), Screen.height / 2f);	//Plein ecran
			padCenterPad.StartMe ();

			// rectPause is drawn with GUI.Button, whose origin is the top-left, so the button sits
			// in that corner; rectCam is placed 1.2 button widths to its right.
			rectPause = new Rect (0, 0, size_CameraX, size_CameraX);
			rectCam = new Rect (size_CameraX * 1.2f, 0, size_CameraX, size_CameraX);
	
			//TOOLS
	
			posXTool = 0;
			size_ToolX = size_OneBTX;
			posYTool = 5.0f * Config.HeightRatio;

			// PlayerMove is started only after every control has been laid out.
			myMove = (PlayerMove)GameObject.Find ("Player").GetComponent (typeof(PlayerMove));
			myMove.StartMe ();

		}

		private void Start ()
		{
		
			// Starts the brake on the break1 image; true selects break0.
			RefreshBreakTexture (false);
		}
	
		public void  RefreshBreakTexture ( bool  onoff  ){
			if (onoff) {
				guiBreak.texture =Break0;
			} else {
				guiBreak.texture =Break1;
			}

		}


		private void OnGUI ()
		{
			GUI.skin = Config.guiskin;
			
			if (!initGui) {
				initGui = true;
			}
			
			// The pause button is drawn only while Config.Step is 0, 1, 3 or 5.
			if (Config.Step != 1 && Config.Step != 5 && Config.Step != 0 && Config.Step != 3) {
				return;
			}
	
	
			// pause et camera
			
			if (GUI.Button (rectPause, "", "PauseBT")) {
				pauseMenu.askForPause ();
			}
		}
}
