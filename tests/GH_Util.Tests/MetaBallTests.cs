/*
 * Tests the metaball context and the curve types it returns. It covers adding, finding and
 * removing particles, and the potential under the default, sine and custom falloff. It also covers
 * tracing iso-curves from the field and the closure, smoothing and tolerant equality of vertex
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GH_Util;
using GH_Util.MetaBall;
using Xunit;

namespace GH_Util.Tests
{
	public class MetaBallTests
	{
		[Fact]
		public void Particles()
		{
			GH_Context context = new GH_Context();
			Assert.Equal(-1, context.ClosestParticle(0, 0, out double distance));
			Assert.True(double.IsNaN(distance));

			context.AddParticle(0, 0);
			// The four-argument call sets c and r; the five-argument call below puts its third
			// value in z.
			context.AddParticle(4, 0, 2, 3);
			context.AddParticle(10, 0, 5, 1, 1);
			Assert.Equal(3, context.ParticleCount);
			Assert.Equal(2.0, context.Particle(1).c);
			Assert.Equal(3.0, context.Particle(1).r);
			Assert.Equal(5.0, context.Particle(2).z);

			Assert.Equal(1, context.ClosestParticle(3, 0, out distance));
			Assert.Equal(1.0, distance);
			context.RemoveParticle(1);
			Assert.Equal(2, context.ParticleCount);
			Assert.Equal(0, context.ClosestParticle(3, 0, out distance));
			Assert.Equal(3.0, distance);
			// Removing index 1 moved the particle at (10, 0, 5) down to index 1. The query with z
			// = 4 also measures the gap in z, which gives 1.
			Assert.Equal(1, context.ClosestParticle(10, 0, 4, out distance));
			Assert.Equal(1.0, distance);
		}

		[Fact]
		public void Potential()
		{
			GH_Context context = new GH_Context();
			context.AddParticle(0, 0, 1, 1);
			Assert.Equal(0.25, context.Potential(2, 0), 12);
			Assert.Equal(10.0, context.Potential(0, 0), 12);

			GH_Context scaled = new GH_Context();
			scaled.AddParticle(0, 0, 1, 2);
			// Doubling both r and the distance gives the same 0.25 as above, so the default
			// falloff depends on distance divided by radius.
			Assert.Equal(0.25, scaled.Potential(4, 0), 12);

			context.SolverDelegate = GH_Context.SineFallOffSolver;
			Assert.Equal(1.0, context.Potential(0, 0), 12);
			Assert.Equal(0.5, context.Potential(0.5, 0), 12);
			Assert.Equal(0.0, context.Potential(2, 0));

			// Potential passes the context itself and the coordinates to the delegate: 1 particle
			// × (1 + 2) = 3.
			context.SolverDelegate = (owner, x, y) => owner.ParticleCount * (x + y);
			Assert.Equal(3.0, context.Potential(1, 2));
		}

		[Fact]
		public void IsoSurfaces()
		{
			GH_Context context = new GH_Context();
			context.Accuracy = 0.5;
			context.AddParticle(0, 0);
			context.AddParticle(10, 0);
			List<GH_IsoSurface> curves = context.SolveIsoSurfaces(0.1, out GH_2DSparseArray<bool> history);
			Assert.Equal(2, curves.Count);
			Assert.All(curves, curve => Assert.True(curve.IsClosed));
			Assert.All(curves[0], v => Assert.InRange(Math.Sqrt(v.X * v.X + v.Y * v.Y), 2.8, 4.0));
			Assert.True(history.ContainsIndex(0, 0));
			// Cell 20 matches the particle at x = 10 divided by the 0.5 Accuracy step.
			Assert.True(history.ContainsIndex(20, 0));

			Assert.Equal(curves[1].Count, context.SolveIsoSurfaces(0.1)[1].Count);
		}

		[Fact]
		public void IsoSurfaceSeeding()
		{
			GH_Context context = new GH_Context();
			context.AddParticle(2.7, 2.7, 0.25, 1);
			GH_IsoSurface positive = Assert.Single(context.SolveIsoSurfaces(1.0));
			context.RemoveParticle(0);
			context.AddParticle(-2.7, -2.7, 0.25, 1);
			// Mirroring the particle through the origin must give one curve of the same size with
			// a mirrored x range.
			GH_IsoSurface negative = Assert.Single(context.SolveIsoSurfaces(1.0));
			Assert.True(negative.IsClosed);
			Assert.Equal(positive.Count, negative.Count);
			Assert.Equal(-positive.Max(v => v.X), negative.Min(v => v.X), 9);
			Assert.Equal(-positive.Min(v => v.X), negative.Max(v => v.X), 9);

			GH_Context weak = new GH_Context();
			weak.AddParticle(0, 0);
			// A very weak second particle near the first adds no separate loop.
			weak.AddParticle(3.2, 0.5, 0.001, 1);
			Assert.Single(weak.SolveIsoSurfaces(0.1));
		}

		[Fact]
		public void IsoSurfaceClosure()
		{
			GH_IsoSurface two = new GH_IsoSurface { new GH_Vertex(0, 0), new GH_Vertex(0, 0) };
			// Two coincident vertices do not count as closed; the polyline below closes once its
			// last vertex equals the first.
			Assert.False(two.IsClosed);
			GH_IsoSurface open = new GH_IsoSurface { new GH_Vertex(0, 0), new GH_Vertex(1, 0), new GH_Vertex(1, 1) };
			Assert.False(open.IsClosed);
			open.Add(new GH_Vertex(0, 0));
			Assert.True(open.IsClosed);
		}

		[Fact]
		public void SmoothClosedLoop()
		{
			GH_IsoSurface square = new GH_IsoSurface { new GH_Vertex(1, 0), new GH_Vertex(0, 1), new GH_Vertex(-1, 0), new GH_Vertex(0, -1), new GH_Vertex(1, 0) };
			square.Smooth();
			// Each vertex moves halfway toward the centre, and the last stays equal to the first,
			// so the loop remains closed.
			Assert.Equal(new[] { new GH_Vertex(0.5, 0), new GH_Vertex(0, 0.5), new GH_Vertex(-0.5, 0), new GH_Vertex(0, -0.5), new GH_Vertex(0.5, 0) }, square);
		}

		[Fact]
		public void VertexTolerance()
		{
			GH_Vertex a = new GH_Vertex(1, 2);
			// Coordinates 5E-07 apart compare equal, but coordinates 2E-06 apart do not.
			Assert.True(a == new GH_Vertex(1 + 5E-07, 2 - 5E-07));
			Assert.True(a.Equals(new GH_Vertex(1, 2 + 5E-07)));
			Assert.True(a != new GH_Vertex(1 + 2E-06, 2));
			Assert.False(a.Equals(new GH_Vertex(1, 2 - 2E-06)));
			Assert.False(a.Equals("(1, 2)"));
			// Hashing agrees with this tolerance, so the set finds a vertex 5E-07 off.
			Assert.Contains(new GH_Vertex(1 + 5E-07, 2), new HashSet<GH_Vertex> { a });

			List<GH_Vertex> list = new List<GH_Vertex> { new GH_Vertex(2, 0), new GH_Vertex(1, 3), new GH_Vertex(1, -1) };
			list.Sort();
			Assert.Equal(new[] { new GH_Vertex(1, -1), new GH_Vertex(1, 3), new GH_Vertex(2, 0) }, list);
		}
	}
}
