/*
 * Builds a road mesh from a cubic Bézier between a start and an end point, with lanes, sidewalks,
 * ground edges, barriers, posts, tunnels, supports, side objects and an optional trigger mesh.
 * updateAll runs the stages in a fixed order. updateBezier samples the spine. updateSides turns
 * each sample into offset lines for the bands. generateStrips joins those lines into one
 * left-to-right cross-section per sample. updateMesh stitches neighbouring cross-sections into
 * quads. Roads chain through lastRoad and nextRoad: updateStart and updateEnd copy the shared
 * boundary values across a joint and rebuild that one neighbour without going further.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BralaRa
{
	[ExecuteInEditMode]
	public 	class MCRoad  : MonoBehaviour
	{	

		/// <summary>
		/// When set, ANY_DISABLE makes updateStart, updateEnd, Reset, updateAll, updateBezier,
		/// updateSides, doSideStrip, generateStrips, updateMesh and updateLightmap return at once,
		/// so the road can be edited without rebuilding. The ID methods still run.
		/// </summary>
		public bool DISABLE_UPDATES;
		public bool ANY_DISABLE { get { return DISABLE_UPDATES;}}

		/// <summary>
		/// Position in a linked chain, written by updateIDs. During renumbering, -1 marks a road
		/// that findLowest has visited and getIDFromPrevious has not yet numbered.
		/// </summary>
		public 	int myID=0;

		/// <summary>
		/// Adds an underside to the mesh. With split or double bottom skins it is drawn as two
		/// quads per band instead of one.
		/// </summary>
		public bool addBottom;
		/// <summary>
		/// Closes the first cross-section with a cap quad. It also makes doSideStrip use zero
		/// sidewalk height at the first sample.
		/// </summary>
		public bool addCaps;
		/// <summary>
		/// Same as addCaps for the last drawn cross-section, zeroing the sidewalk height at the
		/// last sample.
		/// </summary>
		public bool addEndCaps;
		
		/// <summary>
		/// Makes Reset lay out the handles only on its first call for this component.
		/// </summary>
		private bool initialSet;

		/// <summary>
		/// When true, updateMesh ends by calling updateLightmap, which only raises
		/// awaitingLightmap.
		/// </summary>
		public bool doLightmap=true;
		public bool showWireframe=true;

		/// <summary>
		/// Passes each band's index modulo UVSlideScale to RoadUVs.setUV, so the texture can step
		/// along the length. While this is on, UVSlideScale must be at least 1, because it is used
		/// as the modulus.
		/// </summary>
		public bool UVSlide=false;
		public int UVSlideScale=1; //how frequently it passes UV mappings, for tiling lengthwise

		/// <summary>
		/// For interior samples, replaces the frame that looks along the spine (and its bank) with
		/// a plain interpolation between startRotation and endRotation at that sample's fraction.
		/// </summary>
		public bool loop_smoothing=true;
		public bool force_end_angle=true; //seems default now...
		/// <summary>
		/// In standalone mode the transform position is the road start and startPos always reads
		/// zero. Otherwise setting startPos pins the transform at the world origin and the start
		/// becomes a free local offset.
		/// </summary>
		public bool standalone_mode=true; //seems default now...
		
		/// <summary>
		/// Side objects made by updateSides, one per placed object and parented to this transform.
		/// They are destroyed and remade when their count changes or any entry has been destroyed.
		/// </summary>
		[HideInInspector]public List<GameObject>myLights=new List<GameObject>();

		/// <summary>
		/// updateAll makes nextRoad copy this road's end into its start and lastRoad copy this
		/// road's start into its end, so both joints follow an edit here.
		/// </summary>
		public MCRoad nextRoad;
		public	MCRoad lastRoad;

		public	string prefix="rd_"; // if this road is part of an array... label for sanity...
		
		/// <summary>
		/// Set by updateStart together with the endPos it saw. The next updateBezier writes that
		/// value back before sampling and clears the flag.
		/// </summary>
		private bool repositionEnd=false;
		private Vector3 repositionEndPosition=Vector3.zero;
		
		/// <summary>
		/// Local spine sample one step before the end, written by updateBezier. exitVector and the
		/// penultimate properties read it.
		/// </summary>
		private Vector3 _penultimatePos=new Vector3(0,0,8);
		
		/// <summary>
		/// One cross-section per spine sample, ordered from the far left edge to the far right
		/// edge. generateStrips builds it and updateMesh reads it.
		/// </summary>
		public List<List<Vector3>> strips=new List<List<Vector3>>();
		public  List<List<Vector3>> trigStrips=new List<List<Vector3>>();
		
		/// <summary>
		/// -1 draws all sections. Otherwise only the first stopShort cross-sections feed the top
		/// surface, the bottom and the caps, so it must not exceed strips.Count. Barrier bands,
		/// barrier caps and triggers still use every section.
		/// </summary>
		public int stopShort=-1;

		public Vector3 testHandle=Vector3.one;
		

		#region transforms positions and rotations
		/// <summary>
		/// Backing value of startPos. It is read only outside standalone mode.
		/// </summary>
		[Header("Position")]
		public Vector3 _startPos=Vector3.zero;
		/// <summary>
		/// Road end in this transform's local space. worldEndPos converts it to and from world
		/// space.
		/// </summary>
		public Vector3 endPos=new Vector3(0,0,20);

		/// <summary>
		/// Bézier control points in local space. updateBezier hands the first to MCRoadBez as an
		/// offset from the start and the second as an offset from the end.
		/// </summary>
		public Vector3 handle1Pos=new Vector3(0,0,6);
		public Vector3 handle2Pos=new Vector3(0,0,14);

		/// <summary>
		/// Stored as three Euler angles rather than as a quaternion: x is slopeEnd, y is turnEnd, z
		/// is bankEnd. The setter passes each one through fixAngle into (-180, 180], so a
		/// quaternion whose y angle is 270 reads back with turnEnd -90.
		/// </summary>
		public Quaternion endRotation
		{
			get { return Quaternion.Euler(new Vector3(slopeEnd,turnEnd,bankEnd)); }
			set{
				slopeEnd=fixAngle(value.eulerAngles.x);
				turnEnd=fixAngle(value.eulerAngles.y);
				bankEnd=fixAngle(value.eulerAngles.z);
				
			}
		}
		/// <summary>
		/// Same Euler storage for the first cross-section. updateStart copies it from
		/// lastRoad.endRotation, and doSideStrip uses it whole for the frame at sample 0.
		/// </summary>
		public Quaternion startRotation
		{
			get { return Quaternion.Euler(new Vector3(slopeStart,turnStart,bankStart)); }
			set{
				slopeStart=fixAngle(value.eulerAngles.x);
				turnStart=fixAngle(value.eulerAngles.y);
				bankStart=fixAngle(value.eulerAngles.z);
				
			}
		}


		/// <summary>
		/// Euler components in degrees behind startRotation and endRotation. Besides building those
		/// rotations, doSideStrip interpolates the two bank values directly to get a bank angle for
		/// interior samples.
		/// </summary>
		[Space(4)]
		[Header("Rotation")]

		public float slopeStart=0f;
		public float slopeEnd=0f;
		
		public float turnStart=0f;
		public float turnEnd=0f;
		
		public float bankStart=0f;
		public float _bankEnd=0f;
	

		#endregion


		#region Skins

		/// <summary>
		/// Per-band flags passed as the rotate argument of RoadUVs.setUV for that band's quads.
		/// </summary>
		public bool skinRotate_Center=false;
		public bool skinRotate_Lane=false;
		public bool skinRotate_Sidewalk=false;
		public bool skinRotate_Ground=false;
		public bool skinRotate_Other=false;
		public bool skinRotate_Bottom=false;
		/// <summary>
		/// Double and split bottoms both add the ground seam and under-centre lines to every
		/// cross-section and draw the underside as a left and a right quad per band. Double bottom
		/// keeps the under-centre lines on the spine.
		/// </summary>
		public bool skinDouble_Bottom=false;
		/// <summary>
		/// Split mode places the under-centre lines under the centre lines. It doubles the caps,
		/// adds quads from the centre edges to the under-centre points, and leaves the centre quads
		/// out of the top surface unless skinFake_Middle is set.
		/// </summary>
		public bool skinSplit_Bottom=false;
		/// <summary>
		/// With a split bottom, keeps the centre quads on top and skins them with the fake-centre
		/// skin and values.
		/// </summary>
		public bool skinFake_Middle=false;
		/// <summary>
		/// Flip flag for the split or double underside quads when the bottom is not double-sided.
		/// </summary>
		public bool skinFlip_Bottom_Normals=false;
		/// <summary>
		/// Runs the bottom block twice, the second pass with the flip flag set, and doubles the
		/// bottom quad budget.
		/// </summary>
		public bool skin_Bottom_DoubleSided=false;
		public bool skinRotate_Cubes=false;
		public bool skinRotate_Barrier=false;
		public bool skinRotate_Tunnel=false;
		public bool skinRotate_TunnelBeams=false;
		public bool skinRotate_TunnelRings=false;
		/// <summary>
		/// Skin for every quad of the separate trigger mesh.
		/// </summary>
		[Header("Skin - Trigger (outer)")]public RoadUVs.roadTypes skin_Trigger;
		public bool skinRotate_Trigger=false;
		
		/// <summary>
		/// Skin for centre quads. Right-hand centre quads are passed to setUV with the mirror flag
		/// set and left-hand ones without.
		/// </summary>
		[Header("Skin - Center")]public RoadUVs.roadTypes skin_Center=RoadUVs.roadTypes.STRIPES;
		public bool skinRotate_FakeCenter=false;
		public float skinWidth_Center=0.88f;

		/// <summary>
		/// Skin for lane quads. Its width is passed positive on the left and negated on the right.
		/// </summary>
		[Header("Skin - Lane (Main)")]public RoadUVs.roadTypes skin_Lane=RoadUVs.roadTypes.LANE_NOLINES;
		public float skinWidth_Lane=1f;
		/// <summary>
		/// When false, left lanes get a UV offset of -1 and right lanes +1. When true, both use 0.
		/// </summary>
		public bool skinDouble_Lane=true;
		
		/// <summary>
		/// Skin for the quad from the innermost raised sidewalk line down to the lane edge. That
		/// quad exists only on a side whose sidewalk is raised.
		/// </summary>
		[Header("Skin - Step (vert part of sidewalk)")]public RoadUVs.roadTypes skin_Step=RoadUVs.roadTypes.PLAIN;
		public float skinWidth_Step=0.2f;
		public bool skinRotate_Step=true;
		
		[Header("Skin - Sidewalk")]public RoadUVs.roadTypes skin_Sidewalk=RoadUVs.roadTypes.STRIPES;
		public float skinWidth_Sidewalk=1f;
		
		[Header("Skin - Ground Edges")]public RoadUVs.roadTypes skin_Ground=RoadUVs.roadTypes.GROUND;
		public float skinWidth_Ground=1f;
		/// <summary>
		/// Mirror flag for the right-hand ground quads only. Left ground quads are never mirrored.
		/// </summary>
		public bool skinFlip_Ground_Right=true;

		[Header("Skin - Misc/Other")]public RoadUVs.roadTypes skin_Other=RoadUVs.roadTypes.PLAIN;

		[Header("Skin - Bottom")]public RoadUVs.roadTypes skin_Bottom=RoadUVs.roadTypes.LANE_NOLINES;

		/// <summary>
		/// Skin for the start and end cap quads.
		/// </summary>
		[Header("Skin - Caps/Cubes/Barrier")]public RoadUVs.roadTypes skin_Caps=RoadUVs.roadTypes.STRIPES;
		public bool skinRotate_Caps=true;
		
		/// <summary>
		/// Skin for every face of the post and support boxes.
		/// </summary>
		public RoadUVs.roadTypes skin_Cubes=RoadUVs.roadTypes.WARNING;
		
		public RoadUVs.roadTypes skin_Barrier=RoadUVs.roadTypes.STRIPES;
		
		/// <summary>
		/// Skin for the inner and outer tunnel shells and their end rings.
		/// </summary>
		[Header("Skin - Tunnel Bits")]public RoadUVs.roadTypes skin_Tunnel=RoadUVs.roadTypes.WARNING;
		public float skinWidth_Tunnel=1f;

		public RoadUVs.roadTypes skin_TunnelBeams=RoadUVs.roadTypes.STRIPES;
		public float skinWidth_TunnelBeams=1f;
		
		public RoadUVs.roadTypes skin_TunnelRings=RoadUVs.roadTypes.STRIPES;
		public float skinWidth_TunnelRings=1f;
		
		/// <summary>
		/// Used in place of skin_Center, with its own rotate flag and width, when both
		/// skinSplit_Bottom and skinFake_Middle are set.
		/// </summary>
		[Header("Skin - Fake Center")]public RoadUVs.roadTypes skin_FakeCenter=RoadUVs.roadTypes.BLANK_MIDDLE;
		public float skinWidth_FakeCenter=0.88f;
		#endregion


		
		#region Updates
		/// <summary>
		/// Renumbers the whole chain this road belongs to. findLowest walks back to the first road,
		/// marking each road it visits with -1. The first road is then set to 0 and numbering runs
		/// forward from it.
		/// </summary>
		public void updateIDs()
		{

			MCRoad firstInChain=findLowest(this);
			Debug.Log("First road in chain = "+firstInChain);
			firstInChain.myID=0;
			firstInChain.getIDFromPrevious();

		}
		/// <summary>
		/// Walks lastRoad links and writes -1 into each visited myID. A road already at -1 ends the
		/// walk and is returned, so in a closed loop the walk stops when it comes back to where it
		/// started. In an open chain it returns the road that has no lastRoad.
		/// </summary>
		public MCRoad findLowest(MCRoad inRoad)
		{
			if (inRoad.myID==-1)
			{
				return inRoad;
			}
			inRoad.myID=-1;
			if(inRoad!=null)
			{
				if (inRoad.lastRoad!=null)
					return inRoad.findLowest(inRoad.lastRoad);
				else
					return inRoad;
			}
			return inRoad;
		}
		/// <summary>
		/// Takes lastRoad.myID + 1 and renames the GameObject to prefix + "RoadSection_" + myID. It
		/// then recurses into nextRoad only while that road is still -1, so each road is numbered
		/// once. An open chain's head has no lastRoad, so it keeps 0 and its name is not changed.
		/// In a closed loop the head's lastRoad is still -1 when the head runs, which gives -1 + 1
		/// = 0 again.
		/// </summary>
		public void getIDFromPrevious()
		{
			if (lastRoad!=null)
			{
				myID=lastRoad.myID+1;
				name=prefix+"RoadSection_"+myID;
			}

			if (nextRoad!=null)
			if (nextRoad.myID==-1)
				nextRoad.getIDFromPrevious();
		}

		
		/// <summary>
		/// Makes this road's start match lastRoad's end. It copies the position, the rotation and
		/// each Start-side width, height and offset from the matching End-side value, then rebuilds
		/// with updateAll(false). The false stops the rebuild from calling back into the
		/// neighbours, which would otherwise bounce between the two roads. Without lastRoad it does
		/// nothing.
		/// </summary>
		public void updateStart()
		{
			if (ANY_DISABLE) {return;}
			if (lastRoad!=null)
			{
				// Saves the local endPos before the start moves. updateBezier puts it back before
				// sampling, so the start joint moves without this road's end being reset to
				// another value.
				repositionEnd=true;
				repositionEndPosition=endPos;
				// In standalone mode this moves the whole road object to lastRoad's end point.
				worldStartPos=lastRoad.worldEndPos;
				startRotation=lastRoad.endRotation;

				Quaternion myFlatRotation=Quaternion.Inverse(lastRoad.transform.rotation)*transform.rotation;

				segmentWidthStart=lastRoad.segmentWidthEnd;
				sidewalkHeightStart=lastRoad.sidewalkHeightEnd;
				sidewalkWidthStart=lastRoad.sidewalkWidthEnd;
				sidewalkOffsetStart=lastRoad.sidewalkOffsetEnd;
				groundHeightStart=lastRoad.groundHeightEnd;
				groundWidthStart=lastRoad.groundWidthEnd;
				groundOffsetStart=lastRoad.groundOffsetEnd;
				triggerBottomStart=lastRoad.triggerBottomEnd;
				triggerTopStart=lastRoad.triggerTopEnd;
				triggerOffsetStart=lastRoad.triggerOffsetEnd;
				triggerWidthStart=lastRoad.triggerWidthEnd;
				tunnelWidthStart=lastRoad.tunnelWidthEnd;
				tunnelHeightStart=lastRoad.tunnelHeightEnd;
				tunnelThicknessStart=lastRoad.tunnelThicknessEnd;
				tunnelOffsetStartX=lastRoad.tunnelOffsetEndX;
				tunnelOffsetStartY=lastRoad.tunnelOffsetEndY;
				barrierHeightBottomStart=lastRoad.barrierHeightBottomEnd;
				barrierHeightTopStart=lastRoad.barrierHeightTopEnd;
				barrierOffsetStart=lastRoad.barrieroffsetEnd;
				barrierWidthBottomStart=lastRoad.barrierWidthBottomEnd;
				barrierWidthTopStart=lastRoad.barrierWidthTopEnd;
				postOffsetStart=lastRoad.postOffsetEnd;
				postHeightBottomStart=lastRoad.postHeightBottomEnd;
				postHeightTopStart=lastRoad.postHeightTopEnd;
				renderSideCollider=lastRoad.renderSideCollider;
				
				updateAll(false);
			}
		}
		
		/// <summary>
		/// Mirror of updateStart for the far joint. The End-side position, rotation and dimensions
		/// are copied from nextRoad's Start-side values, then the road is rebuilt without
		/// propagation. Without nextRoad it does nothing.
		/// </summary>
		public void updateEnd()
		{
			if (ANY_DISABLE) {return;}

			if (nextRoad!=null)
			{
				worldEndPos=nextRoad.worldStartPos;
				endRotation=nextRoad.startRotation;
				// The endRotation setter above has already written bankEnd from the quaternion's z
				// angle. This line replaces it with nextRoad's stored bankStart as is, without
				// passing through fixAngle.
				bankEnd=nextRoad.bankStart;
				segmentWidthEnd=nextRoad.segmentWidthStart;
				sidewalkHeightEnd=nextRoad.sidewalkHeightStart;
				sidewalkWidthEnd=nextRoad.sidewalkWidthStart;
				sidewalkOffsetEnd=nextRoad.sidewalkOffsetStart;
				groundHeightEnd=nextRoad.groundHeightStart;
				groundWidthEnd=nextRoad.groundWidthStart;
				groundOffsetEnd=nextRoad.groundOffsetStart;
				triggerBottomEnd=nextRoad.triggerBottomStart;
				triggerTopEnd=nextRoad.triggerTopStart;
				triggerOffsetEnd=nextRoad.triggerOffsetStart;
				triggerWidthEnd=nextRoad.triggerWidthStart;
				tunnelWidthEnd=nextRoad.tunnelWidthStart;
				tunnelHeightEnd=nextRoad.tunnelHeightStart;
				tunnelThicknessEnd=nextRoad.tunnelThicknessStart;
				tunnelOffsetEndX=nextRoad.tunnelOffsetStartX;
				tunnelOffsetEndY=nextRoad.tunnelOffsetStartY;
				barrierHeightBottomEnd=nextRoad.barrierHeightBottomStart;
				barrierHeightTopEnd=nextRoad.barrierHeightTopStart;
				barrieroffsetEnd=nextRoad.barrierOffsetStart;
				barrierWidthBottomEnd=nextRoad.barrierWidthBottomStart;
				barrierWidthTopEnd=nextRoad.barrierWidthTopStart;
				postOffsetEnd=nextRoad.postOffsetStart;
				postHeightBottomEnd=nextRoad.postHeightBottomStart;
				postHeightTopEnd=nextRoad.postHeightTopStart;
				renderSideCollider=nextRoad.renderSideCollider;
				updateAll(false);
			}



		}

		private void Start()
		{
		}

		/// <summary>
		/// Unity calls Reset when the component is added or reset in the inspector. On the first
		/// call it places the handles at 33% and 66% of the start-to-end vector. With the default
		/// end (0,0,20) and a zero start, that gives (0,0,6.6) and (0,0,13.2). It resamples the
		/// spine and the side lines but builds no mesh.
		/// </summary>
		private void Reset()
		{
			
		if (ANY_DISABLE) {return;}

			if(!initialSet)
			{
				initialSet=true;

				Vector3 myDir=endPos-startPos;

				// The handles are stored as local positions, so these values lie on the straight
				// start-to-end line only while startPos is zero.
				handle1Pos=myDir*0.33f;
				handle2Pos=myDir*0.66f;
				updateBezier();

				updateSides();
			}
		}
		/// <summary>
		/// Full rebuild. The spine, side lines, cross-sections and mesh are built in that order,
		/// because each stage reads the lists the previous one wrote. When updateConnectedRoads is
		/// true, nextRoad copies this end into its start and refreshes its own end, and lastRoad
		/// copies this start into its end. Those neighbours rebuild with false, so propagation
		/// stops one road away.
		/// </summary>
		public void updateAll(bool updateConnectedRoads=true)
		{

		if (ANY_DISABLE) {return;}

			// Outside standalone mode the local rotation is zeroed, so this road's axes equal its
			// parent's when positions are converted.
			if (!standalone_mode) {
				transform.localEulerAngles=Vector3.zero;
			}
			updateBezier();
			updateSides();
			generateStrips();
			updateMesh(!updateConnectedRoads);


			if(updateConnectedRoads)
			{
				if(nextRoad)
					nextRoad.updateStart();
				
				if(nextRoad)
					nextRoad.updateEnd();
				
				if(lastRoad)
					lastRoad.updateEnd();
			}

			// The tempTransform getter makes its helper GameObject when none exists. Both branches
			// therefore end with the helper destroyed, and the next access creates a fresh one
			// with identity rotation.
			if(updateConnectedRoads)
			{
				if(tempTransform != null)
					DestroyImmediate(tempTransform.gameObject);
			}
			else
			{
				if(tempTransform != null)
					DestroyImmediate(tempTransform.gameObject);
			}
			
			
		}
		
		/// <summary>
		/// Curve from the latest updateBezier, replaced on each call.
		/// </summary>
		[HideInInspector]public MCRoadBez currentBezier;
		
		
		/// <summary>
		/// Samples the Bézier at lengthSegs + 1 parameters t = o / lengthSegs. The default 8 gives
		/// 9 samples at t = 0, 0.125, ..., 1. Spacing is even in t, not in distance along the
		/// curve. Each call replaces all four spine lists, so references to the old lists go stale.
		/// </summary>
		public void updateBezier()
		{
			if (ANY_DISABLE) {return;}

			if (repositionEnd){repositionEnd=false;endPos=repositionEndPosition;}
			Vector3 realMy=endPos;
			// MCRoadBez takes each handle relative to its own end: the first as an offset from the
			// start, the second as an offset from the end.
			currentBezier=new MCRoadBez(startPos,handle1Pos-startPos,handle2Pos-realMy,realMy);
			
			spineSegs=new List<Vector3>();
			spineUps   =new List<Vector3>();
			spineRights=new List<Vector3>();
			spineForwards=new List<Vector3>();
			
			for (int o=0;o<lengthSegs+1;o++)
			{
				float myOnSeft=o; float myOnSegLength=(float)lengthSegs; float myTime=myOnSeft/myOnSegLength;

				Vector3 myPosAtTime=currentBezier.pointAtTime(myTime);
				// With the default lengthSegs this is the sample at t = 7/8.
				if (o==lengthSegs-1){_penultimatePos=myPosAtTime;}
				
				spineSegs.Add(myPosAtTime);
				// Only the first sample takes this transform's up, forward and right. Later
				// samples get a forward from the previous sample and, in spineRights, the cross
				// product of that forward with the previous one. spineUps is filled only at sample
				// 0.
				if (o==0)
				{
					spineUps.Add(transform.up);
					spineForwards.Add(transform.forward);
					spineRights.Add(transform.right);
				}
				else
				{
					Vector3 newForward=(myPosAtTime-spineSegs[o-1]).normalized;
					spineForwards.Add(newForward);
					Vector3 newUp=Vector3.Cross(newForward,spineForwards[o-1]);
					spineRights.Add(newUp);
				}
			}
			

		}
		
		
		
		
		
		
		/// <summary>
		/// Wraps degrees into (-180, 180]. 370 becomes 10, both 270 and -90 end at -90, 540 ends at
		/// 180, and 360 ends at 0.
		/// </summary>
		public static float fixAngle(float inAngle)
		{
			while (inAngle>360){
				inAngle-=360;
			}
			while (inAngle<0){
				inAngle+=360;
			}
			if (inAngle>180){
				inAngle-=360;
			}
			return inAngle;
		}
		
		/// <summary>
		/// Expands q * Vector3.back: each component is the negation of q * Vector3.forward.
		/// </summary>
		public static Vector3 Forward(Quaternion q) {
			return new Vector3(-2f*(q.x*q.z + q.w*q.y), -2f*(q.y*q.z - q.w*q.x), -1f + 2f*(q.x*q.x + q.y*q.y));
		}
		
		/// <summary>
		/// Expands q * Vector3.up. doSideStrip uses it as the up axis of a cross-section frame.
		/// </summary>
		public static Vector3 Up(Quaternion q) {
			return new Vector3(2f*(q.x*q.y - q.w*q.z), 1f - 2f*(q.x*q.x + q.z*q.z), 2f*(q.y*q.z + q.w*q.x));
		}
		
		/// <summary>
		/// Expands q * Vector3.right. doSideStrip uses it as the direction in which xOffset moves a
		/// point.
		/// </summary>
		public static Vector3 Right(Quaternion q) {
			return new Vector3(1f - 2f*(q.y*q.y + q.z*q.z), 2f*(q.x*q.y + q.w*q.z), 2*(q.x*q.z - q.w*q.y));
		}



		#endregion
		
				
		/// <summary>
		/// Band type codes for doSideStrip. Their numeric order matters because doSideStrip tests
		/// ranges, so each outer band adds up the widths of the bands inside it. The values are 0
		/// to 10 from centre through tunnel beams, then trigger bottom 11, trigger top 12, barrier
		/// bottoms 14, barrier tops 15, post bottom 16, post top 18, supports 20 and 22, and side
		/// lights 24.
		/// </summary>
		private static  int TYPE_CENTER_0=0;
		private static int TYPE_GROUNDSEAM_1=TYPE_CENTER_0+1;
		private static int TYPE_SPLITMIDDLE_2=TYPE_GROUNDSEAM_1+1;
		
		private static int TYPE_LANE_3=TYPE_SPLITMIDDLE_2+1;
		private static int TYPE_SIDEWALK_4=TYPE_LANE_3+1;
		private static int TYPE_GROUND_5=TYPE_SIDEWALK_4+1;
		
		public static int TYPE_TUNNEL_INNER_6=TYPE_GROUND_5+1;
		public static int TYPE_TUNNEL_OUTER_7=TYPE_TUNNEL_INNER_6+1;
		public static int TYPE_TUNNELRING_INNER_8=TYPE_TUNNEL_OUTER_7+1;
		public static int TYPE_TUNNELRING_OUTER_9=TYPE_TUNNELRING_INNER_8+1;
		public static int TYPE_TUNNEL_MID_8=TYPE_TUNNELRING_OUTER_9+1;
		
		public static int TYPE_TRIGGER_BOTTOM_8=TYPE_TUNNEL_MID_8+1;
		public static int TYPE_TRIGGER_TOP_9=TYPE_TRIGGER_BOTTOM_8+1;
		
		
		public static int TYPE_BARRIER_BOTTOMS_10=TYPE_TRIGGER_TOP_9+2;
		public static int TYPE_BARRIER_TOPS_11=TYPE_BARRIER_BOTTOMS_10+1;
		public static int TYPE_POST_BOTTOM_14=TYPE_BARRIER_TOPS_11+1;
		public static int TYPE_POST_TOP_16=TYPE_POST_BOTTOM_14+2;
		public static int TYPE_SUPPORTS_BOTTOM_18=TYPE_POST_TOP_16+2;
		public static int TYPE_SUPPORTS_TOP_20=TYPE_SUPPORTS_BOTTOM_18+2;

		public static int TYPE_LIGHTS_SIDE_24=TYPE_SUPPORTS_TOP_20+2;
		
		/// <summary>
		/// It is static, so it is shared by every MCRoad. updateSides sets it immediately before
		/// each beam call, and the corner returned depends on that order.
		/// </summary>
		public static int tunnelFlag; //static field used to store calculation of current position (left/inner, right/inner, left/outer, right/outer)



		#region  Positions
		
		public Vector3 penultimatePos
		{
			get {
				return _penultimatePos;
			}
		}
		/// <summary>
		/// Penultimate sample through this transform into world space.
		/// </summary>
		public Vector3 penulatimatePosWorld
		{
			get{
				return transform.TransformPoint(_penultimatePos);
			}
		}
		/// <summary>
		/// Last spine step in local space: endPos minus the sample before it. It points the way the
		/// road leaves, with that step's length.
		/// </summary>
		public Vector3 exitVector
		{
			get {
				return endPos-_penultimatePos;
			}
		}
		public Vector3 exitVectorWorld
		{
			get{
				return worldEndPos-penulatimatePosWorld;
			}
		}
		
		/// <summary>
		/// In standalone mode the start is the transform itself, so setting it moves the whole road
		/// object and keeps _startPos at zero. Otherwise the value is converted to a local
		/// startPos, whose setter then resets the transform.
		/// </summary>
		public Vector3 worldStartPos
		{
			get{
				if (standalone_mode) {
					return transform.position;
				} else {
					return transform.TransformPoint(startPos);
				}
			}
			set{
				if (standalone_mode) {
					_startPos=Vector3.zero;
					Debug.Log("pos being set "+value);
					transform.position=value;
				} else {
					startPos=transform.InverseTransformPoint(value);
				}
			}
		}
		
		/// <summary>
		/// Outside standalone mode, setting it also puts this transform at the world origin with
		/// zero world rotation, so local and world coordinates agree. It logs an error when
		/// lossyScale's length differs from that of (1,1,1), because a scaled parent would break
		/// that agreement. In standalone mode writes are ignored and reads give zero.
		/// </summary>
		public Vector3 startPos
		{
			get{
				if (standalone_mode) {
					return Vector3.zero;
				} else {
					return _startPos;
				}
			}
			set{
				if (standalone_mode) {
					_startPos=Vector3.zero;
					Debug.Log("Setting startPos has no effect in standalone mode. Please use worldStartPos");
				} else {
					_startPos=value;
					if (!Mathf.Approximately(transform.lossyScale.magnitude,Vector3.one.magnitude)) {
						Debug.LogError("MCRoad: Don't scale me! Please ensure all parents are 1,1,1");
					}
					transform.eulerAngles=Vector3.zero;
					transform.position=Vector3.zero;
				}
			}
		}

		/// <summary>
		/// Composes endRotation, on the left, with this transform's rotation through tempTransform,
		/// and leaves tempTransform holding endRotation.
		/// </summary>
		public Quaternion startRotationInverse {
			get{
				tempTransform.rotation=endRotation;
				Quaternion invert=tempTransform.rotation*transform.rotation;
				return invert;
			}
		}

		/// <summary>
		/// The setter converts back through the current transform, so moving the transform
		/// afterwards carries the end along with it.
		/// </summary>
		public Vector3 worldEndPos
		{
			get{
				return transform.TransformPoint(endPos);
			}
			set
			{
				endPos=transform.InverseTransformPoint(value);
			}
		}
		/// <summary>
		/// World-space view of handle1Pos through this transform. The setter converts a world point
		/// back to local.
		/// </summary>
		public Vector3 worldHandle1PosInverse
		{
			get{
				return transform.TransformPoint(handle1Pos);
			}
			set{
				handle1Pos=transform.InverseTransformPoint(value);
			}
		}
		public Vector3 worldHandle2PosInverse
		{
			get{
				return transform.TransformPoint(handle2Pos);
			}
			set{
				handle2Pos=transform.InverseTransformPoint(value);
			}
		}
		
		public float bankEnd
		{
			get {
				return _bankEnd;}
			set{_bankEnd=value;}
		}
		#endregion
		
		#region widths and sizes
		/// <summary>
		/// Start/End pairs here and below are interpolated per sample in doSideStrip by onTime =
		/// sample / lengthSegs. A pair of 1.4 and 2.0 with the default 8 segments gives 1.7 at
		/// sample 4.
		/// </summary>
		[Space(4)]
		[Header("Widths")]

		public float segmentWidthStart=1.4f;
		public float segmentWidthEnd=1.4f;
		/// <summary>
		/// When both are -1, right lanes use segmentWidth. If either one differs, right lanes
		/// interpolate this pair as stored, -1 included.
		/// </summary>
		public float segmentWidthRightStart=-1;
		public float segmentWidthRightEnd=-1;

		/// <summary>
		/// Sideways step of each centre line. A centre band adds it once per centre segment, so
		/// with one segment the centre edge is 0.2 from the spine.
		/// </summary>
		public float carriageWidthStart=0.2f;
		public float carriageWidthEnd=0.2f;

		/// <summary>
		/// The spine has lengthSegs + 1 samples. Each numSegs_* count is the number of offset lines
		/// a band has on one side. Each line is one vertex per sample and adds one quad across the
		/// road per band.
		/// </summary>
		[Space(4)]
		[Header("Num Segs")]

		public int lengthSegs=8;

		public int numSegs_CenterLeft=1;
		public int numSegs_CenterRight=1;
		public int numSegs_LaneLeft=1;
		public int numSegs_LaneRight=1;
		public int numSegs_SidewalkLeft=3;
		public int numSegs_SidewalkRight=3;
		public int numSegs_GroundLeft=1;
		public int numSegs_GroundRight=1;
		
		/// <summary>
		/// Raised sidewalks add no width at their first and last lines, so those faces stand
		/// vertical, and they lift the inner lines to about 1.87 × sidewalk height. Unraised
		/// sidewalks add width at every line and follow a plain sine rise and fall, so they have no
		/// step quad.
		/// </summary>
		[Space(4)]
		[Header("Sidewalk Params")]
		public bool leftSidewalkRaised=true;
		public bool rightSidewalkRaised=true;

		/// <summary>
		/// Interpolated kerb height. The caps flags override it with zero at the capped end.
		/// </summary>
		public float sidewalkHeightStart=0.2f;
		public float sidewalkHeightEnd=0.2f;
		public float sidewalkWidthStart=0.4f;
		public float sidewalkWidthEnd=0.4f;
		/// <summary>
		/// Extra sideways shift added once after the sidewalk widths. It moves the sidewalk's outer
		/// edge and every band outside it.
		/// </summary>
		public float sidewalkOffsetStart;
		public float sidewalkOffsetEnd;
		
		/// <summary>
		/// groundRelativeStart and groundRelativeEnd decide whether each end's ground height is
		/// applied along the cross-section's up axis (true) or along this transform's plain Y axis
		/// (false). doSideStrip splits the interpolated height between the two, so each end's share
		/// is applied exactly once.
		/// </summary>
		[Space(4)]
		[Header("Ground Params")]

		public bool groundRelativeStart=true;
		public bool groundRelativeEnd=true;
		public float groundWidthStart=0.2f;
		public float groundWidthEnd=0.2f;
		/// <summary>
		/// Gives every ground point except the last sample the Y of the first sample. The ground
		/// stays level along the road and only the final point reaches the end height.
		/// </summary>
		public bool groundDirectToEnd;
		public float groundOffsetStart;
		public float groundOffsetEnd;
		/// <summary>
		/// Ground height also sets the top of the middle supports.
		/// </summary>
		public float groundHeightStart;
		public float groundHeightEnd;




		#region better ground aligned handles

		public float barrierHeightBottomStart=0.2f;
		public float barrierHeightBottomEnd=0.2f;
		public float barrierHeightTopStart=1f;
		public float barrierHeightTopEnd=1f;

		public float barrierWidthBottomStart=0.05f;
		public float barrierWidthBottomEnd=0.05f;
		public float barrierWidthTopStart=0.05f;
		public float barrierWidthTopEnd=0.05f;

		public float postOffsetStart=0.1f;
		public float postOffsetEnd=0.1f;
		/// <summary>
		/// Side of each post's square footprint. Its corners lie half of it each way along
		/// tempTransform's right and forward axes.
		/// </summary>
		public float postWidth=0.1f;
		public float postHeightTopStart=-0.05f;
		public float postHeightTopEnd=-0.05f;

		/// <summary>
		/// Turns the tunnel ring by half a segment so an edge, not a vertex, lies at the top. With
		/// 4 segments the corners land at ±45° and ±135°.
		/// </summary>
		public bool		tunnelHasFlatTop=true;
		/// <summary>
		/// Corner count of the tunnel ring. The mesh pairs each corner with the next one and wraps
		/// the last back to corner 0, which closes the tube.
		/// </summary>
		public int 		numTunnelSegments = 4;
		/// <summary>
		/// -1 disables the feature. Otherwise it is clamped to at least 1, and tunnel strips whose
		/// index modulo it equals tunnelFlippedSkinOffset get the mirror flag. For example, 2 with
		/// offset 0 mirrors strips 0 and 2.
		/// </summary>
		public int		tunnelFlippedSkinSpacing=-1;

		/// <summary>
		/// Ring radii are the road's right-hand offset (centre, lane and sidewalk widths) times
		/// these width and height factors, so the tunnel scales with the road.
		/// </summary>
		public float tunnelWidthStart=1.24f;
		public float tunnelWidthEnd=1.24f;
		public float tunnelHeightStart=1;
		public float tunnelHeightEnd=1;

		/// <summary>
		/// The outer shell is the inner ring scaled by 1 + thickness, so 0.05 makes it 5% larger.
		/// That scaling applies before the tunnel offsets are added.
		/// </summary>
		public float tunnelThicknessStart=0.05f;
		public float tunnelThicknessEnd=0.05f;

		/// <summary>
		/// Added to the ring's vertical position after scaling, which raises the tunnel above the
		/// spine.
		/// </summary>
		public float tunnelOffsetStartY=0.8f;
		public float tunnelOffsetEndY=0.8f;


		/// <summary>
		/// Beams get the half-segment turn only when this is false.
		/// </summary>
		public bool 	tunnelBeamFlatTop=true;
		public int		tunnelBeamSegments = 4;

		public float tunnelBeamWidthStart=1f;
		public float tunnelBeamWidthEnd=1f;

		public float tunnelBeamHeightStart=1f;
		public float tunnelBeamHeightEnd=1f;

		/// <summary>
		/// Used as an angle in radians. A beam's bottom corners sit at the beam angle minus and
		/// plus half of it, so the default 2 spans 2 radians of the ring.
		/// </summary>
		public float tunnelBeamThicknessStart=2f;
		public float tunnelBeamThicknessEnd=2f;

		/// <summary>
		/// Added to the radius used for the beam's outer side. The top corners are pushed by the
		/// vector from the bottom corners' midpoint to the point at radius + depth on the beam's
		/// centre angle.
		/// </summary>
		public float tunnelBeamDepthStart=0.44f;
		public float tunnelBeamDepthEnd=0.44f; //big numbers go close together, but elongate the ring.

		public float tunnelBeamOffsetStartY=0.8f;
		public float tunnelBeamOffsetEndY=0.8f;


		public bool 	tunnelRingFlatTop=true;
		public int		tunnelRingSegments = 4;
		/// <summary>
		/// Rings are built only at samples whose index modulo this equals tunnelRingOffset. It is
		/// clamped to at least 1, and the offset to at most this value.
		/// </summary>
		public int		tunnelRingSpacing = 1;

		public float tunnelRingWidthStart=1f;
		public float tunnelRingWidthEnd=1f;
		
		public float tunnelRingHeightStart=1f;
		public float tunnelRingHeightEnd=1f;
		
		public float tunnelRingThicknessStart=0.05f;
		public float tunnelRingThicknessEnd=0.05f;

		/// <summary>
		/// Half of a ring's length along the road. Each ring reaches this far before and after its
		/// sample along the local direction of its corner lines.
		/// </summary>
		public float tunnelRingLengthStart=0.42f;
		public float tunnelRingLengthEnd=0.42f; //big numbers go close together

		public float tunnelRingOffsetStartY=0.8f;
		public float tunnelRingOffsetEndY=0.8f;


		/// <summary>
		/// Supports go at samples whose index modulo this equals middleSupportOffset. Spacing 2
		/// with offset 1 places them at samples 1, 3, 5 and 7 of the default 9. updateSides clamps
		/// both fields and writes them back.
		/// </summary>
		public int middleSupportSpacing=2;
		public int middleSupportOffset=1;
		/// <summary>
		/// Distance from a support's top to its bottom. The top sits at ground height plus
		/// middleSupportYOffset.
		/// </summary>
		public float middleSupportHeight=1f;
		public float middleSupportWidth=0.2f;
		/// <summary>
		/// -1 gives a square footprint with half-depth equal to half of middleSupportWidth. Any
		/// other value is used directly as the half-depth, without halving.
		/// </summary>
		public float middleSupportDepth=-1f;
		

		/// <summary>
		/// Copied to isTrigger on the trigger object's collider.
		/// </summary>
		public bool sideColliederTrigger=true;
		public Vector3 sideColliderScale=Vector3.one;
		public LayerMask sideColliderLayer;
		/// <summary>
		/// While true, the trigger object takes this object's layer.
		/// </summary>
		private bool inheritLayerFromParent=true;
		public string sideColliderTag="Untagged";
		/// <summary>
		/// While true, the trigger object takes this object's tag. Otherwise it takes
		/// sideColliderTag.
		/// </summary>
		private bool inheritTagFromParent=true; //set to false if you're in a standalone road with no parent!



		public float triggerWidthStart=1f;
		public float triggerWidthEnd=1f;
		public float triggerTopStart=28;
		public float triggerTopEnd=28;


		public float triggerOffsetStart=2f;
		public float triggerOffsetEnd=2f;


		/// <summary>
		/// When true, side objects face across the road along tempTransform's right axis and then
		/// drop their local x angle. When false, they look from their spot back toward the spine
		/// point at their sample.
		/// </summary>
		public bool sideObjectsRelativeAngle=true;
		/// <summary>
		/// Same modulo placement rule as the supports. Each enabled side gets one object at every
		/// chosen sample.
		/// </summary>
		public int sideObjectsSpacing=2;
		public int sideObjectsOffset=1;
		public float sideObjectsWidthStart=0.4f;
		public float sideObjectsWidthEnd=0.4f;

		//remember to pass these to new road in the updateStart/-End functions...
		#endregion

		
		[Space(4)]
		[Header("Barrier Params")]
		
		public bool barrierLeft=false;
		/// <summary>
		/// Each enabled side adds four long quads per band (bottom, top, inner and outer faces) and
		/// start and end caps. The barrier lines themselves are built on both sides regardless.
		/// </summary>
		public bool barrierRight=false;

		/// <summary>
		/// Outward shift of both barrier lines. Posts and side objects start from it too.
		/// </summary>
		public float barrierOffsetStart=0.0f;
		public float barrieroffsetEnd=0.0f;

		
		[Space(4)]
		[Header("Barrier Posts / Supports")]

		public bool leftBarrierPosts=false;
		/// <summary>
		/// Each enabled side puts a post box at every spine sample, so the default 9 samples add 9
		/// boxes per side.
		/// </summary>
		public bool rightBarrierPosts=false;
		public float postHeightBottomStart=0.2f;
		public float postHeightBottomEnd=0.2f;
		/// <summary>
		/// Box count (posts and supports) from updateSides. updateMesh reserves 24 vertices and 36
		/// triangle indices for each box and reads 8 points per box from leftRightPostBottomsTops.
		/// </summary>
		private int numCubes;
		
		[Space(4)]
		[Header("Tunnel (Main)")] public bool 	hasTunnel=false;
		public int	tunnelFlippedSkinOffset=0;
		/// <summary>
		/// Turns the tunnel ring, in degrees, with a value interpolated between the start and end
		/// values.
		/// </summary>
		public float tunnelStartRotation;
		public float tunnelEndRotation;
		public float tunnelOffsetStartX;
		public float tunnelOffsetEndX;

		/// <summary>
		/// Lengthens the first inner edge of each tunnel strip by this distance along that edge, or
		/// shortens it when negative. The Outer and End values do the same for the outer shell and
		/// for the last edge.
		/// </summary>
		public float tunnelOffsetStartZInner;
		public float tunnelOffsetStartZOuter;
		public float tunnelOffsetEndZInner;
		public float tunnelOffsetEndZOuter;
		
		[Space(4)]
		[Header("Tunnel (Lengthwise Beams)")]public bool hasTunnelBeams=false;
		/// <summary>
		/// Drops the outward push at sample 0 (starts) or at sample lengthSegs (ends), so the top
		/// corners land on the bottom corners and the beam closes flat there.
		/// </summary>
		public bool flattenTunnelBeamStarts=false;
		public bool flattenTunnelBeamEnds=false;
		public float tunnelBeamsStartRotation;
		public float tunnelBeamsEndRotation;
		
		public float tunnelBeamOffsetStartX;
		public float tunnelBeamOffsetEndX;
		
		
		[Space(4)]
		[Header("Tunnel (Ring Beams)")]public bool hasTunnelRings=false;
		public int	tunnelRingOffset=0;
		public float tunnelRingStartRotation;
		public float tunnelRingEndRotation;
		
		public float tunnelRingOffsetStartX;
		public float tunnelRingOffsetEndX;
		
		[Header("Middle Supports")]
		[Space(4)]
		public bool hasMiddleSupports=false;
		/// <summary>
		/// When true, the support's bottom is moved down by middleSupportHeight along this
		/// transform's plain Y and levelled. When false, it is lowered along the cross-section's up
		/// axis.
		/// </summary>
		public bool middleSupportsVertical=false;
		public float middleSupportYOffsetStart=-0.05f;
		public float middleSupportYOffsetEnd=-0.05f;
		
		[Space(4)]
		[Header("Outer Trigger")]
		public bool useSideColliderLeft;
		/// <summary>
		/// Either flag makes updateMesh build a separate box-tube mesh along that side on
		/// triggerObject. With neither set, triggerObject is destroyed unless it is this
		/// GameObject.
		/// </summary>
		public bool useSideColliderRight;

		/// <summary>
		/// Enables the trigger object's MeshRenderer. updateStart and updateEnd copy it across
		/// joints.
		/// </summary>
		public bool renderSideCollider=false;

		public float triggerBottomStart=0.2f;
		public float triggerBottomEnd=0.2f;
		
		/// <summary>
		/// Created as "road_trigger" the first time it is needed, then reused, reparented and
		/// repositioned on each build.
		/// </summary>
		public GameObject triggerObject;
		
		[Space(4)]
		[Header("Side Objects")]
		public bool sideObjectsLeft=false;
		public bool sideObjectsRight=false;
		
		/// <summary>
		/// Index into myLights of the next side object to place during updateSides' placing pass.
		/// </summary>
		private int currentLight=0;
		/// <summary>
		/// Side-object count when myLights was last rebuilt. The initial -1 forces a build on the
		/// first run.
		/// </summary>
		private int lastNumLights=-1;
		private int currentNumLights=-1;
		
		/// <summary>
		/// Instantiated for each side object. Without it, empty GameObjects are made instead.
		/// </summary>
		public GameObject prototypeLight;
		
		#endregion
		
		
		#region segments
		/// <summary>
		/// Offset lines from updateSides. The outer list is indexed by line, with 0 innermost from
		/// the spine, and the inner list by spine sample. generateStrips reads them as
		/// [line][sample].
		/// </summary>
		[HideInInspector]public List<List<Vector3>> groundSeamSegs=new List<List<Vector3>>();
		
		[HideInInspector]public List<List<Vector3>> underLeftCarriageSegs=new List<List<Vector3>>();
		
		[HideInInspector]public List<List<Vector3>> underRightCarriageSegs=new List<List<Vector3>>();
		
		[HideInInspector]public List<List<Vector3>> leftCarriageSegs=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> rightCarriageSegs=new List<List<Vector3>>();

		[HideInInspector]public List<List<Vector3>> leftSegs=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> rightSegs=new List<List<Vector3>>();
		
		/// <summary>
		/// Local Bézier samples, lengthSegs + 1 of them. Every per-sample offset line has the same
		/// count.
		/// </summary>
		[HideInInspector]public List<Vector3>  spineSegs   =new List<Vector3>();
		[HideInInspector]public List<Vector3>  spineUps   =new List<Vector3>();
		[HideInInspector]public List<Vector3>  spineForwards=new List<Vector3>();
		[HideInInspector]public List<Vector3>  spineRights =new List<Vector3>();
		
		
		[HideInInspector]public List<List<Vector3>> leftSidewalkSegs=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> rightSidewalkSegs=new List<List<Vector3>>();
		
		[HideInInspector]public List<List<Vector3>> leftGroundSegs=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> rightGroundSegs=new List<List<Vector3>>();
		
		[HideInInspector]public List<List<Vector3>> leftBarrierTops=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> leftBarrierBottoms=new List<List<Vector3>>();
		
		[HideInInspector]public List<List<Vector3>> rightBarrierTops=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> rightBarrierBottoms=new List<List<Vector3>>();
		
		/// <summary>
		/// Flat list of box corners: for each box, four bottom corners and then four top corners, 8
		/// points per box.
		/// </summary>
		[HideInInspector]public List<Vector3>  leftRightPostBottomsTops=new List<Vector3>();
		[HideInInspector]public List<List<Vector3>>  leftTriggerTops   =new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>>  leftTriggerBottoms   =new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>>  rightTriggerTops   =new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>>  rightTriggerBottoms   =new List<List<Vector3>>();


		
		/// <summary>
		/// One line per ring corner for the inner shell and one for the outer shell.
		/// </summary>
		[HideInInspector]public List<List<Vector3>> tunnelStrips=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> tunnelStripsOuter=new List<List<Vector3>>();
		
		
		[HideInInspector]public List<List<Vector3>> tunnelRings=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> tunnelRingsOuter=new List<List<Vector3>>();
		
		/// <summary>
		/// Four corner lines per beam: bottom-left and bottom-right on the ring, top-left and
		/// top-right pushed outward.
		/// </summary>
		[HideInInspector]public List<List<Vector3>> beamStripsBL=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> beamStripsBR=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> beamStripsTL=new List<List<Vector3>>();
		[HideInInspector]public List<List<Vector3>> beamStripsTR=new List<List<Vector3>>();
		#endregion


		/// <summary>
		/// Helper transform whose axes orient posts, supports and side objects. updateAll destroys
		/// its GameObject at the end of each rebuild.
		/// </summary>
		Transform _tempTransform;

		/// <summary>
		/// Creates a root-level GameObject named tempTransform when the field is null. Unity's null
		/// check also treats a destroyed object as null, so a new helper is made after each
		/// destroy.
		/// </summary>
		public Transform tempTransform
		{
			get
			{
				if (_tempTransform == null)
					_tempTransform = new GameObject("tempTransform").transform;
				return _tempTransform;
			}
		}
		public void checkTemp()
		{
		}

		/// <summary>
		/// Computes the point or points for one offset line at one spine sample and appends them to
		/// whichList. It interpolates every Start/End parameter at onTime = iSegment / lengthSegs.
		/// It then builds a sideways xOffset and an upward yOffset whose meaning depends on inTYPE,
		/// and places them in that sample's frame as spine + up × yOffset + right × xOffset.
		/// Generic bands append one point, posts and supports append four corners, and side lights
		/// append nothing but move myLights[currentLight].
		/// </summary>
		public void doSideStrip(int hLine, int iSegment, bool left, List<Vector3> whichList, float inTYPE = 0f, bool isCarriage = false, bool isNormal = false, bool isSidewalk = false, bool isGround = false)
		{

			if (ANY_DISABLE) {return;}

			// Left lines grow toward -right and right lines toward +right. Tunnel, ring and beam
			// calls always pass right.
			float dir=left?-1:1;
			
			
			
			// Callers pass samples 0 to lengthSegs, so onTime runs from 0 to 1; the clamp below
			// guards anything past the end.
			float MAXONTIME=(float)lengthSegs;
			
			float onTime=(float)iSegment/MAXONTIME;
			if (onTime>1f) onTime=1f;
			
			float fromTime=1f-onTime;
			
			//smooth all parameters over length
			
			float bankAngle   =onTime*bankEnd + fromTime*bankStart;
			float segmentWidth=onTime*segmentWidthEnd + fromTime*segmentWidthStart;
			float segmentWidthRight=onTime*segmentWidthRightEnd + fromTime*segmentWidthRightStart;
			
			float sidewalkOffset=onTime*sidewalkOffsetEnd + fromTime*sidewalkOffsetStart;
			float sidewalkWidth=onTime*sidewalkWidthEnd + fromTime*sidewalkWidthStart;
			
			float groundHeight  =onTime*groundHeightEnd + fromTime*groundHeightStart;
			float groundOffset  =onTime*groundOffsetEnd + fromTime*groundOffsetStart;
			float groundWidth   =onTime*groundWidthEnd + fromTime*groundWidthStart;
			
			float carriageWidth=onTime*carriageWidthEnd + fromTime*carriageWidthStart;
			
			float triggerWidth=onTime*triggerWidthEnd + fromTime*triggerWidthStart;
			float triggerBumps=onTime*triggerOffsetEnd + fromTime*triggerOffsetStart;
			float triggerHeight=onTime*triggerTopEnd + fromTime*triggerTopStart;
			float triggerBottom=onTime*triggerBottomEnd + fromTime*triggerBottomStart;
			
			
			float barrierBottomHeight=onTime*barrierHeightBottomEnd + fromTime*barrierHeightBottomStart;
			float barrierTopHeight=onTime*barrierHeightTopEnd + fromTime*barrierHeightTopStart;
			float barrierOffset=onTime*barrieroffsetEnd + fromTime*barrierOffsetStart;
			float barrierBottomWidth=onTime*barrierWidthBottomEnd + fromTime*barrierWidthBottomStart;
			float barrierTopWidth=onTime*barrierWidthTopEnd + fromTime*barrierWidthTopStart;
			
			float postOffsety=onTime*postOffsetEnd + fromTime*postOffsetStart;
			float postBottomHeight=onTime*postHeightBottomEnd + fromTime*postHeightBottomStart;
			float postTopHeight=onTime*postHeightTopEnd + fromTime*postHeightTopStart;
			
			float supportBottomHeight=onTime*middleSupportYOffsetEnd + fromTime*middleSupportYOffsetStart;
			
			float tunnelRotation=onTime*tunnelEndRotation + fromTime*tunnelStartRotation;
			float tunnelHeight=onTime*tunnelHeightEnd + fromTime*tunnelHeightStart;
			float tunnelWidth=onTime*tunnelWidthEnd + fromTime*tunnelWidthStart;
			float tunnelThickness=onTime*tunnelThicknessEnd + fromTime*tunnelThicknessStart;
			float tunnelOffsetX=onTime*tunnelOffsetEndX + fromTime*tunnelOffsetStartX;
			float tunnelOffsetY=onTime*tunnelOffsetEndY + fromTime*tunnelOffsetStartY;
			
			float tunnelRotationBeams=onTime*tunnelBeamsEndRotation + fromTime*tunnelBeamsStartRotation;
			float tunnelHeightBeams=onTime*tunnelBeamHeightEnd + fromTime*tunnelBeamHeightStart;
			float tunnelWidthBeams=onTime*tunnelBeamWidthEnd + fromTime*tunnelBeamWidthStart;
			float tunnelThicknessBeams=onTime*tunnelBeamThicknessEnd + fromTime*tunnelBeamThicknessStart;
			float tunnelDepthBeams=onTime*tunnelBeamDepthEnd + fromTime*tunnelBeamDepthStart;
			float tunnelOffsetXBeams=onTime*tunnelBeamOffsetEndX + fromTime*tunnelBeamOffsetStartX;
			float tunnelOffsetYBeams=onTime*tunnelBeamOffsetEndY + fromTime*tunnelBeamOffsetStartY;
			
			float tunnelRotationRings=onTime*tunnelRingEndRotation + fromTime*tunnelRingStartRotation;
			float tunnelHeightRings=onTime*tunnelRingHeightEnd + fromTime*tunnelRingHeightStart;
			float tunnelWidthRings=onTime*tunnelRingWidthEnd + fromTime*tunnelRingWidthStart;
			float tunnelThicknessRings=onTime*tunnelRingThicknessEnd + fromTime*tunnelRingThicknessStart;
			float tunnelOffsetXRings=onTime*tunnelRingOffsetEndX + fromTime*tunnelRingOffsetStartX;
			float tunnelOffsetYRings=onTime*tunnelRingOffsetEndY + fromTime*tunnelRingOffsetStartY;
			
			float sideObjectsWidth=onTime*sideObjectsWidthEnd + fromTime*sideObjectsWidthStart;
			
			
			float xOffset=0;
			float yOffset=0;
			
			int numSegs=hLine+1;

			if (inTYPE>=TYPE_CENTER_0)
			{
				if (inTYPE>TYPE_CENTER_0)
				{
					numSegs=left?numSegs_CenterLeft:numSegs_CenterRight;
				}
				for (int i=0;i<numSegs;i++){
					xOffset+=dir*carriageWidth;}
			}

			if (inTYPE==TYPE_GROUNDSEAM_1)
			{
				xOffset=0;
			}

			// Under-centre lines in split mode. Left lines sit at (hLine - numSegs_CenterLeft) ×
			// carriageWidth and right lines at (hLine + 1) × carriageWidth, so with one segment
			// per side they lie below the centre lines at ±0.2. Double bottom puts them back on
			// the spine.
			if (inTYPE == TYPE_SPLITMIDDLE_2)
			{
				if (skinSplit_Bottom)
				{
					if (left)
					{
						xOffset=(-numSegs_CenterLeft+hLine)*carriageWidth;
					}
					else
					{
						xOffset=((1+hLine))*carriageWidth;
					}
				}
				if (skinDouble_Bottom)
				{	
					xOffset=0;
				}
			}

			int numSegsL=hLine+1;
			// Lane widths are added the same way. Right lanes switch to the segmentWidthRight pair
			// when either of its values is not -1.
			if (inTYPE>=TYPE_LANE_3)
			{
				if (inTYPE>TYPE_LANE_3)
				{
					numSegsL=left?numSegs_LaneLeft:numSegs_LaneRight;
				}
				
				for (int i=0;i<numSegsL;i++){
					if (!left)
					{
						if (segmentWidthRightStart!=-1 || segmentWidthRightEnd!=-1){
					
							xOffset+=dir*segmentWidthRight;
						}else{
							xOffset+=dir*segmentWidth;}
					}
					else
					{
						xOffset+=dir*segmentWidth;}
				}
			}
			
			
			int numSegs2=hLine+1;
			float fakeWidth=0;
			
			// Sidewalk block. It also runs for every type outside the sidewalk, which then gets
			// the sidewalk's width and its sidewalkOffset.
			if (inTYPE>=TYPE_SIDEWALK_4)
			{
				int numSegsV=left?numSegs_SidewalkLeft:numSegs_SidewalkRight;
				
				float beefSegs=0;
				if (numSegs_SidewalkLeft>0)
					beefSegs=(float)(hLine+1)/(float)(numSegs_SidewalkLeft); //adding + 1 so that the last bit is only anything if it's a 1-n segment..
				if (left)
				{
					if (leftSidewalkRaised)
					{
						if (hLine==0 || hLine<numSegs_SidewalkLeft-1)
						{
							fakeWidth=(Mathf.Sin(beefSegs*Mathf.PI*1f)+1f);
						}
						if (hLine==1 && numSegs_SidewalkLeft==2)
						{
							fakeWidth=1f; //hack to make an extra center divot if we only have corner width and center lane width.
						}
					}
					else
					{
						fakeWidth=(Mathf.Sin(beefSegs*Mathf.PI*1f));
					}
				}
				if (!left)
				{
					if (rightSidewalkRaised)
					{
						if (hLine==0 || hLine<numSegs_SidewalkRight-1)
						{
							fakeWidth=(Mathf.Sin(beefSegs*Mathf.PI*1f)+1f);
						}
						if (hLine==1 && numSegs_SidewalkRight==2)
						{
							fakeWidth=1f; //hack to make an extra center divot if we only have corner width and center lane width.
						}
					}
					else
					{
						fakeWidth=(Mathf.Sin(beefSegs*Mathf.PI*1f));
					}
				}
					
				// Bands outside the sidewalk count all its lines. Tunnel types and above count
				// just one, and on a raised side that one is skipped, so they add only
				// sidewalkOffset.
				if (inTYPE>TYPE_SIDEWALK_4)
				{
					numSegs2=numSegsV;
				}

				if (inTYPE >= TYPE_TUNNEL_INNER_6)
				{
					numSegs2 = 1;
				}
				
				
				for (int i=0;i<numSegs2;i++){
					bool doSeg=true;
					if (left && leftSidewalkRaised || !left && rightSidewalkRaised)
					{
						if (i==0 || i==numSegsV-1)
							doSeg=false;
						if (i==1 && numSegsV==2)
							doSeg=true;
					}
					if (doSeg)
						xOffset+=dir*sidewalkWidth;}

				
				xOffset+=dir*sidewalkOffset;
				
				
				
				
			}
			
			int numSegs3=hLine+1;
			// Only the ground type itself adds ground widths and groundOffset. Every type numbered
			// above it skips them.
			if (inTYPE>=TYPE_GROUND_5 && inTYPE < TYPE_TUNNEL_INNER_6)
			{
				if (inTYPE>TYPE_GROUND_5)
				{
					numSegs3=left?numSegs_GroundLeft:numSegs_GroundRight;
				}
				


				for (int i=0;i<numSegs3;i++){
					xOffset+=dir*groundWidth; }
				
				xOffset+=dir*groundOffset;
			}
			

			


			// The first variable holds the start height and the second the end height, and the
			// interpolation below pairs them that way. Caps zero the height at their own end
			// sample.
			float sidewalkHeightFinal=sidewalkHeightStart; float sidewalkHeightFinalStart=sidewalkHeightEnd;
			if (addCaps && onTime==0)
			{
				sidewalkHeightFinal=0f;
			}
			if (addEndCaps && fromTime==0)
			{
				sidewalkHeightFinalStart=0f;
			}

			if (inTYPE==TYPE_SIDEWALK_4 && fakeWidth!=0){
				yOffset=(onTime*sidewalkHeightFinalStart + fromTime*sidewalkHeightFinal)*fakeWidth;}


			// Ground, split and seam lines take their height from the ground pair. An end whose
			// groundRelative flag is false contributes nothing here; for the ground type its share
			// is added in plain Y after placement.
			if (inTYPE==TYPE_GROUND_5 || inTYPE == TYPE_SPLITMIDDLE_2 || inTYPE == TYPE_GROUNDSEAM_1)
			{
				float timeRelativeToGroundStart=onTime;
				float timeRelativeToGroundEnd=fromTime;
				if (!groundRelativeStart)
				{
					timeRelativeToGroundEnd=0;
				}
				if (!groundRelativeEnd)
				{
					timeRelativeToGroundStart=0;
				}
				yOffset=0;
				yOffset=timeRelativeToGroundStart*groundHeightEnd+timeRelativeToGroundEnd*groundHeightStart;
			}


			// Tunnel ring: xOffset, the road's right-hand width, becomes the radius. Corner hLine
			// sits at angle -(hLine / n × 360°, plus half a step when flat-topped, plus
			// tunnelRotation). With 4 segments and a flat top, corner 0 is at -45°, so it lands at
			// cos 0.707 and sin -0.707 of the radius, before the width and height factors and
			// offsets.
			if (inTYPE==TYPE_TUNNEL_INNER_6 || inTYPE==TYPE_TUNNEL_OUTER_7)
			{
				float radians=((float)hLine/(float)numTunnelSegments)*Mathf.PI*2f;

				if (tunnelHasFlatTop){radians+=(1f/(float)numTunnelSegments)*Mathf.PI*2f*0.5f;}
				radians+=tunnelRotation*Mathf.Deg2Rad;
				radians*=-1f;
				
				float onWidth=Mathf.Cos(radians);
				float onHeight=Mathf.Sin(radians);
				
				
				float gotWidth=onWidth*xOffset*tunnelWidth;
				float gotHeight=onHeight*xOffset*tunnelHeight;
				
				
				if (inTYPE==TYPE_TUNNEL_OUTER_7)
				{
					float overThik=tunnelThickness+1f;
					gotWidth*=overThik;
					gotHeight*=overThik;
				}

				gotWidth+=tunnelOffsetX;
				gotHeight+=tunnelOffsetY;
				xOffset=gotWidth;
				yOffset=gotHeight;

			}

			// Same placement for the rings, using the ring segment count, rotation, size factors,
			// thickness and offsets.
			if (inTYPE==TYPE_TUNNELRING_INNER_8 || inTYPE==TYPE_TUNNELRING_OUTER_9)
			{
				float radians=((float)hLine/(float)tunnelRingSegments)*Mathf.PI*2f;
				
				if (tunnelRingFlatTop){radians+=(1f/(float)tunnelRingSegments)*Mathf.PI*2f*0.5f;}
				radians+=tunnelRotationRings*Mathf.Deg2Rad;
				radians*=-1f;
				
				float onWidth=Mathf.Cos(radians);
				float onHeight=Mathf.Sin(radians);
				
				
				float gotWidth=onWidth*xOffset*tunnelWidthRings;
				float gotHeight=onHeight*xOffset*tunnelHeightRings;
				
				
				if (inTYPE==TYPE_TUNNELRING_OUTER_9)
				{
					float overThik=tunnelThicknessRings+1f;
					gotWidth*=overThik;
					gotHeight*=overThik;
				}
				
				gotWidth+=tunnelOffsetXRings;
				gotHeight+=tunnelOffsetYRings;
				xOffset=gotWidth;
				yOffset=gotHeight;
				
			}

			//do beams for x cross-sections

			if (inTYPE == TYPE_TUNNEL_MID_8)
			{
				
				// Beam cross-section on the ring. The bottom corners (tunnelFlag 0 and 1) sit at
				// the beam angle minus and plus half of tunnelBeamThickness. The top corners
				// (tunnelFlag 2 and 3) are those points plus the vector from their midpoint to a
				// point at radius + tunnelBeamDepth on the beam angle.
				float radians=((float)hLine/(float)tunnelBeamSegments)*Mathf.PI*2f;
				
				if (!tunnelBeamFlatTop && inTYPE == TYPE_TUNNEL_MID_8){radians+=(1f/(float)tunnelBeamSegments)*Mathf.PI*2f*0.5f;}
				radians+=tunnelRotationBeams*Mathf.Deg2Rad;
				radians*=-1f;
				
				
				float leftWidth=Mathf.Cos(radians-tunnelThicknessBeams*0.5f)*xOffset*tunnelWidthBeams;
				float leftHeight=Mathf.Sin(radians-tunnelThicknessBeams*0.5f)*xOffset*tunnelHeightBeams;
				
				float rightWidth=Mathf.Cos(radians+tunnelThicknessBeams*0.5f)*xOffset*tunnelWidthBeams;
				float rightHeight=Mathf.Sin(radians+tunnelThicknessBeams*0.5f)*xOffset*tunnelHeightBeams;
				
				float zWidth=Mathf.Cos(radians)*(xOffset+tunnelDepthBeams);
				float zHeight=Mathf.Sin(radians)*(xOffset+tunnelDepthBeams);
				
				
				
				if (tunnelFlag==0)
				{//left/down
					xOffset=leftWidth;
					yOffset=leftHeight;
				}
				else if(tunnelFlag==1)
				{//right/down
					xOffset=rightWidth;
					yOffset=rightHeight;
				}
				
			
				if (tunnelFlag == 2 || tunnelFlag == 3)
				{//left up//right up... cycle through tubes
					
					Vector2 leftPoint=new Vector2(leftWidth,leftHeight);
					Vector2 rightPoint=new Vector2(rightWidth,rightHeight);
					Vector2 centreLineOnTube=(leftPoint+rightPoint)*0.5f;
					
					Vector2 zLinePoint=new Vector2(zWidth,zHeight);
					Vector2 zOffsetVector = zLinePoint - centreLineOnTube;
					
					
					// With the push zeroed at a flattened end, the top corners fall onto the
					// bottom corners and the beam closes to a flat edge there.
					if ((flattenTunnelBeamStarts && iSegment == 0) || (flattenTunnelBeamEnds && iSegment == lengthSegs))
					{
						zOffsetVector = Vector2.zero;
					}

					Vector2 finalPointLeft=leftPoint+zOffsetVector;
					Vector2 finalPointRight=rightPoint+zOffsetVector;

					if (tunnelFlag == 2)
					{ //left up
						xOffset=finalPointLeft.x;
						yOffset=finalPointLeft.y;
					}
					
					if (tunnelFlag == 3)
					{//right up
						xOffset=finalPointRight.x;
						yOffset=finalPointRight.y;
					}
				}
				
				xOffset+=tunnelOffsetXBeams;
				yOffset+=tunnelOffsetYBeams;
			}
			

			#region non-curve types (side colliders, barriers and posts)
			
			int numForNonCurves=hLine;
			
			if (inTYPE==TYPE_TRIGGER_BOTTOM_8)
			{
				for (int i=0;i<numForNonCurves;i++){
					xOffset+=dir*triggerWidth;}
				xOffset+=dir*triggerBumps;
				yOffset=triggerBottom;
			}
			
			if (inTYPE==TYPE_TRIGGER_TOP_9)
			{
				for (int i=0;i<numForNonCurves;i++){
					xOffset+=dir*triggerWidth;}
				xOffset+=dir*triggerBumps;
				yOffset=triggerHeight;
			}
			
			int numForNonCurves2=hLine;
			
			if (inTYPE==TYPE_BARRIER_BOTTOMS_10 || inTYPE==TYPE_POST_BOTTOM_14 || inTYPE==TYPE_LIGHTS_SIDE_24)
			{
				for (int i=0;i<numForNonCurves2;i++){
					xOffset+=dir*barrierBottomWidth;}
				xOffset+=dir*barrierOffset;
				yOffset=barrierBottomHeight;
			}
			if (inTYPE==TYPE_BARRIER_TOPS_11 || inTYPE==TYPE_POST_TOP_16)
			{
				for (int i=0;i<numForNonCurves2;i++){
					xOffset+=dir*barrierTopWidth;}
				xOffset+=dir*barrierOffset;
				yOffset=barrierTopHeight;
			}
			
			
			// Supports sit on the spine at ground height plus the interpolated Y offset. The
			// bottom set is lowered along the section's up axis here unless middleSupportsVertical
			// lowers it in plain Y later.
			if (inTYPE==TYPE_SUPPORTS_BOTTOM_18 || inTYPE==TYPE_SUPPORTS_TOP_20)
			{
				xOffset=0;
				yOffset=groundHeight+supportBottomHeight;
				
				if (inTYPE==TYPE_SUPPORTS_BOTTOM_18 && !middleSupportsVertical)
				{
					yOffset-=middleSupportHeight;
				}
				

				
			}
			
			
			if (inTYPE==TYPE_POST_BOTTOM_14)
			{
				
				xOffset+=dir*postOffsety;
				yOffset=postBottomHeight;
			}
			// Post tops add postHeightTop to the barrier-top height already in yOffset.
			if (inTYPE==TYPE_POST_TOP_16)
			{
				
				xOffset+=dir*postOffsety;
				yOffset+=postTopHeight;
			}
			// Side objects sit sideObjectsWidth beyond the barrier-bottom line, at the spine's
			// height.
			if (inTYPE==TYPE_LIGHTS_SIDE_24)
			{
				
				xOffset+=dir*sideObjectsWidth;
				yOffset=0;
			}
			#endregion
			
			
			Quaternion offsetRotation=Quaternion.identity;
			
			Vector3 posOffset=Vector3.zero;
			
			
			Vector3 spinePos=Vector3.zero;
			
			Vector3 dirNorm=Right (offsetRotation);
			
			Vector3 tempPos=transform.up;
			
			
			// The first and last samples use the exact start and end positions and rotations, so
			// the joints between chained roads line up. Interior samples use the spine point with
			// a frame built below.
			if (iSegment==0)
			{
				posOffset=startPos;

				offsetRotation=startRotation;
				
				spinePos=posOffset;

				dirNorm=Right(offsetRotation);
				tempPos=Up(offsetRotation);
				
			}
			else if (iSegment==spineSegs.Count-1)
			{
				posOffset=endPos;
				spinePos=posOffset;
				
				offsetRotation=endRotation;
				dirNorm=Right(offsetRotation);
				tempPos=Up(offsetRotation);
			}
			else
			{
				posOffset=spineSegs[iSegment];

				spinePos=posOffset;
				

				offsetRotation=Quaternion.Lerp(startRotation,endRotation,fromTime);
				
				// The interior frame looks toward the next sample with the transform's up, then
				// applies the bank angle. With loop_smoothing on, the whole frame is replaced by
				// the rotation interpolated between the two ends at onTime.
				Vector3 myForward=(spineSegs[iSegment+1]-spineSegs[iSegment]).normalized;
				

				
				offsetRotation=Quaternion.LookRotation(myForward,tempPos);
				
				offsetRotation*=Quaternion.Euler(myForward.normalized*bankAngle);
				dirNorm=Right (offsetRotation);
				if(loop_smoothing)
				{
					Quaternion temp=Quaternion.Lerp(startRotation,endRotation,onTime);
					tempPos=Up(temp);
					dirNorm=Right (temp);
					offsetRotation=temp;
				}
			}
			
			
			// Offsets are applied in the sample's frame: up first, then sideways from that raised
			// point. normPos is kept to orient side objects.
			Vector3 normPos=spinePos+(tempPos*yOffset);
			spinePos=normPos+(dirNorm*xOffset);
			
			// Second half of the ground split: the share of any end whose groundRelative flag is
			// false is added in plain Y. For example, with start height 1, end height 0 and
			// groundRelativeStart false, the middle sample (fromTime 0.5) gets 0 along up above
			// and 0.5 added here.
			if (inTYPE==TYPE_GROUND_5)
			{
				
				float timeRelativeToGroundStart=onTime;
				float timeRelativeToGroundEnd=fromTime;
				if (groundRelativeStart)
				{
					timeRelativeToGroundEnd=0;
				}
				if (groundRelativeEnd)
				{
					timeRelativeToGroundStart=0;
				}
				yOffset=0;
				yOffset=timeRelativeToGroundStart*groundHeightEnd+timeRelativeToGroundEnd*groundHeightStart;
				
				spinePos+=new Vector3(0,yOffset,0);
			}
			
			
			// Side objects: moves the current object in myLights to this local position. Nothing
			// is appended to whichList, so callers pass a list that is thrown away.
			if (inTYPE==TYPE_LIGHTS_SIDE_24)
			{
				
				myLights[currentLight].transform.localPosition=spinePos;

				if (sideObjectsRelativeAngle)
				{
				
					if (!left)
					{
						myLights[currentLight].transform.forward=tempTransform.right*-1f;
					}
					
					if (left)
					{
						myLights[currentLight].transform.forward=tempTransform.right*1f;
						
					}
					
					// Keeps only the local y and z angles, dropping the tilt from the x angle.
					myLights[currentLight].transform.localEulerAngles=new Vector3(0,myLights[currentLight].transform.localEulerAngles.y,myLights[currentLight].transform.localEulerAngles.z);
				}
				else
				{
					Quaternion newRot=Quaternion.LookRotation(normPos-spinePos,tempTransform.up);
					myLights[currentLight].transform.rotation=newRot;
				}
				
			}
			else
			if (inTYPE==TYPE_SUPPORTS_BOTTOM_18 || inTYPE==TYPE_SUPPORTS_TOP_20)
			{
				
				// Support footprint: half the width across and, unless middleSupportDepth is set,
				// the same half-width along the road. A set depth is taken as the half-depth
				// directly.
				float finalHalfWidth = middleSupportWidth*0.5f;
				
				float finalHalfDepth = middleSupportWidth*0.5f;
				
				if (middleSupportDepth!=-1f)
				{
					finalHalfDepth=middleSupportDepth;
				}
				
				
				Vector3 cornerOneBottom=spinePos;
				Vector3 cornerTwoBottom=spinePos;
				Vector3 cornerThreeBottom=spinePos;
				Vector3 cornerFourBottom=spinePos;
				
				// Vertical mode lays the footprint out around the unlowered point, then sets all
				// four corners to the lowered height, which gives a level bottom face.
				if (inTYPE==TYPE_SUPPORTS_BOTTOM_18 && middleSupportsVertical)
				{
					spinePos+=-1f*Vector3.up*middleSupportHeight;
					float heigthOfVerts= spinePos.y;
					cornerOneBottom+=(tempTransform.right*-finalHalfWidth)+(tempTransform.forward*-finalHalfDepth);
					cornerTwoBottom+=(tempTransform.right*-finalHalfWidth)+(tempTransform.forward*finalHalfDepth);
					cornerThreeBottom+=(tempTransform.right*finalHalfWidth)+(tempTransform.forward*finalHalfDepth);
					cornerFourBottom+=(tempTransform.right*finalHalfWidth)+(tempTransform.forward*-finalHalfDepth);
					
					cornerOneBottom.y=heigthOfVerts;
					cornerTwoBottom.y=heigthOfVerts;
					cornerThreeBottom.y=heigthOfVerts;
					cornerFourBottom.y=heigthOfVerts;
				}
				else
				{
					cornerOneBottom+=(tempTransform.right*-finalHalfWidth)+(tempTransform.forward*-finalHalfDepth);
					cornerTwoBottom+=(tempTransform.right*-finalHalfWidth)+(tempTransform.forward*finalHalfDepth);
					cornerThreeBottom+=(tempTransform.right*finalHalfWidth)+(tempTransform.forward*finalHalfDepth);
					cornerFourBottom+=(tempTransform.right*finalHalfWidth)+(tempTransform.forward*-finalHalfDepth);
				}
				
				
				// Each call appends four corners in the order (-x,-z), (-x,+z), (+x,+z), (+x,-z)
				// of tempTransform's axes. The bottom call followed by the top call gives the 8
				// points per box that updateMesh reads.
				whichList.Add(cornerOneBottom);
				whichList.Add(cornerTwoBottom);
				whichList.Add(cornerThreeBottom);
				whichList.Add(cornerFourBottom);
				
				
				return;
			}
			else
			if (inTYPE==TYPE_POST_BOTTOM_14 || inTYPE==TYPE_POST_TOP_16)
			{
				
				// The post footprint is a square of side postWidth along tempTransform's axes, not
				// the sample frame's, so every post footprint shares one orientation.
				float finalHalfWidth = postWidth*0.5f;
				
				Vector3 cornerOne=spinePos+(tempTransform.right*-finalHalfWidth)+(tempTransform.forward*-finalHalfWidth);
				Vector3 cornerTwo=spinePos+(tempTransform.right*-finalHalfWidth)+(tempTransform.forward*finalHalfWidth);
				Vector3 cornerThree=spinePos+(tempTransform.right*finalHalfWidth)+(tempTransform.forward*finalHalfWidth);
				Vector3 cornerFour=spinePos+(tempTransform.right*finalHalfWidth)+(tempTransform.forward*-finalHalfWidth);
				
				
				whichList.Add(cornerOne);
				whichList.Add(cornerTwo);
				whichList.Add(cornerThree);
				whichList.Add(cornerFour);
				
				
				return;
				
			}
			else
			{ //any other road type is a single segmentWidth
				whichList.Add(spinePos);
				return;
			}
		}
		
		/// <summary>
		/// Rebuilds every offset-line list from the current spine by calling doSideStrip for each
		/// line at each sample, then places the box corners, side objects and trigger lines. Each
		/// line list ends with spineSegs.Count points, indexed from the spine outward. It must run
		/// after updateBezier and before generateStrips and updateMesh.
		/// </summary>
		public void updateSides()
		{
			
			if (ANY_DISABLE) {return;}


			groundSeamSegs=new List<List<Vector3>>();
			
			underLeftCarriageSegs=new List<List<Vector3>>();
			
			underRightCarriageSegs=new List<List<Vector3>>();

			leftCarriageSegs=new List<List<Vector3>>();
			rightCarriageSegs=new List<List<Vector3>>();

			leftSegs=new List<List<Vector3>>();
			rightSegs=new List<List<Vector3>>();

			leftSidewalkSegs=new List<List<Vector3>>();
			rightSidewalkSegs=new List<List<Vector3>>();
			
			leftGroundSegs=new List<List<Vector3>>();
			rightGroundSegs=new List<List<Vector3>>();
			
			
			leftTriggerTops=new List<List<Vector3>>();
			leftTriggerBottoms=new List<List<Vector3>>();
			rightTriggerTops=new List<List<Vector3>>();
			rightTriggerBottoms=new List<List<Vector3>>();

			leftBarrierBottoms=new List<List<Vector3>>();
			leftBarrierTops=new List<List<Vector3>>();
			
			rightBarrierBottoms=new List<List<Vector3>>();
			rightBarrierTops=new List<List<Vector3>>();
			
			leftRightPostBottomsTops=new List<Vector3>();
			
			tunnelStrips =new List<List<Vector3>>();
			tunnelStripsOuter =new List<List<Vector3>>();
			
			
			tunnelRings =new List<List<Vector3>>();
			tunnelRingsOuter =new List<List<Vector3>>();
			
			beamStripsBL=new List<List<Vector3>>();
			beamStripsBR=new List<List<Vector3>>();
			beamStripsTL=new List<List<Vector3>>();
			beamStripsTR=new List<List<Vector3>>();

			// Seam and under-centre lines exist only for split or double bottoms. generateStrips
			// adds them to the cross-section under the same test, so the two conditions must stay
			// in step.
			if (skinSplit_Bottom || skinDouble_Bottom)
			{
				groundSeamSegs.Add(new List<Vector3>());
				
				for (int seg=0;seg<spineSegs.Count;seg++){
					
					doSideStrip(0,seg,true,groundSeamSegs[0],TYPE_GROUNDSEAM_1,false,false,false,false);
				}
			}

			// Centre lines come first. cL is the line number counted out from the spine.
			for (int cL=0;cL<numSegs_CenterLeft;cL++){
					
					leftCarriageSegs.Add(new List<Vector3>());
					
					for (int seg=0;seg<spineSegs.Count;seg++){
						
						doSideStrip(cL,seg,true,leftCarriageSegs[cL],TYPE_CENTER_0,true,false,false,false);
					}
				
			}

			for (int cR=0;cR<numSegs_CenterRight;cR++){
				
				rightCarriageSegs.Add(new List<Vector3>());
				
				for (int seg=0;seg<spineSegs.Count;seg++){
					
					doSideStrip(cR,seg,false,rightCarriageSegs[cR],TYPE_CENTER_0,true,false,false,false);
				}
				
			}

			
			if (skinSplit_Bottom || skinDouble_Bottom)
			{
				for (int cL=0;cL<numSegs_CenterLeft;cL++){
					
					underLeftCarriageSegs.Add(new List<Vector3>());
					
					for (int seg=0;seg<spineSegs.Count;seg++){
						
						doSideStrip(cL,seg,true,underLeftCarriageSegs[cL],TYPE_SPLITMIDDLE_2,false,false,false,false);
					}
					
				}

				for (int cR=0;cR<numSegs_CenterRight;cR++){
					
					underRightCarriageSegs.Add(new List<Vector3>());
					
					for (int seg=0;seg<spineSegs.Count;seg++){
						
						doSideStrip(cR,seg,false,underRightCarriageSegs[cR],TYPE_SPLITMIDDLE_2,false,false,false,false);
					}
					
				}
			}
			
			for (int nL=0;nL<numSegs_LaneLeft;nL++){
				
				leftSegs.Add(new List<Vector3>());
				
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(nL,seg,true,leftSegs[nL],TYPE_LANE_3,false,true,false,false);
				}
			}
			
			for (int nR=0;nR<numSegs_LaneRight;nR++){
				
				rightSegs.Add(new List<Vector3>());
				
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(nR,seg,false,rightSegs[nR],TYPE_LANE_3,false,true,false,false);
				}
			}
			
			
			//sidewalks
			
			for (int sL=0;sL<numSegs_SidewalkLeft;sL++){
				
				leftSidewalkSegs.Add(new List<Vector3>());
				
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(sL,seg,true,leftSidewalkSegs[sL],TYPE_SIDEWALK_4,false,false,true,false);
				}
			}
			for (int sR=0;sR<numSegs_SidewalkRight;sR++){
				
				rightSidewalkSegs.Add(new List<Vector3>());
				
				for (int seg=0;seg<spineSegs.Count;seg++){
					
					doSideStrip(sR,seg,false,rightSidewalkSegs[sR],TYPE_SIDEWALK_4,false,false,true,false);
				}
			}
			
			//ground
			for (int gL=0;gL<numSegs_GroundLeft;gL++){
				
				leftGroundSegs.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(gL,seg,true,leftGroundSegs[gL],TYPE_GROUND_5,false,false,false,true);
				}
				
				// Stops before the last sample, so the final ground point keeps its own height.
				if (groundDirectToEnd){
					for (int seg=0;seg<spineSegs.Count-1;seg++){
						Vector3 old=leftGroundSegs[gL][seg];
						old.y=leftGroundSegs[gL][0].y;
						leftGroundSegs[gL][seg]=old;
					}
				}
			}
			for (int gR=0;gR<numSegs_GroundRight;gR++){
				
				rightGroundSegs.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(gR,seg,false,rightGroundSegs[gR],TYPE_GROUND_5,false,false,false,true);
				}
				if (groundDirectToEnd){
					for (int seg=0;seg<spineSegs.Count-1;seg++){
						Vector3 old=rightGroundSegs[gR][seg];
						old.y=rightGroundSegs[gR][0].y;
						rightGroundSegs[gR][seg]=old;
					}
				}
			}
			

			//trigger bumps, barriers, posts
			
			for (int r=0;r<2;r++){
				// Barrier lines are built on both sides whatever barrierLeft and barrierRight say:
				// two lines each for bottoms and for tops.
				rightBarrierBottoms.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(r,seg,false,rightBarrierBottoms[r],TYPE_BARRIER_BOTTOMS_10,false,false,false,false);
				}
			}
			for (int r=0;r<2;r++){
				rightBarrierTops.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(r,seg,false,rightBarrierTops[r],TYPE_BARRIER_TOPS_11,false,false,false,false);
				}
			}
			
			

			for (int l=0;l<2;l++){
				leftBarrierBottoms.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(l,seg,true,leftBarrierBottoms[l],TYPE_BARRIER_BOTTOMS_10,false,false,false,false);
				}
			}
			for (int l=0;l<2;l++){
				leftBarrierTops.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(l,seg,true,leftBarrierTops[l],TYPE_BARRIER_TOPS_11,false,false,false,false);
				}
			}

			// Each ring corner gets an inner and an outer line. Then the first and last edge of
			// every line is stretched by the Z offsets. For example, an edge of length 2.5 with
			// tunnelOffsetStartZInner 0.5 moves point 0 to 3.0 from point 1 along the same
			// direction.
			if (hasTunnel)
			{
				for (int n=0;n<numTunnelSegments;n++){
					
					tunnelStrips.Add(new List<Vector3>());
					tunnelStripsOuter.Add(new List<Vector3>());
					
					for (int seg=0;seg<spineSegs.Count;seg++){

						doSideStrip(n,seg,false,tunnelStrips[n],TYPE_TUNNEL_INNER_6,false,false,false,false);
						doSideStrip(n,seg,false,tunnelStripsOuter[n],TYPE_TUNNEL_OUTER_7,false,false,false,false);
						
					}
				}

				for (int n=0;n<numTunnelSegments;n++){

					float distance=0;
					// Needs at least two samples per line, that is lengthSegs of at least 1.
					Vector3 edge=tunnelStrips[n][0]-tunnelStrips[n][1];

					distance=edge.magnitude;
					edge=edge.normalized*(distance+tunnelOffsetStartZInner);
					tunnelStrips[n][0]=tunnelStrips[n][1]+edge;

					edge=tunnelStripsOuter[n][0]-tunnelStripsOuter[n][1];
					distance=edge.magnitude;
					edge=edge.normalized*(distance+tunnelOffsetStartZOuter);
					tunnelStripsOuter[n][0]=tunnelStripsOuter[n][1]+edge;

					int lastPointA=tunnelStrips[n].Count-1;
					int secondLastPointA=lastPointA-1;
					edge=tunnelStrips[n][lastPointA]-tunnelStrips[n][secondLastPointA];
					
					distance=edge.magnitude;
					edge=edge.normalized*(distance+tunnelOffsetEndZInner);
					tunnelStrips[n][lastPointA]=tunnelStrips[n][secondLastPointA]+edge;
					
					edge=tunnelStripsOuter[n][lastPointA]-tunnelStripsOuter[n][secondLastPointA];
					distance=edge.magnitude;
					edge=edge.normalized*(distance+tunnelOffsetEndZOuter);
					tunnelStripsOuter[n][lastPointA]=tunnelStripsOuter[n][secondLastPointA]+edge;

				}
			}
			// Ring corner lines use the ring geometry but get no end stretching.
			if (hasTunnelRings)
			{
				for (int n=0;n<tunnelRingSegments;n++){
					
					tunnelRings.Add(new List<Vector3>());
					tunnelRingsOuter.Add(new List<Vector3>());
					
					for (int seg=0;seg<spineSegs.Count;seg++){
						
						doSideStrip(n,seg,false,tunnelRings[n],TYPE_TUNNELRING_INNER_8,false,false,false,false);
						doSideStrip(n,seg,false,tunnelRingsOuter[n],TYPE_TUNNELRING_OUTER_9,false,false,false,false);
						
					}
				}
			}

			if (hasTunnelBeams)
			{
				for (int n=0;n<tunnelBeamSegments;n++){
					
					beamStripsBL.Add(new List<Vector3>());
					beamStripsBR.Add(new List<Vector3>());
					beamStripsTL.Add(new List<Vector3>());
					beamStripsTR.Add(new List<Vector3>());
					
					// tunnelFlag selects the corner for the call that follows. The four calls per
					// sample must stay in this order to fill BL, BR, TL and TR.
					for (int seg=0;seg<spineSegs.Count;seg++){
						tunnelFlag=0;
						doSideStrip(n,seg,false,beamStripsBL[n],TYPE_TUNNEL_MID_8,false,false,false,false);
						tunnelFlag=1;
						doSideStrip(n,seg,false,beamStripsBR[n],TYPE_TUNNEL_MID_8,false,false,false,false);
						tunnelFlag=2;
						doSideStrip(n,seg,false,beamStripsTL[n],TYPE_TUNNEL_MID_8,false,false,false,false);
						tunnelFlag=3;
						doSideStrip(n,seg,false,beamStripsTR[n],TYPE_TUNNEL_MID_8,false,false,false,false);
						
					}
				}
			}



			// Boxes are appended in sample order: left post, right post, then support, each as
			// bottom corners followed by top corners. updateMesh relies only on the count and the
			// grouping of 8 points.
			numCubes=0;
			for (int seg=0;seg<spineSegs.Count;seg++){
				
				
				if (leftBarrierPosts){
					doSideStrip(0,seg,true,leftRightPostBottomsTops,TYPE_POST_BOTTOM_14,false,false,false,false);
					doSideStrip(0,seg,true,leftRightPostBottomsTops,TYPE_POST_TOP_16,false,false,false,false);
					numCubes++;
				}
				
				if (rightBarrierPosts){
					doSideStrip(0,seg,false,leftRightPostBottomsTops,TYPE_POST_BOTTOM_14,false,false,false,false);
					doSideStrip(0,seg,false,leftRightPostBottomsTops,TYPE_POST_TOP_16,false,false,false,false);
					numCubes++;
				}

				if (hasMiddleSupports)
				{
						// These clamps write back to the public fields themselves.
						if (middleSupportSpacing<1){
							middleSupportSpacing=1;}
						if (middleSupportOffset>middleSupportSpacing){
							middleSupportOffset=middleSupportSpacing;}
						
						if (seg%middleSupportSpacing==middleSupportOffset)
						{
							doSideStrip(0,seg,false,leftRightPostBottomsTops,TYPE_SUPPORTS_BOTTOM_18,false,false,false,false);
							doSideStrip(0,seg,false,leftRightPostBottomsTops,TYPE_SUPPORTS_TOP_20,false,false,false,false);
							numCubes++;
						}
				}
				
			}

			
			//do lights
			
			bool remakeLights=false;
			currentLight=0;
			
			
			List<Vector3> fakeLight=new List<Vector3>();

			// A side object destroyed outside this code compares equal to null in Unity and forces
			// a full remake.
			for (int q=0;q<myLights.Count;q++){
				if (myLights[q]==null)
				{
					remakeLights=true;
				}
			}
			
			currentLight=0;
			currentNumLights=0;
			
			// This first pass only counts. The placing pass below walks the same samples and sides
			// in the same order, so currentLight ends at currentNumLights and stays within
			// myLights.
			for (int seg=0;seg<spineSegs.Count;seg++){
				
				if (sideObjectsLeft || sideObjectsRight){
					if (sideObjectsSpacing<1){sideObjectsSpacing=1;}
					if (sideObjectsOffset>sideObjectsSpacing){sideObjectsOffset=sideObjectsSpacing;}
					
					if (seg%sideObjectsSpacing==sideObjectsOffset)
					{
						if (sideObjectsLeft){
							currentNumLights++;
						}
						
						
						if (sideObjectsRight){
							currentNumLights++;
						}
					}
				}
			}
			
			
			// Rebuilds all side objects when the count has changed since the last rebuild or one
			// is missing. Otherwise the existing ones are only moved.
			if (lastNumLights!=currentNumLights || remakeLights)
			{
				foreach (GameObject lightBit in myLights)
				{
					if (lightBit!=null){
						DestroyImmediate(lightBit);
					}
				}
				
				myLights=new List<GameObject>();
				
				for (int q=0;q<currentNumLights;q++){
					
					GameObject lb;
					
					if (prototypeLight!=null){
						lb=(GameObject)Instantiate(prototypeLight);
						lb.name="roadLight_"+prototypeLight.name;
						
						
					}else{
						
						lb=new GameObject();
						lb.name="roadLight_blank";
					}
					
					// Copies of an inactive prototype are switched on.
					if (!lb.activeSelf)lb.SetActive(true);
					
					lb.transform.parent=transform;
					myLights.Add(lb);
				}
			}
			
			
			
			
			for (int seg=0;seg<spineSegs.Count;seg++){
				
				if (sideObjectsLeft || sideObjectsRight){
					if (sideObjectsSpacing<1){sideObjectsSpacing=1;}
					if (sideObjectsOffset>sideObjectsSpacing){sideObjectsOffset=sideObjectsSpacing;}
					
					if (seg%sideObjectsSpacing==sideObjectsOffset)
					{
						if (sideObjectsLeft){
							// fakeLight only fills the parameter; the light type appends nothing
							// to it.
							doSideStrip(0,seg,true,fakeLight,TYPE_LIGHTS_SIDE_24,false,false,false,false);
						}
						if (sideObjectsLeft)currentLight++;
						
						
						if (sideObjectsRight){
							doSideStrip(0,seg,false,fakeLight,TYPE_LIGHTS_SIDE_24,false,false,false,false);
						}
						if (sideObjectsRight)currentLight++;
					}
				}
			}


			lastNumLights=currentNumLights;


			// Trigger lines are built on both sides whatever the useSideCollider flags say: two
			// lines each for bottoms and for tops.
			for (int r=0;r<2;r++){
				rightTriggerBottoms.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(r,seg,false,rightTriggerBottoms[r],TYPE_TRIGGER_BOTTOM_8,false,false,false,false);
				}
			}



			for (int r=0;r<2;r++){
				rightTriggerTops.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(r,seg,false,rightTriggerTops[r],TYPE_TRIGGER_TOP_9,false,false,false,false);
				}
			}
			
			
			for (int l=0;l<2;l++){
				leftTriggerBottoms.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(l,seg,true,leftTriggerBottoms[l],TYPE_TRIGGER_BOTTOM_8,false,false,false,false);
				}
			}
			
			for (int l=0;l<2;l++){
				leftTriggerTops.Add(new List<Vector3>());
				for (int seg=0;seg<spineSegs.Count;seg++){
					doSideStrip(l,seg,true,leftTriggerTops[l],TYPE_TRIGGER_TOP_9,false,false,false,false);
				}
			}
			
			
			
		}
		/// <summary>
		/// Builds one cross-section per sample, from the far left edge to the far right edge. Left
		/// bands are walked in reverse so the outermost line comes first, then the spine point,
		/// then right bands outward. With split or double bottoms the section starts with a zero
		/// point and the under-centre lines, and ends with the under-centre lines and the seam.
		/// With the default counts each section has 13 points, with the spine at index 6.
		/// </summary>
		public void generateStrips()
		{
			if (ANY_DISABLE) {return;}

			
			strips=new List<List<Vector3>>();
			trigStrips=new List<List<Vector3>>();
			for (int seg=0;seg<spineSegs.Count;seg++){
				strips.Add(new List<Vector3>());
				
				if (skinSplit_Bottom || skinDouble_Bottom)
				{
					// The leading point is the local origin rather than a sample point.
					// updateMesh's split-mode index arithmetic counts it.
					strips[seg].Add(Vector3.zero);
					
					for (int cL=numSegs_CenterLeft-1;cL>=0;cL--){
											strips[seg].Add(underLeftCarriageSegs[cL][seg]);
						}
				}
				for (int gL=numSegs_GroundLeft-1;gL>=0;gL--){
									strips[seg].Add(leftGroundSegs[gL][seg]);
				}


				for (int sL=numSegs_SidewalkLeft-1;sL>=0;sL--){
									strips[seg].Add(leftSidewalkSegs[sL][seg]);
				}


				for (int nL=numSegs_LaneLeft-1;nL>=0;nL--){
									strips[seg].Add(leftSegs[nL][seg]);
				}


				
				for (int cL=numSegs_CenterLeft-1;cL>=0;cL--){
										strips[seg].Add(leftCarriageSegs[cL][seg]);
					}


				// The spine sample sits between the two sides, at index Config_OnNum in
				// updateMesh.
				strips[seg].Add(spineSegs[seg]);

				for (int cR=0;cR<numSegs_CenterRight;cR++){
										strips[seg].Add(rightCarriageSegs[cR][seg]);
					}
				for (int nR=0;nR<numSegs_LaneRight;nR++){
									strips[seg].Add(rightSegs[nR][seg]);
				}

				for (int sR=0;sR<numSegs_SidewalkRight;sR++){
									strips[seg].Add(rightSidewalkSegs[sR][seg]);
				}

				for (int gR=0;gR<numSegs_GroundRight;gR++){
									strips[seg].Add(rightGroundSegs[gR][seg]);
				}

				
				if (skinSplit_Bottom || skinDouble_Bottom)
				{
					for (int cR=numSegs_CenterRight-1;cR>=0;cR--){
											strips[seg].Add(underRightCarriageSegs[cR][seg]);
						}
					strips[seg].Add(groundSeamSegs[0][seg]);
				}
			}
			
		}
		
		/// <summary>
		/// Mesh from the previous updateMesh. The next build copies its name and destroys it.
		/// </summary>
		public Mesh lastMesh;
		/// <summary>
		/// Counts from the last build. Faces and tris cover only the road-band and bottom quads.
		/// The vertex count is the full total.
		/// </summary>
		public int lastNumFaces;
		public int lastNumTris;
		public int lastNumVerts;

		public bool awaitingLightmap=false;
		/// <summary>
		/// Only raises awaitingLightmap when a mesh exists. The Equals(null) test also catches a
		/// destroyed mesh, which Unity compares equal to null.
		/// </summary>
		public void updateLightmap()
		{
			if (ANY_DISABLE) {return;}

			if (lastMesh!=null && !lastMesh.Equals(null))
			{
				awaitingLightmap=true;
			}
			
		}
		
		/// <summary>
		/// Turns strips and the other per-sample lists into one mesh. It first counts vertices and
		/// triangle indices for every enabled part and allocates arrays from those counts. Parts
		/// are then written in a fixed order: road bands, tunnel, rings, beams, bottom, caps,
		/// boxes, barriers. Each quad takes four fresh vertices at faceNum, with RoadUVs.setTri
		/// writing its triangles and setUV its UVs, so no vertex is shared between quads. The mesh
		/// then goes to the MeshFilter and MeshCollider, and the trigger mesh is built or removed.
		/// </summary>
		public void updateMesh(bool doUVs=false)
		{
			
			if (ANY_DISABLE) {return;}
			
			Mesh newMesh=new Mesh();
			
			// The timestamp is used only to name a brand-new road mesh and the trigger mesh.
			System.DateTime Epoch=new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
			
			double timeStampAsUnix=(System.DateTime.UtcNow-Epoch).TotalSeconds;
			
			// Reusing the old name and destroying the old mesh at once keeps repeated rebuilds
			// from piling up meshes.
			if (lastMesh!=null)
			{
				newMesh.name=lastMesh.name;
				DestroyImmediate(lastMesh);
			}
			else
			{
				newMesh.name="road_"+timeStampAsUnix;
			}
			
			// Road-band quads: each line of each band adds one quad per band between samples. With
			// the defaults (12 lines, 9 samples) that is 12 × 8 = 96.
			int numSquads=0;
			numSquads+=(numSegs_CenterLeft*(spineSegs.Count-1));
			numSquads+=(numSegs_CenterRight*(spineSegs.Count-1));
			
			numSquads+=(numSegs_LaneLeft*(spineSegs.Count-1));
			numSquads+=(numSegs_LaneRight*(spineSegs.Count-1));
			
			numSquads+=(numSegs_SidewalkLeft*(spineSegs.Count-1));
			numSquads+=(numSegs_SidewalkRight*(spineSegs.Count-1));
			
			numSquads+=(numSegs_GroundLeft*(spineSegs.Count-1));
			numSquads+=(numSegs_GroundRight*(spineSegs.Count-1));
			
			// With split, fake middle and double-sided all set, the doublings below give 8 bottom
			// quads per band.
			if (addBottom)
			{
				int bottomSquads=0;
				bottomSquads=(spineSegs.Count-1);
				
				if (skinDouble_Bottom || skinSplit_Bottom){
					bottomSquads*=2;
				}
				// With a fake middle the top pass keeps its centre quads, so the split pass
				// needs two more quads per band of its own.
				if (skinSplit_Bottom && skinFake_Middle){
					bottomSquads*=2;
				}
				if (skin_Bottom_DoubleSided){
					bottomSquads*=2;
				}
				
				numSquads+=bottomSquads;
			}
			
			// Four vertices, two triangles and six indices per quad.
			int numVerts=numSquads*4;
			int numFaces=numSquads*2;
			int numTris=numFaces*3;
			
			int faceNum=0;
			int triNum=0;
			int uvNum=0;
			
			// Split bottoms draw each cap as two quads, so each cap reserves twice the space.
			int capFix=skinSplit_Bottom?2:1;
			
			
			if (addCaps)
			{
				numVerts+=4*capFix; //gets doubled with split middle
				numTris+=6*capFix;
			}
			
			if (addEndCaps)
			{
				numVerts+=4*capFix; //gets doubled with split middle
				numTris+=6*capFix;
			}
			
			if (barrierLeft)
			{
				
				numVerts+=((spineSegs.Count-1)*4*8)+8;
				numTris+=((spineSegs.Count-1)*2*3*4)+12;
			}
			
			
			if (barrierRight)
			{
				numVerts+=((spineSegs.Count-1)*4*8)+8;
				numTris+=((spineSegs.Count-1)*2*3*4)+12;
			}
			
			// Tunnel: an inner and an outer quad per corner per band, plus a start and an end cap
			// quad per corner.
			if (hasTunnel)
			{
				numVerts+=((spineSegs.Count-1)*numTunnelSegments*4*2)+(numTunnelSegments*4*2);
				numTris+=((spineSegs.Count-1)*numTunnelSegments*6*2)+(numTunnelSegments*6*2);
			}

			// Beams: four side quads per beam per band plus two end caps per beam.
			if (hasTunnelBeams)
			{
				numVerts+=((spineSegs.Count-1)*tunnelBeamSegments*4*4)+(tunnelBeamSegments*4*2);
				numTris+=((spineSegs.Count-1)*tunnelBeamSegments*6*4)+(tunnelBeamSegments*6*2);
			}


			// Space is reserved at every sample even when ring spacing skips some of them.
			if (hasTunnelRings)
			{
					numVerts+=((spineSegs.Count)*tunnelRingSegments*4*4); //no caps in the middle means easier maths...
				numTris+=((spineSegs.Count)*tunnelRingSegments*6*4);
			}
			
			
			
			// Boxes: six faces of four vertices and two triangles each.
			numVerts+=(numCubes*24);
			numTris+=(numCubes*12*3);
			
			
			
			
			// Each part below writes into these arrays at faceNum, triNum and uvNum and advances
			// them.
			Vector2[] theUVs=new Vector2[numVerts];
			Vector3[] vertices=new Vector3[numVerts];
			int[]   triangles=new int[numTris];
			
			// lastStripIndex is the final section that is drawn. The bottom loops stop one short
			// of it because each quad also reads the next section.
			int stripCount=strips.Count;
			int lastStripIndex=strips.Count-1;
			if (stopShort!=-1)
			{
				stripCount=stopShort;
				lastStripIndex=stopShort-1;
			}
			
					
			// Index of the spine point inside each cross-section: the count of left lines, plus
			// the zero point and the under-centre lines in split or double mode.
			int Config_OnNum=(numSegs_GroundLeft+numSegs_SidewalkLeft+numSegs_LaneLeft+numSegs_CenterLeft);
			
			if (skinSplit_Bottom||skinDouble_Bottom)
			{
				Config_OnNum+=(numSegs_CenterLeft+1);
			}
			
			// One band of quads between sections seg and seg + 1. The last section and each
			// section's last point start no quad.
			for (int seg=0;seg<stripCount;seg++){
				
				bool is_last=(seg==stripCount-1);
				
				int onSlide=UVSlide?(seg%UVSlideScale):0;
				int onScale=UVSlide?UVSlideScale:0;
				
				for (int num=0;num<strips[seg].Count;num++){
					
					bool is_skrunt=(num==strips[seg].Count-1); //skrunt is Afrikaans for 'last one'
					
					if (!is_last && !is_skrunt)
					{
						int
							bottomLeft=faceNum;
						int
							vert_topLeft=faceNum+1;
						int
							vert_topRight=faceNum+2;
						int
							vert_bottomRight=faceNum+3;
						
						int fixedNum=(num==strips[seg].Count-1)?0:num;
						
						// Quad num spans points num and num + 1, and these tests place it relative
						// to the spine. With the default counts (spine at 6) the 12 quads are
						// ground, sidewalk, sidewalk, step, lane, centre, centre, lane, step,
						// sidewalk, sidewalk, ground. The chain below takes the first matching
						// skin.
						bool isCarriageLeft=(num< Config_OnNum);
						bool isCarriageRight=(num>= Config_OnNum);
						
						bool isLaneLeft=(num<  (Config_OnNum-numSegs_CenterLeft));
						bool isLaneRight=(num>=(Config_OnNum+numSegs_CenterRight));
						
						bool isStepLeft= (num==(Config_OnNum-numSegs_LaneLeft-numSegs_CenterLeft-1) && leftSidewalkRaised);
						bool isStepRight=(num==(Config_OnNum+numSegs_CenterRight+numSegs_LaneRight) && rightSidewalkRaised);
						
						bool isWalkLeft= (num<= ( Config_OnNum-numSegs_LaneLeft-numSegs_CenterLeft-1) && !isStepLeft);
						bool isWalkRight=(num>=(Config_OnNum+numSegs_CenterRight+numSegs_LaneRight) && !isStepRight);
						
						
						
						
						
						
						// "Side" here means the ground band. It is tested first, so ground quads
						// never get a sidewalk skin.
						bool isSideLeft= (num<  (Config_OnNum-numSegs_LaneLeft-numSegs_CenterLeft-numSegs_SidewalkLeft));
						bool isSideRight=(num>= (Config_OnNum+numSegs_LaneRight+numSegs_CenterRight+numSegs_SidewalkRight));
						
						// These never match in the plain layout. In split or double mode they skip
						// the quads that touch the zero, under-centre and seam points, which the
						// bottom pass draws instead.
						bool isGroundLeft= (num<  (Config_OnNum-numSegs_LaneLeft-numSegs_CenterLeft-numSegs_SidewalkLeft-numSegs_GroundLeft));
						bool isGroundRight=(num>= (Config_OnNum+numSegs_LaneRight+numSegs_CenterRight+numSegs_SidewalkRight+numSegs_GroundRight));
						
						bool splitSkipThisBit=false;
						
						// Split bottom without a fake middle leaves the centre quads off the top
						// surface. The split pass adds quads from the centre edges to the
						// under-centre points instead.
						if (skinSplit_Bottom && !skinFake_Middle)
						{
							if (isCarriageLeft || isCarriageRight)
							{
								
								if (!isLaneLeft && !isLaneRight)
								{
									splitSkipThisBit=true;
								}
							}
						}
						
						if (isGroundLeft || isGroundRight){
							splitSkipThisBit=true;
						}
						
						if (splitSkipThisBit)
						{
							continue;
						}
						
						// setTri is given the quad's first vertex index and the running index
						// position. The four vertices are then written at that index and the three
						// after it.
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
						
						int fixedNumTwo=num+1;
						
						// Corner order: this section's point, the next section's point, the next
						// section's neighbour, then this section's neighbour.
						vertices[bottomLeft]=strips[seg][fixedNum];
						faceNum++;
						vertices[vert_topLeft]=strips[(seg+1)][fixedNum];
						faceNum++;
						vertices[vert_topRight]=strips[(seg+1)][fixedNumTwo];
						faceNum++;
						vertices[vert_bottomRight]=strips[seg][fixedNumTwo];
						faceNum++;
						
						
						if (isSideLeft || isSideRight)
						{	bool isFlipSide=isSideRight && skinFlip_Ground_Right;
							
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Ground,isFlipSide,skinRotate_Ground,0,skinWidth_Ground,0,0);
						}
						else
							if (isStepLeft || isStepRight)
						{
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Step,false,skinRotate_Step,0,skinWidth_Step,0,0);
						}
						else
							if (isWalkLeft || isWalkRight)
						{
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Sidewalk,false,skinRotate_Sidewalk,0,skinWidth_Sidewalk,0,0);
						}
						else
							if (isLaneLeft || isLaneRight)
						{
							int dispOffset=0;
							
							if (!skinDouble_Lane && isLaneRight)
								dispOffset=1;
							if (!skinDouble_Lane && isLaneLeft)
								dispOffset=-1;
							
							float facOffset=isLaneLeft?1:-1;
							
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Lane,false,skinRotate_Lane,dispOffset,skinWidth_Lane*facOffset,onSlide,onScale);
						}
						else
							if (isCarriageLeft || isCarriageRight)
						{
							
							// Centre quads default to the centre skin, and the right-hand side
							// gets the mirror flag.
							RoadUVs.roadTypes useSkin=skin_Center;
							bool rores=skinRotate_Center;
							float widthRes=skinWidth_Center;
							
							if (skinSplit_Bottom && skinFake_Middle)
							{
								useSkin=skin_FakeCenter;
								rores=skinRotate_FakeCenter;
								widthRes=skinWidth_FakeCenter;
							}
							
							
							if (isCarriageLeft)
								uvNum=RoadUVs.setUV(uvNum,theUVs,useSkin,false,rores,0,widthRes,0,0);
							else
								if (isCarriageRight)
								uvNum=RoadUVs.setUV(uvNum,theUVs,useSkin,true,rores,0,widthRes,0,0);
						}
						else
						{
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Other,false,skinRotate_Other,0,1,0,0);
						}
						
						
					}
					
				}
			}
			// Corner tubeStrip joins corner tubeStrip2, with the last corner wrapping to corner 0
			// so the tube closes. Per band the inner quad lists the next corner first and the
			// outer quad lists the current corner first, which reverses the order between the two
			// shells. After the bands, a start ring and an end ring join the inner shell to the
			// outer one.
			if (hasTunnel)
			{ //tunnel bit...
				
				int onSlide=0;
				int onScale=0;
				for (int tubeStrip=0;tubeStrip<numTunnelSegments;tubeStrip++)
				{
					int tubeStrip2=(tubeStrip+1)%numTunnelSegments;
					
					bool flipBecauseSkin=false;

					if (tunnelFlippedSkinSpacing > -1)
					{
						if (tunnelFlippedSkinSpacing < 1)
						{
							tunnelFlippedSkinSpacing = 1;
						}
						if (tunnelFlippedSkinOffset > tunnelFlippedSkinSpacing)
						{
							tunnelFlippedSkinOffset = tunnelFlippedSkinSpacing;
						}

						if (tubeStrip%tunnelFlippedSkinSpacing == tunnelFlippedSkinOffset)
						{
							flipBecauseSkin = !flipBecauseSkin;

						}
					}

					int bottomLeft=faceNum+0;
					int topLeft=faceNum+1;
					int topRight=faceNum+2;
					int bottomRight=faceNum+3;
					for(int tubeSeg=0;tubeSeg<spineSegs.Count-1;tubeSeg++){
						
						
						
						onSlide=UVSlide?(tubeSeg%UVSlideScale):0;
						onScale=UVSlide?UVSlideScale:0;
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Tunnel,flipBecauseSkin,skinRotate_Tunnel,0,skinWidth_Tunnel,onSlide,onScale);
						
						
						vertices[bottomLeft+0]=tunnelStrips[tubeStrip2][tubeSeg+0]; //yes, this is the right way around
						faceNum++;
						vertices[bottomLeft+1]=tunnelStrips[tubeStrip2][tubeSeg+1];
						faceNum++;
						vertices[bottomLeft+2]=tunnelStrips[tubeStrip][tubeSeg+1];
						faceNum++;
						vertices[bottomLeft+3]=tunnelStrips[tubeStrip][tubeSeg+0];
						faceNum++;
						
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Tunnel,flipBecauseSkin,skinRotate_Tunnel,0,skinWidth_Tunnel,onSlide,onScale);
						
						vertices[bottomLeft+0]=tunnelStripsOuter[tubeStrip][tubeSeg+0]; //yes, this is the right way around
						faceNum++;
						vertices[bottomLeft+1]=tunnelStripsOuter[tubeStrip][tubeSeg+1];
						faceNum++;
						vertices[bottomLeft+2]=tunnelStripsOuter[tubeStrip2][tubeSeg+1];
						faceNum++;
						vertices[bottomLeft+3]=tunnelStripsOuter[tubeStrip2][tubeSeg+0];
						faceNum++;
					}
					// Both end rings use slide index 1 % UVSlideScale, a fixed value rather than a
					// band index.
					onSlide=UVSlide?(1%UVSlideScale):0;
					onScale=UVSlide?UVSlideScale:0;
					
					bottomLeft=faceNum+0;
					topLeft=faceNum+1;
					topRight=faceNum+2;
					bottomRight=faceNum+3;
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
					
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Tunnel,flipBecauseSkin,skinRotate_Tunnel,0,skinWidth_Tunnel,onSlide,onScale);
					
					vertices[bottomLeft+0]=tunnelStrips[tubeStrip][0];
					faceNum++;
					vertices[bottomLeft+1]=tunnelStripsOuter[tubeStrip][0];
					faceNum++;
					vertices[bottomLeft+2]=tunnelStripsOuter[tubeStrip2][0];
					faceNum++;
					vertices[bottomLeft+3]=tunnelStrips[tubeStrip2][0];
					faceNum++;
					
					bottomLeft=faceNum+0;
					topLeft=faceNum+1;
					topRight=faceNum+2;
					bottomRight=faceNum+3;
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Tunnel,flipBecauseSkin,skinRotate_Tunnel,0,skinWidth_Tunnel,onSlide,onScale);
					
					vertices[bottomLeft+0]=tunnelStrips[tubeStrip][spineSegs.Count-1];
					faceNum++;
					vertices[bottomLeft+1]=tunnelStripsOuter[tubeStrip][spineSegs.Count-1];
					faceNum++;
					vertices[bottomLeft+2]=tunnelStripsOuter[tubeStrip2][spineSegs.Count-1];
					faceNum++;
					vertices[bottomLeft+3]=tunnelStrips[tubeStrip2][spineSegs.Count-1];
					faceNum++;
				}
				
			}

			// Each ring is a short box around its sample. Inner points (A, D) and outer points (C,
			// B) on two neighbouring corners are moved back and forward along the line's local
			// direction by the interpolated ring length. This gives a back face, an outer face, a
			// front face and an inner face.
			if (hasTunnelRings)
			{ //tunnel rings...
				
				int onSlide=0;
				int onScale=0;
				for (int tubeStrip=0;tubeStrip<tunnelRingSegments;tubeStrip++)
				{
					int tubeStrip2=(tubeStrip+1)%tunnelRingSegments;
					
					int bottomLeft=faceNum+0;
					int topLeft=faceNum+1;
					int topRight=faceNum+2;
					int bottomRight=faceNum+3;
					
					for(int tubeSeg=0;tubeSeg<spineSegs.Count;tubeSeg++){
						// These clamps write back to the public fields.
						if (tunnelRingSpacing<1){tunnelRingSpacing=1;}
						if (tunnelRingOffset>tunnelRingSpacing){tunnelRingOffset=tunnelRingSpacing;}
						if (tubeSeg%tunnelRingSpacing!=tunnelRingOffset){continue;}
						
						// Same onTime interpolation as doSideStrip, used here only for the ring
						// length.
						float MAXONTIME=(float)lengthSegs;
						
						float onTime=(float)tubeSeg/MAXONTIME;
						if (onTime>1f) onTime=1f;
						
						float fromTime=1f-onTime;
						
						float tunnelRingLength=onTime*tunnelRingLengthEnd + fromTime*tunnelRingLengthStart;
						onSlide=UVSlide?(tubeSeg%UVSlideScale):0;
						onScale=UVSlide?UVSlideScale:0;
						
						Vector3 backVectorA=Vector3.zero;

						Vector3 backVectorC=Vector3.zero;
						Vector3 backVectorB=Vector3.zero;
						Vector3 backVectorD=Vector3.zero;
						
						
						// The local direction is the sum of the forward and backward steps where
						// they exist. Sample 0 uses only the forward step, and from the
						// second-to-last sample on only the backward step is used.
						if (tubeSeg < spineSegs.Count - 2)
						{ //plus end
							backVectorA += tunnelRings [tubeStrip] [tubeSeg + 1] - tunnelRings [tubeStrip] [tubeSeg];
							backVectorC += tunnelRingsOuter [tubeStrip] [tubeSeg + 1] - tunnelRingsOuter [tubeStrip] [tubeSeg];
							
							backVectorB += tunnelRings [tubeStrip2] [tubeSeg + 1] - tunnelRings [tubeStrip2] [tubeSeg];
							backVectorD += tunnelRingsOuter [tubeStrip2] [tubeSeg + 1] - tunnelRingsOuter [tubeStrip2] [tubeSeg];
						}

						if (tubeSeg > 0)
						{ //minus end
							backVectorA += tunnelRings [tubeStrip] [tubeSeg] - tunnelRings [tubeStrip] [tubeSeg - 1];
							backVectorC += tunnelRingsOuter [tubeStrip] [tubeSeg] - tunnelRingsOuter [tubeStrip] [tubeSeg - 1];

							backVectorB += tunnelRings [tubeStrip2] [tubeSeg] - tunnelRings [tubeStrip2] [tubeSeg - 1];
							backVectorD += tunnelRingsOuter [tubeStrip2] [tubeSeg] - tunnelRingsOuter [tubeStrip2] [tubeSeg - 1];
						}

						// Normalising before scaling makes each ring reach exactly
						// tunnelRingLength each way, whatever the sample spacing.
						backVectorA.Normalize();
						backVectorC.Normalize();
						backVectorB.Normalize();
						backVectorD.Normalize();
						backVectorA *= tunnelRingLength;
						backVectorC *= tunnelRingLength;
						backVectorB *= tunnelRingLength;
						backVectorD *= tunnelRingLength;




						// third* points lie before the sample and top* points after it, on the
						// inner lines (A, D) and outer lines (C, B) of corners tubeStrip and
						// tubeStrip2.
						Vector3 thirdA=tunnelRings[tubeStrip][tubeSeg]+(-1*(backVectorA));

						Vector3 thirdC=tunnelRingsOuter[tubeStrip][tubeSeg]-(backVectorC);
						Vector3 thirdB=tunnelRingsOuter[tubeStrip2][tubeSeg]-(backVectorD);
						
						Vector3 thirdD=tunnelRings[tubeStrip2][tubeSeg]-(backVectorB);
						
						Vector3 topA=tunnelRings[tubeStrip][tubeSeg]+(backVectorA);
						
						Vector3 topC=tunnelRingsOuter[tubeStrip][tubeSeg]+(backVectorC);
						Vector3 topB=tunnelRingsOuter[tubeStrip2][tubeSeg]+(backVectorD);
						
						Vector3 topD=tunnelRings[tubeStrip2][tubeSeg]+(backVectorB);

						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelRings,false,skinRotate_TunnelRings,0,skinWidth_TunnelRings,onSlide,onScale);
						
						
						vertices[bottomLeft+0]=thirdC;
						faceNum++;
						vertices[bottomLeft+1]=thirdB;
						faceNum++;
						vertices[bottomLeft+2]=thirdD;
						faceNum++;
						vertices[bottomLeft+3]=thirdA;
						faceNum++;
						
						
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelRings,true,skinRotate_TunnelRings,0,skinWidth_TunnelRings,onSlide,onScale);
						
						vertices[bottomLeft+0]=topC;
						faceNum++;
						vertices[bottomLeft+1]=topB;
						faceNum++;
						vertices[bottomLeft+2]=thirdB;
						faceNum++;
						vertices[bottomLeft+3]=thirdC;
						faceNum++;
						
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;

						triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelRings,true,skinRotate_TunnelRings,0,skinWidth_TunnelRings,onSlide,onScale);
						
						vertices[bottomLeft+0]=topC;
						faceNum++;
						vertices[bottomLeft+1]=topB;
						faceNum++;
						vertices[bottomLeft+2]=topD;
						faceNum++;
						vertices[bottomLeft+3]=topA;
						faceNum++;
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;

						triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelRings,false,skinRotate_TunnelRings,0,skinWidth_TunnelRings,onSlide,onScale);
						
						vertices[bottomLeft+0]=topA;
						faceNum++;
						vertices[bottomLeft+1]=topD;
						faceNum++;
						vertices[bottomLeft+2]=thirdD;
						faceNum++;
						vertices[bottomLeft+3]=thirdA;
						faceNum++;
						
					}
				}
				
			}

			
			// Each beam is a tube of four corner lines. A start cap is added at band 0 and an end
			// cap at the last band, then top, bottom and both side quads for every band.
			if (hasTunnelBeams)
			{  //tunnel beams...
				
				int onSlide=0;
				int onScale=0;
				for (int tubeStrip=0;tubeStrip<tunnelBeamSegments;tubeStrip++)
				{
					
					int bottomLeft=faceNum+0;
					int topLeft=faceNum+1;
					int topRight=faceNum+2;
					int bottomRight=faceNum+3;
					for(int tubeSeg=0;tubeSeg<spineSegs.Count-1;tubeSeg++){
						
						
						
						onSlide=UVSlide?(tubeSeg%UVSlideScale):0;
						onScale=UVSlide?UVSlideScale:0;
						
						Vector3 bottomLeftA=beamStripsBL[tubeStrip][tubeSeg];
						Vector3 topLeftA=beamStripsTL[tubeStrip][tubeSeg];
						Vector3 topRightA=beamStripsTR[tubeStrip][tubeSeg];
						Vector3 bottomRightA=beamStripsBR[tubeStrip][tubeSeg];
						Vector3 bottomLeftB=beamStripsBL[tubeStrip][tubeSeg+1];
						Vector3 topLeftB=beamStripsTL[tubeStrip][tubeSeg+1];
						Vector3 topRightB=beamStripsTR[tubeStrip][tubeSeg+1];
						Vector3 bottomRightB=beamStripsBR[tubeStrip][tubeSeg+1];
						
						if (tubeSeg==0)
						{ //start cap
							bottomLeft=faceNum+0;
							topLeft=faceNum+1;
							topRight=faceNum+2;
							bottomRight=faceNum+3;
							
							triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelBeams,true,skinRotate_TunnelBeams,0,skinWidth_TunnelBeams,onSlide,onScale);
							
							vertices[bottomLeft+0]=bottomLeftA; //yes, this is the right way around
							faceNum++;
							vertices[bottomLeft+1]=topLeftA;
							faceNum++;
							vertices[bottomLeft+2]=topRightA;
							faceNum++;
							vertices[bottomLeft+3]=bottomRightA;
							faceNum++;
						}
						
						if (tubeSeg==spineSegs.Count-2)
						{ //end cap
							bottomLeft=faceNum+0;
							topLeft=faceNum+1;
							topRight=faceNum+2;
							bottomRight=faceNum+3;
							
							triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelBeams,false,skinRotate_TunnelBeams,0,skinWidth_TunnelBeams,onSlide,onScale);
							vertices[bottomLeft+0]=bottomLeftB; //yes, this is the right way around
							faceNum++;
							vertices[bottomLeft+1]=topLeftB;
							faceNum++;
							vertices[bottomLeft+2]=topRightB;
							faceNum++;
							vertices[bottomLeft+3]=bottomRightB;
							faceNum++;
						}
						
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelBeams,true,skinRotate_TunnelBeams,0,skinWidth_TunnelBeams,onSlide,onScale);
						
						vertices[bottomLeft+0]=topLeftA;
						faceNum++;
						vertices[bottomLeft+1]=topLeftB;
						faceNum++;
						vertices[bottomLeft+2]=topRightB;
						faceNum++;
						vertices[bottomLeft+3]=topRightA;
						faceNum++;
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelBeams,false,skinRotate_TunnelBeams,0,skinWidth_TunnelBeams,onSlide,onScale);
						
						vertices[bottomLeft+0]=bottomLeftA;
						faceNum++;
						vertices[bottomLeft+1]=bottomLeftB;
						faceNum++;
						vertices[bottomLeft+2]=bottomRightB;
						faceNum++;
						vertices[bottomLeft+3]=bottomRightA;
						faceNum++;
						
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelBeams,true,skinRotate_TunnelBeams,0,skinWidth_TunnelBeams,onSlide,onScale);
						
						vertices[bottomLeft+0]=bottomLeftA;
						faceNum++;
						vertices[bottomLeft+1]=bottomLeftB;
						faceNum++;
						vertices[bottomLeft+2]=topLeftB;
						faceNum++;
						vertices[bottomLeft+3]=topLeftA;
						faceNum++;
						
						bottomLeft=faceNum+0;
						topLeft=faceNum+1;
						topRight=faceNum+2;
						bottomRight=faceNum+3;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_TunnelBeams,true,skinRotate_TunnelBeams,0,skinWidth_TunnelBeams,onSlide,onScale);
						
						vertices[bottomLeft+0]=topRightA;
						faceNum++;
						vertices[bottomLeft+1]=topRightB;
						faceNum++;
						vertices[bottomLeft+2]=bottomRightB;
						faceNum++;
						vertices[bottomLeft+3]=bottomRightA;
						faceNum++;
						
					}
				}
				
			}
			
			// A double-sided bottom runs this block twice. The second pass sets BarrierFlipped,
			// and updateMesh has reserved quads for both passes.
			int bottomPasses=skin_Bottom_DoubleSided?2:1;
			for (int bottomPass=0;bottomPass<bottomPasses;bottomPass++)
			{
			bool BarrierFlipped=(bottomPass==1);

			if (addBottom)
			{
				bool addTwo=skinSplit_Bottom || skinDouble_Bottom;
				if (!addTwo)
				{
					// One underside quad per band, from the far-left point to the far-right point
					// of the cross-section.
					for (int seg=0;seg<lastStripIndex;seg++){
						
						int   topLeft=0;
						int  topRight=strips[seg].Count-1;
						
						int onSlide=UVSlide?(seg%UVSlideScale):0;
						int onScale=UVSlide?UVSlideScale:0;
						
						int bottomLeft=faceNum+0;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,BarrierFlipped);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Bottom,false,skinRotate_Bottom,0,1,onSlide,onScale);
						
						vertices[bottomLeft+0]=strips[seg][topLeft];
						faceNum++;
						vertices[bottomLeft+1]=strips[seg+1][topLeft];
						faceNum++;
						vertices[bottomLeft+2]=strips[seg+1][topRight];
						faceNum++;
						vertices[bottomLeft+3]=strips[seg][topRight];
						faceNum++;
					}
				}
				else
				{
					
					for (int seg=0;seg<lastStripIndex;seg++){
						
						// Left underside: joins the outermost left ground line, at index
						// numSegs_CenterLeft + 1 after the zero and under-centre points, to the
						// innermost under-centre point at index numSegs_CenterLeft.
						int topLeft=numSegs_CenterLeft+1;
						int topRight=numSegs_CenterLeft;
						
						int onSlide=UVSlide?(seg%UVSlideScale):0;
						int onScale=UVSlide?UVSlideScale:0;
						
						int bottomLeft=faceNum+0;
						
						// A double-sided bottom uses the pass flag. Otherwise
						// skinFlip_Bottom_Normals sets the flip.
						bool flippedTwo=skin_Bottom_DoubleSided?BarrierFlipped:skinFlip_Bottom_Normals;
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,flippedTwo);
						
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Bottom,false,skinRotate_Bottom,0,1,onSlide,onScale);
						
						vertices[bottomLeft+0]=strips[seg  ][topLeft];
						faceNum++;
						vertices[bottomLeft+1]=strips[seg+1][topLeft];
						faceNum++;
						vertices[bottomLeft+2]=strips[seg+1][topRight];
						faceNum++;
						vertices[bottomLeft+3]=strips[seg  ][topRight];
						faceNum++;
					}
					
					
					
					for (int seg=0;seg<lastStripIndex;seg++){
						// Right underside: joins the outermost right under-centre point to the
						// outermost right ground line, the two points just before the under-centre
						// block.
						int topLeft=strips[seg].Count-numSegs_CenterRight-1;
						int topRight=strips[seg].Count-numSegs_CenterRight-2;
						
						int onSlide=UVSlide?(seg%UVSlideScale):0;
						int onScale=UVSlide?UVSlideScale:0;
						
						int bottomLeft=faceNum+0;
						
						bool flippedTwo=skin_Bottom_DoubleSided?BarrierFlipped:skinFlip_Bottom_Normals;
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,flippedTwo);
						
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Bottom,false,skinRotate_Bottom,0,-1,onSlide,onScale);
						
						vertices[bottomLeft+0]=strips[seg  ][topLeft];
						faceNum++;
						vertices[bottomLeft+1]=strips[seg+1][topLeft];
						faceNum++;
						vertices[bottomLeft+2]=strips[seg+1][topRight];
						faceNum++;
						vertices[bottomLeft+3]=strips[seg  ][topRight];
						faceNum++;
					}


					// Split adds quads from each centre-band edge (index Config_OnNum -
					// numSegs_CenterLeft on the left, Config_OnNum + numSegs_CenterRight on the
					// right) to the under-centre points, skinned as centre.
					if (skinSplit_Bottom)
					{
						for (int seg=0;seg<lastStripIndex;seg++){
							
							int topLeft=Config_OnNum-numSegs_CenterLeft;
							int topRight=numSegs_CenterLeft;
							
							int onSlide=UVSlide?(seg%UVSlideScale):0;
							int onScale=UVSlide?UVSlideScale:0;
							
							int bottomLeft=faceNum+0;
							
							triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
							
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Center,false,skinRotate_Center,0,1,onSlide,onScale);
							
							vertices[bottomLeft+0]=strips[seg  ][topLeft];
							faceNum++;
							vertices[bottomLeft+1]=strips[seg+1][topLeft];
							faceNum++;
							vertices[bottomLeft+2]=strips[seg+1][topRight];
							faceNum++;
							vertices[bottomLeft+3]=strips[seg  ][topRight];
							faceNum++;
						}
						
						
						
						for (int seg=0;seg<lastStripIndex;seg++){
							int topLeft=strips[seg].Count-numSegs_CenterRight-1;
							int topRight=Config_OnNum+numSegs_CenterRight;
							
							int onSlide=UVSlide?(seg%UVSlideScale):0;
							int onScale=UVSlide?UVSlideScale:0;
							
							int bottomLeft=faceNum+0;
							
							triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
							
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Center,false,skinRotate_Center,0,1,onSlide,onScale);
							
							vertices[bottomLeft+0]=strips[seg  ][topLeft];
							faceNum++;
							vertices[bottomLeft+1]=strips[seg+1][topLeft];
							faceNum++;
							vertices[bottomLeft+2]=strips[seg+1][topRight];
							faceNum++;
							vertices[bottomLeft+3]=strips[seg  ][topRight];
							faceNum++;
						}
					}
					
				}
			}
			}
			
			
			//end caps etc
			
			if (addCaps)
			{
				// Cap quad across the first cross-section: outer ground, outer sidewalk line, the
				// opposite outer sidewalk line, then the opposite outer ground. With the default
				// counts the indices are 0, 1, 11 and 12.
				int capPasses=skinSplit_Bottom?2:1;
				for (int capPass=0;capPass<capPasses;capPass++)
				{
				bool splitFlips=(capPass==1);
				
				int startCapLoop=0;

				int   topLeft=Config_OnNum-numSegs_CenterLeft-numSegs_LaneLeft-numSegs_SidewalkLeft;
				int  topRight=Config_OnNum+numSegs_CenterRight+numSegs_LaneRight+numSegs_SidewalkRight;
				
				
				int 	ltopLeft=topLeft-numSegs_GroundLeft;
				int   rtopRight=topRight+numSegs_GroundRight;
				

				// Split mode draws two cap quads, one per half. The first runs from the left
				// ground and sidewalk to the left centre edge and the under-centre point, and the
				// second does the same on the right.
				if (skinSplit_Bottom)
				{//if not middle add ground on left of center... and after center line on right
					
					if (!splitFlips)
					{
						topRight=Config_OnNum-numSegs_CenterLeft;
						topLeft=Config_OnNum-numSegs_CenterLeft-numSegs_LaneLeft-numSegs_SidewalkLeft;
						
						ltopLeft=topLeft-1;
						rtopRight=numSegs_CenterLeft;
					}
					else
					{
						topLeft=Config_OnNum+numSegs_CenterRight;
						topRight=Config_OnNum+numSegs_CenterRight+numSegs_LaneRight+numSegs_SidewalkRight;
						
						rtopRight=topRight+1;
						ltopLeft=strips[startCapLoop].Count-numSegs_CenterRight-1;
						
					}
				}
				
				int bottomLeft=faceNum+0;
				
				triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
				
				
				uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Caps,false,skinRotate_Caps);
				
				vertices[bottomLeft+0]=strips[startCapLoop][ltopLeft];
				faceNum++;
				vertices[bottomLeft+1]=strips[startCapLoop][topLeft];
				faceNum++;
				vertices[bottomLeft+2]=strips[startCapLoop][topRight];
				faceNum++;
				vertices[bottomLeft+3]=strips[startCapLoop][rtopRight];
				faceNum++;
				}
			}
			
			// Same quads on the last drawn section, with the opposite flip flag to the start cap.
			if(addEndCaps)
			{
				int capPasses=skinSplit_Bottom?2:1;
				for (int capPass=0;capPass<capPasses;capPass++)
				{
				bool splitFlips=(capPass==1);
				
				int endCapLoop=lastStripIndex;
				
				
				int 	  topLeft=Config_OnNum-numSegs_CenterLeft-numSegs_LaneLeft-numSegs_SidewalkLeft;
				int  	 topRight=Config_OnNum+numSegs_CenterRight+numSegs_LaneRight+numSegs_SidewalkRight;
				
				int 	ltopLeft=topLeft-numSegs_GroundLeft;
				int   rtopRight=topRight+numSegs_GroundRight;
				
				if (skinSplit_Bottom)
				{//if not middle add ground on left of center... and after center line on right
					
					
					
					if (!splitFlips)
					{
						topRight=Config_OnNum-numSegs_CenterLeft;
						topLeft=Config_OnNum-numSegs_CenterLeft-numSegs_LaneLeft-numSegs_SidewalkLeft;
						
						ltopLeft=topLeft-1;
						rtopRight=numSegs_CenterLeft;
					}
					else
					{
						topLeft=Config_OnNum+numSegs_CenterRight;
						topRight=Config_OnNum+numSegs_CenterRight+numSegs_LaneRight+numSegs_SidewalkRight;
						
						rtopRight=topRight+1;
						ltopLeft=strips[endCapLoop].Count-numSegs_CenterRight-1;
					}
				}
				
				
				
				int bottomLeft=faceNum+0;
				
				triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
				uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Caps,false,skinRotate_Caps);
				
				
				vertices[bottomLeft+0]=strips[endCapLoop][ltopLeft];
				faceNum++;
				vertices[bottomLeft+1]=strips[endCapLoop][topLeft];
				faceNum++;
				vertices[bottomLeft+2]=strips[endCapLoop][topRight];
				faceNum++;
				vertices[bottomLeft+3]=strips[endCapLoop][rtopRight];
				faceNum++;
				}
			}
			
			
			
			
			// Six faces per box from its 8 points, with 0-3 the bottom and 4-7 the top as
			// doSideStrip appended them: bottom, top, then four sides. Each side pairs two bottom
			// corners with the top corners above them.
			if (numCubes>0){
				for (int cube=0;cube<numCubes;cube++){
					
					int v8=cube*8;
					
					//	               SW    NW    NE    SE
					//    				0,  1,  2,  3,
					//					4,  5,  6,  7
					//	  0   3
					//    1   2
					
					
					int bottomLeft=faceNum+0;
					
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,false);
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Cubes,false,skinRotate_Cubes);
					
					vertices[bottomLeft+0]=leftRightPostBottomsTops[v8+0]; //yes, this is the right way around
					faceNum++;
					vertices[bottomLeft+1]=leftRightPostBottomsTops[v8+0+1];
					faceNum++;
					vertices[bottomLeft+2]=leftRightPostBottomsTops[v8+0+2];
					faceNum++;
					vertices[bottomLeft+3]=leftRightPostBottomsTops[v8+0+3];
					faceNum++;
					
					
					
					bottomLeft=faceNum+0;
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Cubes,false,skinRotate_Cubes);
					
					vertices[bottomLeft+0]=leftRightPostBottomsTops[v8+0+4]; //yes, this is the right way around
					faceNum++;
					vertices[bottomLeft+1]=leftRightPostBottomsTops[v8+1+4];
					faceNum++;
					vertices[bottomLeft+2]=leftRightPostBottomsTops[v8+2+4];
					faceNum++;
					vertices[bottomLeft+3]=leftRightPostBottomsTops[v8+3+4];
					faceNum++;
					
					
					bottomLeft=faceNum+0;
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Cubes,false,skinRotate_Cubes);
					
					vertices[bottomLeft+0]=leftRightPostBottomsTops[v8+0]; //yes, this is the right way around
					faceNum++;
					vertices[bottomLeft+1]=leftRightPostBottomsTops[v8+0+4];
					faceNum++;
					vertices[bottomLeft+2]=leftRightPostBottomsTops[v8+3+4];
					faceNum++;
					vertices[bottomLeft+3]=leftRightPostBottomsTops[v8+3];
					faceNum++;
					
					
					bottomLeft=faceNum+0;
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Cubes,false,skinRotate_Cubes);
					
					vertices[bottomLeft+0]=leftRightPostBottomsTops[v8+2]; //yes, this is the right way around
					faceNum++;
					vertices[bottomLeft+1]=leftRightPostBottomsTops[v8+2+4];
					faceNum++;
					vertices[bottomLeft+2]=leftRightPostBottomsTops[v8+1+4];
					faceNum++;
					vertices[bottomLeft+3]=leftRightPostBottomsTops[v8+1];
					faceNum++;
					
					
					bottomLeft=faceNum+0;
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Cubes,false,skinRotate_Cubes);
					
					vertices[bottomLeft+0]=leftRightPostBottomsTops[v8+1]; //yes, this is the right way around
					faceNum++;
					vertices[bottomLeft+1]=leftRightPostBottomsTops[v8+1+4];
					faceNum++;
					vertices[bottomLeft+2]=leftRightPostBottomsTops[v8+0+4];
					faceNum++;
					vertices[bottomLeft+3]=leftRightPostBottomsTops[v8+0];
					faceNum++;
					
					bottomLeft=faceNum+0;
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,true);
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Cubes,false,skinRotate_Cubes);
					
					vertices[bottomLeft+0]=leftRightPostBottomsTops[v8+3]; //yes, this is the right way around
					faceNum++;
					vertices[bottomLeft+1]=leftRightPostBottomsTops[v8+3+4];
					faceNum++;
					vertices[bottomLeft+2]=leftRightPostBottomsTops[v8+2+4];
					faceNum++;
					vertices[bottomLeft+3]=leftRightPostBottomsTops[v8+2];
					faceNum++;
					
				}
			}
			
			
			if (barrierLeft || barrierRight)
			{
				
				int bothStart=0;
				int bothMax=8;
				
				if (barrierLeft && barrierRight){
					
					bothStart=0;
					bothMax  =8;
				}
				if (barrierLeft && !barrierRight){
					
					bothStart=0;
					bothMax  =4;
				}
				if (!barrierLeft && barrierRight){
					
					bothStart=4;
					bothMax  =8; 
				}
				
				
				for (int bothSize=bothStart;bothSize<bothMax;bothSize++){
					
					bool flipped=false;
					int  onE=0;
					int   pfx=1;
					
					
					List<List<Vector3>> bottomsToUse=leftBarrierBottoms;
					List<List<Vector3>> bottomsToUseInverse=leftBarrierBottoms;

					
					if (bothSize==1){
						bottomsToUse=leftBarrierTops;}
					
					if (bothSize==1){
						bottomsToUseInverse=leftBarrierTops;}
					
					
					if (bothSize==1){
						flipped=true;}
					
					
					if (bothSize==2){
						bottomsToUse=leftBarrierBottoms;}
					
					if (bothSize==2){
						bottomsToUseInverse=leftBarrierTops;}
					
					
					if (bothSize==2){
						flipped=true;}
					if (bothSize==2){pfx=0;}
					
					if (bothSize==3){
						bottomsToUse=leftBarrierBottoms;}
					
					if (bothSize==3){
						bottomsToUseInverse=leftBarrierTops;}
					
					
					if (bothSize==3){
						flipped=false;}
					
					if (bothSize==3){onE=1;}
					
					
					
					
					//right
					
					if (bothSize==4){
						bottomsToUse=rightBarrierBottoms;}
					
					if (bothSize==4){
						bottomsToUseInverse=rightBarrierBottoms;}
					
					
					if (bothSize==4){
						flipped=true;}
					
					if (bothSize==5){
						bottomsToUse=rightBarrierTops;}
					
					if (bothSize==5){
						bottomsToUseInverse=rightBarrierTops;}
					
					
					if (bothSize==5){
						flipped=false;}
					
					
					
					
					
					if (bothSize==6){
						bottomsToUse=rightBarrierTops;}
					
					if (bothSize==6){
						bottomsToUseInverse=rightBarrierBottoms;}
					
					
					if (bothSize==6){
						flipped=true;}
					
					if (bothSize==6){pfx=0;}
					
					if (bothSize==7){
						bottomsToUse=rightBarrierBottoms;}
					
					if (bothSize==7){
						bottomsToUseInverse=rightBarrierTops;}
					
					
					if (bothSize==7){
						flipped=true;}
					
					if (bothSize==7){onE=1;}
					
					
					// Barrier bands run over every section, whatever stopShort is.
					for (int seg=0;seg<(strips.Count-1);seg++){
						int onSlide=UVSlide?(seg%UVSlideScale):0;
						int onScale=UVSlide?UVSlideScale:0;
						
						int bottomLeft=faceNum+0;
						
						triNum=RoadUVs.setTri(faceNum,triNum,triangles,flipped);
						uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Barrier,false,skinRotate_Barrier,0,1,onSlide,onScale);
						
						
						vertices[bottomLeft+0]=bottomsToUseInverse[pfx][seg+0];
						faceNum++;
						vertices[bottomLeft+1]=bottomsToUseInverse[pfx][seg+1];
						faceNum++;
						
						
						vertices[bottomLeft+2]=bottomsToUse[onE][seg+1];
						faceNum++;
						vertices[bottomLeft+3]=bottomsToUse[onE][seg+0];
						faceNum++;
						
					}
					
					
				}
				
				// End caps close each barrier at the first and last samples. The flip flag
				// alternates between sides and between ends.
				bool flippedForEnds=false;
				int bottomLeftA=faceNum+0;
				
				if (barrierLeft){
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Barrier,false,skinRotate_Barrier,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,flippedForEnds);
					
					
					vertices[bottomLeftA+0]=leftBarrierBottoms[0][0];
					faceNum++;
					vertices[bottomLeftA+1]=leftBarrierTops[0][0];
					faceNum++;
					vertices[bottomLeftA+2]=leftBarrierTops[1][0];
					faceNum++;
					
					vertices[bottomLeftA+3]=leftBarrierBottoms[1][0];
					faceNum++;
					
				}
				
				if (barrierRight)
				{
					bottomLeftA=faceNum+0;
					flippedForEnds=true;
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Barrier,false,skinRotate_Barrier,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,flippedForEnds);
					
					
					vertices[bottomLeftA+0]=rightBarrierBottoms[0][0];
					faceNum++;
					vertices[bottomLeftA+1]=rightBarrierTops[0][0];
					faceNum++;
					vertices[bottomLeftA+2]=rightBarrierTops[1][0];
					faceNum++;
					
					vertices[bottomLeftA+3]=rightBarrierBottoms[1][0];
					faceNum++;
				}
				
				int lastStrip=			strips.Count-1;
				if (barrierLeft)
				{
					bottomLeftA=faceNum+0;
					flippedForEnds=true;
					
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Barrier,false,skinRotate_Barrier,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,flippedForEnds);

					
					vertices[bottomLeftA+0]=leftBarrierBottoms[0][lastStrip];
					faceNum++;
					vertices[bottomLeftA+1]=leftBarrierTops[0][lastStrip];
					faceNum++;
					vertices[bottomLeftA+2]=leftBarrierTops[1][lastStrip];
					faceNum++;
					
					vertices[bottomLeftA+3]=leftBarrierBottoms[1][lastStrip];
					faceNum++;
					
				}
				
				if (barrierRight){
					bottomLeftA=faceNum+0;
					flippedForEnds=false;
					
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Barrier,false,skinRotate_Barrier,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,triangles,flippedForEnds);

					
					vertices[bottomLeftA+0]=rightBarrierBottoms[0][lastStrip];
					faceNum++;
					vertices[bottomLeftA+1]=rightBarrierTops[0][lastStrip];
					faceNum++;
					vertices[bottomLeftA+2]=rightBarrierTops[1][lastStrip];
					faceNum++;
					
					vertices[bottomLeftA+3]=rightBarrierBottoms[1][lastStrip];
					faceNum++;
				}
				
			}
			
			
			
			
			
			
			// Vertices are assigned before triangles because Unity checks triangle indices against
			// the current vertex count.
			newMesh.vertices=vertices;
			newMesh.triangles=triangles;
			
			newMesh.uv=theUVs;
			
			
			NormalSolver.RecalculateNormals(newMesh,60f);
			
			
			// Adds a MeshCollider and a MeshFilter on the first build. Both then hold the new
			// mesh.
			if (GetComponent<MeshCollider>()==null)
			{
				gameObject.AddComponent<MeshCollider>();
			}
			GetComponent<MeshCollider>().sharedMesh=newMesh;
			if (GetComponent<MeshFilter>()==null)
			{
				gameObject.AddComponent<MeshFilter>();
			}
			GetComponent<MeshFilter>().mesh=newMesh;
			
			
			// Kept so the next build can reuse its name and destroy it.
			lastMesh=newMesh;
			lastNumFaces=numSquads;
			lastNumTris=numFaces;
			lastNumVerts=numVerts;
			
			if(doLightmap)
				updateLightmap();
			
			
			
			
			
			
			//new mesh for the side triggers
			
			if (useSideColliderLeft || useSideColliderRight)
			{
				// Per side: four quads per band (16 vertices, 24 indices) plus two end caps (8
				// vertices, 12 indices). The halving turns the two-sided formula into one side's
				// share.
				int numVertsTrigger=0;
				int numTrisTrigger=0;
				
				if (useSideColliderLeft)
				{
					numVertsTrigger+=(((spineSegs.Count-1)*4*8)+16)/2;
					numTrisTrigger+=(((spineSegs.Count-1)*2*3*8)+24)/2;
				}
				if (useSideColliderRight)
				{
					numVertsTrigger+=(((spineSegs.Count-1)*4*8)+16)/2;
					numTrisTrigger+=(((spineSegs.Count-1)*2*3*8)+24)/2;
				}
				
				Mesh newMeshTrigger=new Mesh();
				
				// The counters restart and theUVs is replaced because the trigger mesh has its own
				// arrays.
				faceNum=0;
				triNum=0;
				uvNum=0;
				
				Vector3[] verticesTrigger=new Vector3[numVertsTrigger];
				theUVs=new Vector2[numVertsTrigger];
				int[]   trianglesTrigger=new int[numTrisTrigger];
				
				
				// q 0-3 are the left tube and 4-7 the right, with the same face layout as the
				// barriers: bottom, top, inner, outer. miniQ lets only the enabled sides' q values
				// emit quads.
				for (int q=0;q<8;q++){
					bool flipped=false;
					int  onE=0;
					int   pfx=1;
					
					
					List<List<Vector3>> bottomsToUse=leftTriggerBottoms;
					List<List<Vector3>> bottomsToUseInverse=leftTriggerBottoms;
					bool miniQ=false;
					
					// With only the right side on, q 0-3 are skipped and the right tube still
					// starts at vertex 0.
					if(useSideColliderLeft && useSideColliderRight)
					{
						miniQ = true;
					}
					else if(useSideColliderLeft)
					{
						miniQ = q<4;
					}
					else
					{
						miniQ = q>=4; //if not using trigger left start halfway up loop
					}
					

					if(useSideColliderLeft)
					{
						if (q==0){
							bottomsToUse=leftTriggerBottoms;}
						
						if (q==0){
							bottomsToUseInverse=leftTriggerBottoms;}
						
						
						if (q==0){
							flipped=false;}
						
						if (q==1){
							bottomsToUse=leftTriggerTops;}
						
						if (q==1){
							bottomsToUseInverse=leftTriggerTops;}
						
						
						if (q==1){
							flipped=true;}
						
						
						if (q==2){
							bottomsToUse=leftTriggerBottoms;}
						
						if (q==2){
							bottomsToUseInverse=leftTriggerTops;}
						
						
						if (q==2){
							flipped=true;}
						if (q==2){pfx=0;}
						
						if (q==3){
							bottomsToUse=leftTriggerBottoms;}
						
						if (q==3){
							bottomsToUseInverse=leftTriggerTops;}
						
						
						if (q==3){
							flipped=false;}
						
						if (q==3){onE=1;}
						
					}
					if(useSideColliderRight)
					{
						if (q==4){
							bottomsToUse=rightTriggerBottoms;}
						
						if (q==4){
							bottomsToUseInverse=rightTriggerBottoms;}
						
						
						if (q==4){
							flipped=true;}
						
						if (q==5){
							bottomsToUse=rightTriggerTops;}
						
						if (q==5){
							bottomsToUseInverse=rightTriggerTops;}
						
						
						if (q==5){
							flipped=false;}
						
						
						
						
						
						if (q==6){
							bottomsToUse=rightTriggerTops;}
						
						if (q==6){
							bottomsToUseInverse=rightTriggerBottoms;}
						
						
						if (q==6){
							flipped=true;}
						
						if (q==6){pfx=0;}
						
						if (q==7){
							bottomsToUse=rightTriggerBottoms;}
						
						if (q==7){
							bottomsToUseInverse=rightTriggerTops;}
						
						
						if (q==7){
							flipped=true;}
						
						if (q==7){onE=1;}
					}

					
					
					
					if (miniQ)
					{
						for (int seg=0;seg<(strips.Count-1);seg++){
							int bottomLeft=faceNum+0;
							
							triNum=RoadUVs.setTri(faceNum,triNum,trianglesTrigger,flipped);
							uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Trigger,false,skinRotate_Trigger,0,1,0,0);
							
							
							verticesTrigger[bottomLeft+0]=bottomsToUse[onE][seg+0];
							faceNum++;
							verticesTrigger[bottomLeft+1]=bottomsToUseInverse[pfx][seg+0];
							faceNum++;
							verticesTrigger[bottomLeft+2]=bottomsToUseInverse[pfx][seg+1];
							faceNum++;
							
							verticesTrigger[bottomLeft+3]=bottomsToUse[onE][seg+1];
							faceNum++;
							
						}
					}
				}
				// Start and end caps for each enabled side, in the same order and with the same
				// alternating flip as the barrier caps.
				bool flippedForEnds=false;
				int bottomLeftA=faceNum+0;
				
				if (useSideColliderLeft){
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Trigger,false,skinRotate_Trigger,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,trianglesTrigger,flippedForEnds);
					
					
					verticesTrigger[bottomLeftA+0]=leftTriggerBottoms[0][0];
					faceNum++;
					verticesTrigger[bottomLeftA+1]=leftTriggerTops[0][0];
					faceNum++;
					verticesTrigger[bottomLeftA+2]=leftTriggerTops[1][0];
					faceNum++;
					
					verticesTrigger[bottomLeftA+3]=leftTriggerBottoms[1][0];
					faceNum++;
					
				}
				
				if (useSideColliderRight)
				{
					bottomLeftA=faceNum+0;
					flippedForEnds=true;
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Trigger,false,skinRotate_Trigger,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,trianglesTrigger,flippedForEnds);
					
					
					verticesTrigger[bottomLeftA+0]=rightTriggerBottoms[0][0];
					faceNum++;
					verticesTrigger[bottomLeftA+1]=rightTriggerTops[0][0];
					faceNum++;
					verticesTrigger[bottomLeftA+2]=rightTriggerTops[1][0];
					faceNum++;
					
					verticesTrigger[bottomLeftA+3]=rightTriggerBottoms[1][0];
					faceNum++;
				}
				
				int lastStrip=			strips.Count-1;
				if (useSideColliderLeft)
				{
					bottomLeftA=faceNum+0;
					flippedForEnds=true;
					
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Trigger,false,skinRotate_Trigger,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,trianglesTrigger,flippedForEnds);

					
					
					verticesTrigger[bottomLeftA+0]=leftTriggerBottoms[0][lastStrip];
					faceNum++;
					verticesTrigger[bottomLeftA+1]=leftTriggerTops[0][lastStrip];
					faceNum++;
					verticesTrigger[bottomLeftA+2]=leftTriggerTops[1][lastStrip];
					faceNum++;
					
					verticesTrigger[bottomLeftA+3]=leftTriggerBottoms[1][lastStrip];
					faceNum++;
					
				}
				
				if (useSideColliderRight){
					bottomLeftA=faceNum+0;
					flippedForEnds=false;
					
					uvNum=RoadUVs.setUV(uvNum,theUVs,skin_Trigger,false,skinRotate_Trigger,0,1,0,0);
					
					triNum=RoadUVs.setTri(faceNum,triNum,trianglesTrigger,flippedForEnds);

					
					verticesTrigger[bottomLeftA+0]=rightTriggerBottoms[0][lastStrip];
					faceNum++;
					verticesTrigger[bottomLeftA+1]=rightTriggerTops[0][lastStrip];
					faceNum++;
					verticesTrigger[bottomLeftA+2]=rightTriggerTops[1][lastStrip];
					faceNum++;
					
					verticesTrigger[bottomLeftA+3]=rightTriggerBottoms[1][lastStrip];
					faceNum++;
				}
				
				
				newMeshTrigger.vertices=verticesTrigger;
				newMeshTrigger.triangles=trianglesTrigger;
				newMeshTrigger.name="trig_ "+timeStampAsUnix;
				newMeshTrigger.uv=theUVs;
				
				
				// The trigger mesh uses Unity's own bounds and normal calculation, unlike the road
				// mesh.
				newMeshTrigger.RecalculateBounds();
				newMeshTrigger.RecalculateNormals();
				
				// The trigger object and each of its components are created only when missing,
				// then reused on later builds.
				if (triggerObject==null)
				{
					triggerObject=new GameObject("road_trigger");
				}
				
				
				
				MeshFilter mf=triggerObject.GetComponent<MeshFilter>();
				if (mf==null)
				{
					mf=triggerObject.AddComponent<MeshFilter>();
				}
				mf.mesh=newMeshTrigger;
				
				
				
				MeshCollider mc=triggerObject.GetComponent<MeshCollider>();
				if (mc==null)
				{
					mc=triggerObject.AddComponent<MeshCollider>();
				}
				else if (mc.sharedMesh!=null)
				{
					// The previous trigger mesh is destroyed, as the road mesh is, so rebuilds do
					// not pile up meshes.
					DestroyImmediate(mc.sharedMesh);
				}
				mc.sharedMesh=newMeshTrigger;
				
				// Layer and tag come from this object while the private inherit flags stay true.
				if (inheritLayerFromParent)
				{
					triggerObject.layer=gameObject.layer;
				}
				else
				{
					triggerObject.layer=1<<(int)sideColliderLayer;
				}
				
				if (inheritTagFromParent)
				{
					triggerObject.tag=gameObject.tag;
				}
				else
				{
					triggerObject.tag=sideColliderTag;
				}
				
				triggerObject.GetComponent<Collider>().isTrigger=sideColliederTrigger;
				triggerObject.transform.localScale=sideColliderScale;
				
				
				MeshRenderer mr=triggerObject.GetComponent<MeshRenderer>();
				if (mr==null)
				{
					mr=triggerObject.AddComponent<MeshRenderer>();
					
				}
				
				mr.enabled=renderSideCollider;
				// Parented and given this road's world position and rotation, which are the frame
				// its vertices were built in.
				triggerObject.transform.parent=transform;
				triggerObject.transform.position=transform.position;
				triggerObject.transform.rotation=transform.rotation;
				
				
				// The trigger takes this road's material, so a Renderer on this object is required
				// here.
				Renderer triggerRenderer=triggerObject.GetComponent<Renderer>();
				Renderer parentRenderer=GetComponent<Renderer>();
				
				triggerRenderer.sharedMaterial=parentRenderer.sharedMaterial;
				
			}
			else
			{
				// Turning both side colliders off destroys the trigger object. The guard keeps
				// this road's own GameObject from being destroyed if it was assigned as
				// triggerObject.
				if (triggerObject!=null && triggerObject!=gameObject)
				{
					DestroyImmediate(triggerObject);
				}
			}
			
		}

	}
}
