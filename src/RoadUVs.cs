/*
 * Writes texture coordinates and triangle indices for road mesh quads into arrays the caller owns.
 * setUV picks a cell a quarter wide and high in a texture atlas from the road type, then can
 * rotate, halve, mirror, narrow or slice it into lane bands before writing four corners. setTri
 * writes two triangles over the same four consecutive vertices. Both return the next free index so
 * calls can be chained, and return the index unchanged when it is -1 or not below the array
 * length.
 */
using UnityEngine;

public class RoadUVs {

	public static int setUV(int UVIndex, Vector2[] UVs, roadTypes inType, bool reverse = false, bool rotate90 = false, int splitRoad = 0, float inWidth = 1, int inCurrentSeg = 0, int inMaxSeg = 0) {
		if (UVIndex == -1 || UVIndex >= UVs.Length) {
			return UVIndex;
		}

		bool newUv_lane = (inMaxSeg > 0);
		float newUv_cur = inCurrentSeg;
		float newUv_length = inMaxSeg;

		int i = UVIndex;
		int tempType = (int)inType;

		//texture outline
		float texsize = .25f;
		// Example: WARNING (10) gives column 2, row 2, so Left .5, Right .75, Up .5, Down .75.
		int textxmod = tempType % 4;
		int textymod = tempType / 4;
		float Left = textxmod * texsize;
		float Right = Left + texsize;
		float Up = textymod * texsize;
		float Down = Up + texsize;

		if (rotate90) {
			float temp = Up;
			Up = Right;
			Right = Down;
			Down = Left;

			Left = temp;
		}

		// splitRoad -1 keeps the left half of the cell; 1 keeps the right half with its sides
		// swapped.
		if (splitRoad == -1) {
			float width = Right - Left;
			Right = Right - width * .5f;
		}
		if (splitRoad == 1) {
			float width = Right - Left;
			Left = Left + width * .5f;
			float temp = Left;
			Left = Right;
			Right = temp;
		}
		//if the side is twisted, flip the left and right side
		if (reverse) {
			float temp = Left;
			Left = Right;
			Right = temp;
		}

		//deal with inWidth is 0, which would collapse all side 
		if (inWidth == 0) {
			inWidth = 1;
		}
		//tweak the width according to the width variable 
		float middle = (Right + Left) * .5f;
		// Scales both edges about the centre, so inWidth .5 on .5 to .75 gives .5625 to .6875.
		Left = middle - (middle - Left) * inWidth;
		Right = middle + (Right - middle) * inWidth;

		if (newUv_lane) {
			// Lane mode cuts the vertical range into inMaxSeg equal bands and takes band
			// inCurrentSeg, so a .25 range with 4 segments puts segment 1 at Up+.0625 to Up+.125.
			float newUv_range = 1f / newUv_length * (Down - Up);

			Up = Up + newUv_range * newUv_cur;
			Down = Up + newUv_range;
		}

		// Corner order matches the four consecutive vertices that setTri indexes.
		if (!rotate90) {
			UVs[i] = new Vector2(Left, Up);//left top
			i++;
			UVs[i] = new Vector2(Left, Down);//left bottom
			i++;
			UVs[i] = new Vector2(Right, Down);//right bottom
			i++;
			UVs[i] = new Vector2(Right, Up);//right top
			i++;
		} else {
			UVs[i] = new Vector2(Up, Left);//left top
			i++;
			UVs[i] = new Vector2(Down, Left);//left bottom
			i++;
			UVs[i] = new Vector2(Down, Right);//right bottom
			i++;
			UVs[i] = new Vector2(Up, Right);//right top
			i++;
		}

		return i;
	}

	public static int setTri(
		int inVert,
		int inTri,
		int[] triPoints,
		bool invertOrder = false) {

		int vert = inVert;
		int tri = inTri;

		int v0 = vert;
		int v1 = vert + 1;
		int v2 = vert + 2;
		int v3 = vert + 3;
		if (tri == -1 || tri >= triPoints.Length) {
			return tri;
		}

		// Writes triangles (0,2,1) and (0,3,2) relative to inVert; invertOrder flips the winding
		// to (0,1,2) and (0,2,3).
		triPoints[tri] = v0;
		tri++;
		triPoints[tri] = invertOrder ? v1 : v2;
		tri++;
		triPoints[tri] = invertOrder ? v2 : v1;
		tri++;
		triPoints[tri] = v0;
		tri++;
		triPoints[tri] = invertOrder ? v2 : v3;
		tri++;
		triPoints[tri] = invertOrder ? v3 : v2;
		tri++;

		return tri;
	}

	private void Start() {
		Debug.LogWarning("You can't add RoadUVs to an object");
	}

	/// <summary>
	/// Each value's integer picks its atlas cell, four per row, so reordering changes textures.
	/// </summary>
	public enum roadTypes {
		LANE_LINED,
		LANE_NOLINES,
		MESH,
		LNRB,
		PLAIN,
		JUNCTION,
		STRIPES,
		LNRM,
		GROUND,
		WOOD,
		WARNING,
		BLANK_MIDDLE,
	};

}
