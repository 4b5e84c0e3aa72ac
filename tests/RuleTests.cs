/*
 * Checks Param2Point's distances and heading-relative angle between two points, and the ordinal
 * text from Utils.NbToPos.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void Param2PointMeasuresFromTheHeading()
	{
		Param2Point p = new Param2Point();

		// From (0,1,0) to (30,5,40): 50 across by 3-4-5, and 4 up; maxDistance gives the larger,
		// so 60 for the steep case below.
		p.calculParam(new Vector3(0f, 1f, 0f), new Vector3(30f, 5f, 40f), 0f);
		Assert.Equal(50f, p.distanceXZ, 3);
		Assert.Equal(4f, p.distanceY, 3);
		Assert.True(p.angleXZ > 0f);
		Assert.Equal(50f, p.maxDistance(), 3);

		// Angles are relative to the heading: east at heading 350 gives 90 - 350 = -260, wrapped
		// to 100.
		p.calculParam(Vector3.zero, new Vector3(-10f, 0f, 0f), 0f);
		Assert.Equal(-90f, p.angleXZ, 2);
		p.calculParam(Vector3.zero, new Vector3(0f, 0f, -10f), 90f);
		Assert.Equal(90f, p.angleXZ, 2);
		p.calculParam(Vector3.zero, new Vector3(10f, 0f, 0f), 350f);
		Assert.Equal(100f, p.angleXZ, 2);
		p.calculParam(Vector3.zero, new Vector3(1f, -60f, 0f), 0f);
		Assert.Equal(60f, p.maxDistance(), 3);
	}

	[Fact]
	public void NbToPosGivesTheOrdinal()
	{
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "12th" }, new[] { 1, 2, 3, 4, 12 }.Select(Utils.NbToPos));
	}
}
