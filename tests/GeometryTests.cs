/*
 * Checks RectangleD union and sizes; the assembly attribute also turns off parallel runs for every
 * test class.
 */
using System.Collections;
using ZENLARIX.Geometry;
using ZENLARIX.LandXml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class GeometryTests
	{
		[Fact]
		public void RectangleUnionStartsFromEmpty()
		{
			RectangleD rect = RectangleD.Empty;
			Assert.True(rect.IsEmpty);
			// The union of (10..20, top 50, bottom 30) and (-5..15, top 40, bottom 35) keeps left
			// -5, right 20, top 50 and bottom 30.
			rect += new RectangleD(10, 20, 50, 30);
			rect += new RectangleD(-5, 15, 40, 35);
			Assert.False(rect.IsEmpty);
			Assert.Equal(-5, rect.Left);
			Assert.Equal(20, rect.Right);
			Assert.Equal(50, rect.Top);
			Assert.Equal(30, rect.Bottom);
			Assert.Equal(25, rect.Width);
			Assert.Equal(20, rect.Height);
			// Height keeps its sign for rows that run downward.
			Assert.Equal(-300, new RectangleD(0, 1, 50, 350).Height);
		}
	}
}
