/*
 * Checks a cubic Bezier type: shape queries on an arch and on a curve collapsed to one point,
 * reversal, parametric extremes, and projecting a point onto the curve.
 */
using System.Drawing;
using GH_Util;
using Xunit;

namespace GH_Util.Tests
{
	public class BezierFTests
	{
		// x controls 0, 0, 10, 10 and y controls 0, 10, 10, 0: an arch from (0, 0) to (10, 0).
		private static readonly BezierF Arch = new BezierF(0, 0, 0, 10, 10, 10, 10, 0);

		[Fact]
		public void Geometry()
		{
			Assert.False(Arch.IsEmpty);
			Assert.False(Arch.IsClosed);
			// At t = 0.5 each inner y control weighs 3·0.25·0.5 = 0.375, so the peak height is
			// 0.375·10 + 0.375·10 = 7.5.
			Assert.Equal(new RectangleF(0, 0, 10, 7.5f), Arch.Bounds);
			Assert.Equal(new SizeF(0, 1), Arch.T0);
			Assert.Equal(new SizeF(0, -1), Arch.T3);
			Assert.Equal(new PointF(5, 7.5f), Arch.PointAt(0.5f));
			Assert.Equal(new SizeF(15, 0), Arch.TangentAt(0.5f));

			BezierF reversed = Arch.Reverse();
			Assert.Equal(Arch.P3, reversed.P0);
			Assert.Equal(Arch.P0, reversed.P3);
			Assert.Equal(Arch.P1, reversed.P2);

			Assert.True(new BezierF(0, 0, 5, 5, 10, 0, 0, 0).IsClosed);

			BezierF empty = new BezierF(3, 4, 3, 4, 3, 4, 3, 4);
			Assert.True(empty.IsEmpty);
			Assert.Equal(SizeF.Empty, empty.T0);
			Assert.Equal(SizeF.Empty, empty.T3);
			Assert.Equal(new RectangleF(3, 4, 0, 0), empty.Bounds);
			Assert.Equal(new PointF(3, 4), empty.PointAt(0.7f));
		}

		[Fact]
		public void Extremes()
		{
			Arch.Extremes(out float[] x, out float[] y);
			Assert.Equal(new[] { 0.5f }, y);

			// The x controls 0, −1, −3, −2 give a derivative proportional to 4t² − 2t − 1, with
			// roots near 0.809 and −0.309; only the root inside [0, 1] is expected.
			new BezierF(0, 0, -1, 10, -3, 10, -2, 0).Extremes(out x, out y);
			Assert.Equal(0.809017f, Assert.Single(x), 5);
			Assert.Equal(new[] { 0.5f }, y);
			// The x controls 0, 2, 3, 3.2 only rise, so x has no turning point.
			new BezierF(0, 0, 2, 1, 3, 2, 3.2f, 3).Extremes(out x, out y);
			Assert.Empty(x);
		}

		[Fact]
		public void ProjectAndDistance()
		{
			Assert.Equal(0.5f, Arch.Project(new PointF(5, 20)), 3);
			// 20 − 7.5 = 12.5 above the peak.
			Assert.Equal(12.5f, Arch.Distance(new PointF(5, 20)), 3);

			// The point lies below the start, so the expected t is 0 and the distance is the 5
			// units up to (0, 0).
			Assert.Equal(0f, Arch.Project(new PointF(0, -5)));
			Assert.Equal(5f, Arch.Distance(new PointF(0, -5)), 5);
		}
	}
}
