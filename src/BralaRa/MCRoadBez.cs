/*
 * Holds a cubic Bézier as start and end points with two handle offsets, the first relative to the
 * start and the second relative to the end. pointAtTime evaluates the expanded polynomial,
 * doPointAtTime the Bernstein form, and doBezier a quadratic curve.
 */
using UnityEngine;

namespace BralaRa
{
	public class MCRoadBez
	{
		public Vector3 start, startHand, endHand, end;
		
		
		#region bezier calculations
		
		public MCRoadBez (Vector3 inStart,Vector3 inStartHand,Vector3 inEndHand,Vector3 inEnd)
		{
			start=inStart;
			startHand=inStartHand;
			endHand=inEndHand;
			end=inEnd;
			
		}
		
		/// <summary>
		/// With P1 = start + startHand and P2 = end + endHand, these are the Bernstein coefficients
		/// collected by power of t. t = 0 gives start and t = 1 gives end.
		/// </summary>
		public Vector3 pointAtTime(float t){
			//cubic bezier equation
			return ( (2f*(start-end)  + 3f*(startHand-endHand)) * Mathf.Pow(t,3) ) + ( 3f*(end-start - 2f*startHand + endHand) * Mathf.Pow(t,2) ) + (3f*startHand*t) + start;
		}
		
		public Vector3 doPointAtTime(float t)
		{
			Vector3 origo=start;
			Vector3 handA=start+startHand;
			Vector3 handB=end+endHand;
			Vector3 lengy=end;
			
			Vector3 onPoint=Vector3.zero;
			
			
			onPoint.x=DoCubic(t,origo.x,handA.x,handB.x,lengy.x);
			onPoint.y=DoCubic(t,origo.y,handA.y,handB.y,lengy.y);
			onPoint.z=DoCubic(t,origo.z,handA.z,handB.z,lengy.z);
			
			
			
			
			return onPoint;
		}
		
		float DoCubic(float t, float one, float two, float three, float four)
		{
			float  num1=Mathf.Pow((1-t),3)*one;
			float  num2=3*Mathf.Pow((1-t),2)*t*two;
			float  num3=3*(1-t)*Mathf.Pow(t,2)*three;
			float  num4=Mathf.Pow(t,3)*four;
			
			return num1+num2+num3+num4;
		}
		
		public Vector3 doBezier(float time, Vector3 g1,Vector3 g2,Vector3 g3)
		{
			Vector3 onPoint=(g1-(g2*2)+g3)*time;
			onPoint+=(-g1+g2)*2f;
			onPoint*=time;
			
			onPoint+=g1;
			
			
			
			return onPoint;
		}
		

		#endregion
	}
}
