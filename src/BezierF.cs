/*
 * Models a 2D cubic Bézier curve in single precision. The constructor caches unit end directions
 * and an exact bounding box. The box and Extremes both use FindZeroes, which finds the parameters
 * where one coordinate's derivative vanishes. Project samples the curve into a SegmentChain
 * polyline, finds the nearest segment, and resamples a narrower parameter window around it until
 * the distance settles; Distance then evaluates the curve at that parameter. A curve whose four
 * points coincide is empty, and Reverse, Project, PointAt and TangentAt return early for it.
 */
using System;
using System.Drawing;
using System.Linq;

namespace GH_Util
{
	public struct BezierF
	{
		/// <summary>
		/// Polyline approximation of the curve over one parameter window: Count+1 evenly spaced
		/// parameters and the curve points at them. The four control points are kept so a narrower
		/// window can be resampled.
		/// </summary>
		private sealed class SegmentChain
		{
			private readonly PointF _p0;

			private readonly PointF _p1;

			private readonly PointF _p2;

			private readonly PointF _p3;

			private readonly float[] _parameters;

			private readonly PointF[] _samples;

			public SegmentChain(PointF p0, PointF p1, PointF p2, PointF p3, float t0, float t1, int count)
				: this(p0, p1, p2, p3, t0, t1, count, EvaluateBezier(t0, p0, p1, p2, p3), EvaluateBezier(t1, p0, p1, p2, p3))
			{
			}

			/// <summary>
			/// Takes the end samples ready-made so Subdivide can reuse the parent's points; the
			/// public overload evaluates them. The end parameters are stored directly, not through
			/// the interpolation below, so they match the parent's window exactly.
			/// </summary>
			private SegmentChain(PointF p0, PointF p1, PointF p2, PointF p3, float t0, float t1, int count, PointF s0, PointF s1)
			{
				_p0 = p0;
				_p1 = p1;
				_p2 = p2;
				_p3 = p3;
				Count = count;
				_parameters = new float[count + 1];
				_parameters[0] = t0;
				_parameters[count] = t1;
				for (int i = 1; i < count; i++)
				{
					// Example: t0 = 0, t1 = 1, count = 8 gives 0, 0.125, 0.25, … 0.875, 1.
					_parameters[i] = t0 + (float)i / count * (t1 - t0);
				}
				_samples = new PointF[_parameters.Length];
				_samples[0] = s0;
				_samples[count] = s1;
				for (int j = 1; j < count; j++)
				{
					_samples[j] = EvaluateBezier(_parameters[j], p0, p1, p2, p3);
				}
			}

			public int Count { get; }

			public float Min => _parameters[0];

			public float Max => _parameters.Last();

			/// <summary>
			/// The new window runs from parameter index0 to parameter index1 + 1, covering segments
			/// index0 through index1 inclusive, with a fresh set of count segments. Clamping keeps
			/// the first and last segments usable: segmentIndex 0 from Project asks for -1..1,
			/// which becomes 0..1.
			/// </summary>
			public SegmentChain Subdivide(int index0, int index1, int count)
			{
				index0 = Math.Max(index0, 0);
				index1 = Math.Min(index1, Count - 1);
				float t = _parameters[index0];
				float t2 = _parameters[index1 + 1];
				PointF s = _samples[index0];
				PointF s2 = _samples[index1 + 1];
				return new SegmentChain(_p0, _p1, _p2, _p3, t, t2, count, s, s2);
			}

			/// <summary>
			/// Projects the point onto each segment, clamped to that segment, and keeps the nearest
			/// one. The strict comparison makes ties go to the earlier segment. The returned
			/// distance is to the polyline, not to the curve.
			/// </summary>
			public float DistanceTo(PointF point, out int segmentIndex, out float segmentParameter, out float bezierParameter)
			{
				segmentIndex = -1;
				segmentParameter = 0f;
				float num = float.MaxValue;
				for (int i = 0; i < _samples.Length - 1; i++)
				{
					PointF[] array = new PointF[2] { _samples[i], _samples[i + 1] };
					float num2 = ClosestParameter(array, point, finiteSegment: true);
					float x = array[0].X + num2 * (array[1].X - array[0].X);
					float y = array[0].Y + num2 * (array[1].Y - array[0].Y);
					PointF point2 = new PointF(x, y);
					float num3 = Distance(point, point2);
					if (num3 < num)
					{
						num = num3;
						segmentIndex = i;
						segmentParameter = num2;
					}
				}
				// Reached when no segment beat the initial value, for example with NaN coordinates
				// (every comparison is false) or a chain with no segments.
				if (num.Equals(float.MaxValue))
				{
					throw new InvalidOperationException("Algorithmic design error in SegmentChain.DistanceTo().");
				}
				// Turns segment index plus local fraction into a fraction of the window, then maps
				// it into [Min, Max]. Example: Count 8, segment 3, fraction 0.5 on [0, 1] gives
				// 3.5 / 8 = 0.4375. The mapping is linear in t, not in arc length.
				bezierParameter = (segmentIndex + segmentParameter) / Count;
				bezierParameter = Min + bezierParameter * (Max - Min);
				return num;
			}
		}

		/// <summary>
		/// One shared zero-length array serves every empty result, so none of them allocates.
		/// </summary>
		private static readonly float[] _emptyArray = new float[0];

		/// <summary>
		/// Stored inverted so that default(BezierF), with every field zeroed, reads as empty.
		/// </summary>
		private readonly bool _notEmpty;

		public bool IsEmpty => !_notEmpty;

		public PointF P0 { get; }

		public PointF P1 { get; }

		public PointF P2 { get; }

		public PointF P3 { get; }

		/// <summary>
		/// Unit direction from P0 toward P1. SizeUnitize returns a zero size when P1 equals P0,
		/// even on a curve that is not empty.
		/// </summary>
		public SizeF T0 { get; }

		public SizeF T3 { get; }

		/// <summary>
		/// Exact equality. An empty curve counts as closed because all its points coincide.
		/// </summary>
		public bool IsClosed => P0.Equals(P3);

		public RectangleF Bounds { get; }

		public BezierF(PointF p0, PointF p1, PointF p2, PointF p3)
		{
			P0 = p0;
			P1 = p1;
			P2 = p2;
			P3 = p3;
			// Empty only when all four points are exactly equal.
			_notEmpty = !p0.Equals(p1) || !p0.Equals(p2) || !p0.Equals(p3);
			if (!_notEmpty)
			{
				T0 = SizeF.Empty;
				T3 = SizeF.Empty;
				Bounds = new RectangleF(p0, SizeF.Empty);
			}
			else
			{
				// The difference is formed in double and cast back to float before it is
				// normalised.
				T0 = SizeUnitize(new SizeF((float)(p1.X - (double)p0.X), (float)(p1.Y - (double)p0.Y)));
				T3 = SizeUnitize(new SizeF((float)(p3.X - (double)p2.X), (float)(p3.Y - (double)p2.Y)));
				Bounds = ComputeBoundingBox(p0, p1, p2, p3);
			}
		}

		public BezierF(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
			: this(new PointF(x0, y0), new PointF(x1, y1), new PointF(x2, y2), new PointF(x3, y3))
		{
		}

		/// <summary>
		/// Axis-aligned vectors skip the square root and return the exact magnitude.
		/// </summary>
		private static float SizeLength(SizeF size)
		{
			if (size.Width.Equals(0f))
			{
				return Math.Abs(size.Height);
			}
			if (size.Height.Equals(0f))
			{
				return Math.Abs(size.Width);
			}
			return (float)Math.Sqrt(size.Width * size.Width + size.Height * size.Height);
		}

		/// <summary>
		/// SizeF.IsEmpty holds only for zero width and height, so the zero vector is returned as is
		/// rather than dividing by a zero length.
		/// </summary>
		private static SizeF SizeUnitize(SizeF size)
		{
			if (size.IsEmpty)
			{
				return size;
			}
			float num = 1f / SizeLength(size);
			return new SizeF(size.Width * num, size.Height * num);
		}

		private static float Distance(PointF a, PointF b)
		{
			float num = b.X - a.X;
			float num2 = b.Y - a.Y;
			return (float)Math.Sqrt(num * num + num2 * num2);
		}

		/// <summary>
		/// Takes the dot product with the unit direction, then divides again by the length, which
		/// gives a fraction of the segment. Example: line (0,0)–(10,0), point (4,3): unit (1,0),
		/// dot 4, so 4 / 10 = 0.4. A zero-length segment yields 0.
		/// </summary>
		private static float ClosestParameter(PointF[] line, PointF point, bool finiteSegment)
		{
			float num = Distance(line[0], line[1]);
			if (num.Equals(0f))
			{
				return 0f;
			}
			float num2 = point.X - line[0].X;
			float num3 = point.Y - line[0].Y;
			SizeF sizeF = new SizeF((line[1].X - line[0].X) / num, (line[1].Y - line[0].Y) / num);
			float num4 = (sizeF.Width * num2 + sizeF.Height * num3) / num;
			if (finiteSegment)
			{
				return Math.Min(Math.Max(num4, 0f), 1f);
			}
			return num4;
		}

		/// <summary>
		/// Starts from the box of the two endpoints, then widens it by curve points at interior
		/// parameters where the x or y derivative is zero. On [0,1] a coordinate can only reach its
		/// extremes at those parameters or at the ends.
		/// </summary>
		private static RectangleF ComputeBoundingBox(PointF p0, PointF p1, PointF p2, PointF p3)
		{
			float num;
			float num2;
			if (p0.X < p3.X)
			{
				num = p0.X;
				num2 = p3.X;
			}
			else
			{
				num2 = p0.X;
				num = p3.X;
			}
			float num3;
			float num4;
			if (p0.Y < p3.Y)
			{
				num3 = p0.Y;
				num4 = p3.Y;
			}
			else
			{
				num4 = p0.Y;
				num3 = p3.Y;
			}
			// Roots at exactly 0 or 1 are skipped because the endpoints are already in the box.
			// Roots outside (0,1) are skipped because those parts of the polynomial are not on the
			// curve.
			int num5 = FindZeroes(p0.X, p1.X, p2.X, p3.X, out var z, out var z2);
			if (num5 > 0 && z > 0f && z < 1f)
			{
				PointF pointF = EvaluateBezier(z, p0, p1, p2, p3);
				if (pointF.X < num)
				{
					num = pointF.X;
				}
				else if (pointF.X > num2)
				{
					num2 = pointF.X;
				}
			}
			if (num5 > 1 && z2 > 0f && z2 < 1f)
			{
				PointF pointF2 = EvaluateBezier(z2, p0, p1, p2, p3);
				if (pointF2.X < num)
				{
					num = pointF2.X;
				}
				else if (pointF2.X > num2)
				{
					num2 = pointF2.X;
				}
			}
			int num6 = FindZeroes(p0.Y, p1.Y, p2.Y, p3.Y, out var z3, out var z4);
			if (num6 > 0 && z3 > 0f && z3 < 1f)
			{
				PointF pointF3 = EvaluateBezier(z3, p0, p1, p2, p3);
				if (pointF3.Y < num3)
				{
					num3 = pointF3.Y;
				}
				else if (pointF3.Y > num4)
				{
					num4 = pointF3.Y;
				}
			}
			if (num6 > 1 && z4 > 0f && z4 < 1f)
			{
				PointF pointF4 = EvaluateBezier(z4, p0, p1, p2, p3);
				if (pointF4.Y < num3)
				{
					num3 = pointF4.Y;
				}
				else if (pointF4.Y > num4)
				{
					num4 = pointF4.Y;
				}
			}
			return RectangleF.FromLTRB(num, num3, num2, num4);
		}

		/// <summary>
		/// Bernstein form evaluated in double. t = 0 and t = 1 return the control points exactly,
		/// so the end samples carry no rounding. Other values of t are not clamped and extrapolate.
		/// </summary>
		private static PointF EvaluateBezier(float t, PointF p0, PointF p1, PointF p2, PointF p3)
		{
			if (t.Equals(0f))
			{
				return p0;
			}
			if (t.Equals(1f))
			{
				return p3;
			}
			double num = 1.0 - t;
			double num2 = num * num * num;
			double num3 = 3.0 * num * num * t;
			double num4 = 3.0 * num * t * t;
			double num5 = (double)t * t * t;
			double x = num2 * p0.X + num3 * p1.X + num4 * p2.X + num5 * p3.X;
			double y = num2 * p0.Y + num3 * p1.Y + num4 * p2.Y + num5 * p3.Y;
			return new PointF((float)x, (float)y);
		}

		/// <summary>
		/// Returns the full derivative 3(1-t)²(p1-p0) + 6(1-t)t(p2-p1) + 3t²(p3-p2), not
		/// normalised; the ends take the shortcut 3(p1-p0) and 3(p3-p2).
		/// </summary>
		private static SizeF EvaluateTangent(float t, PointF p0, PointF p1, PointF p2, PointF p3)
		{
			if (t.Equals(0f))
			{
				return new SizeF(3f * (p1.X - p0.X), 3f * (p1.Y - p0.Y));
			}
			if (t.Equals(1f))
			{
				return new SizeF(3f * (p3.X - p2.X), 3f * (p3.Y - p2.Y));
			}
			double num = 1f - t;
			double num2 = 3.0 * num * num;
			double num3 = 6.0 * num * t;
			double num4 = 3.0 * t * t;
			double width = num2 * (p1.X - p0.X) + num3 * (p2.X - p1.X) + num4 * (p3.X - p2.X);
			double height = num2 * (p1.Y - p0.Y) + num3 * (p2.Y - p1.Y) + num4 * (p3.Y - p2.Y);
			return new SizeF((float)width, (float)height);
		}

		/// <summary>
		/// Solves a·t² + b·t + c = 0, the derivative of the one-dimensional cubic t0…t3. It returns
		/// how many real roots it wrote; unused outputs stay NaN, and roots outside [0,1] are kept
		/// for callers to filter. Example: 0, 1, 1, 0 gives a = 0, b = -6, c = 3, so z0 = 0.5 and
		/// the count is 1.
		/// </summary>
		private static int FindZeroes(float t0, float t1, float t2, float t3, out float z0, out float z1)
		{
			z0 = float.NaN;
			z1 = float.NaN;
			double num = 3.0 * t3 - 9.0 * t2 + 9.0 * t1 - 3.0 * t0;
			double num2 = 6.0 * t0 - 12.0 * t1 + 6.0 * t2;
			double num3 = 3.0 * t1 - 3.0 * t0;
			// With a = 0 the derivative is linear. If b is also 0 the derivative is constant and
			// there is no turning point.
			if (num.Equals(0.0))
			{
				if (num2.Equals(0.0))
				{
					return 0;
				}
				z0 = (float)(0.0 - num3 / num2);
				return 1;
			}
			double num4 = num2 * num2 - 4.0 * num * num3;
			if (num4 < 0.0)
			{
				return 0;
			}
			double num5 = Math.Sqrt(num4);
			// The roots are not sorted: z0 < z1 only when a > 0.
			z0 = (float)((0.0 - num2 - num5) / (2.0 * num));
			z1 = (float)((0.0 - num2 + num5) / (2.0 * num));
			// A double root is reported once.
			if (z0.Equals(z1))
			{
				z1 = float.NaN;
				return 1;
			}
			return 2;
		}

		public BezierF Reverse()
		{
			if (IsEmpty)
			{
				return this;
			}
			return new BezierF(P3, P2, P1, P0);
		}

		/// <summary>
		/// Returns, per axis, the turning-point parameters within [0,1], ends included. There is no
		/// empty check here: an empty curve yields zero coefficients and so two empty arrays.
		/// </summary>
		public void Extremes(out float[] x, out float[] y)
		{
			int count = FindZeroes(P0.X, P1.X, P2.X, P3.X, out var z, out var z2);
			x = ParametersToArray(count, z, z2);
			int count2 = FindZeroes(P0.Y, P1.Y, P2.Y, P3.Y, out var z3, out var z4);
			y = ParametersToArray(count2, z3, z4);
		}

		/// <summary>
		/// Keeps only roots inside [0,1], in the order FindZeroes produced them. When count is 2
		/// and the first root is out of range, it falls back to the one-root case using the second
		/// root.
		/// </summary>
		private static float[] ParametersToArray(int count, float t0, float t1)
		{
			if (count <= 0)
			{
				return _emptyArray;
			}
			if (count == 1)
			{
				if (float.IsNaN(t0))
				{
					return _emptyArray;
				}
				if (t0 < 0f || t0 > 1f)
				{
					return _emptyArray;
				}
				return new float[1] { t0 };
			}
			if (count == 2)
			{
				if (t0 < 0f || t0 > 1f)
				{
					return ParametersToArray(1, t1, float.NaN);
				}
				if (t1.Equals(t0))
				{
					return new float[1] { t0 };
				}
				if (float.IsNaN(t1))
				{
					return new float[1] { t0 };
				}
				if (t1 < 0f || t1 > 1f)
				{
					return new float[1] { t0 };
				}
				return new float[2] { t0, t1 };
			}
			throw new ArgumentException("Count may not exceed 2.");
		}

		/// <summary>
		/// Returns the parameter closest to a given test point.
		/// </summary>
		/// <param name="point">Point to project.</param>
		/// <returns>Parameter on the bezier curve.</returns>
		public float Project(PointF point)
		{
			if (IsEmpty)
			{
				return 0f;
			}
			// Seeds the convergence test with the distance to the start point; a point lying on P0
			// returns 0 at once.
			float num = Distance(point, P0);
			if (num < 1E-24)
			{
				return 0f;
			}
			// The first pass uses eight segments over the whole curve.
			SegmentChain segmentChain = new SegmentChain(P0, P1, P2, P3, 0f, 1f, 8);
			// The counter check further down returns by the tenth pass at the latest.
			for (int i = 1; i > 0; i++)
			{
				float num2 = segmentChain.DistanceTo(point, out var segmentIndex, out var segmentParameter, out var bezierParameter);
				// Returns once the polyline distance changes by less than 1e-8 between passes; on
				// the first pass it is compared with the distance to P0.
				if (Math.Abs(num - num2) < 1E-08)
				{
					return bezierParameter;
				}
				num = Math.Min(num, num2);
				if (segmentChain.Max - segmentChain.Min < 1E-06)
				{
					return bezierParameter;
				}
				if (i >= 10)
				{
					return bezierParameter;
				}
				// Narrows the window to the nearest segment and its two neighbours at the same
				// sample count, so resolution rises each pass. Example: Count 8 on [0,1], nearest
				// segment 3, gives indices 2..4, which is parameters 0.25 to 0.625.
				segmentChain = segmentChain.Subdivide(segmentIndex - 1, segmentIndex + 1, segmentChain.Count);
			}
			throw new InvalidOperationException("BezierF.Project reached an invalid line.");
		}

		/// <summary>
		/// Returns the distance from a test point to this bezier curve.
		/// </summary>
		/// <param name="point">Point to test.</param>
		/// <returns>Distance from the point to the bezier curve.</returns>
		public float Distance(PointF point)
		{
			// Evaluates the true curve at the projected parameter, so the result is the distance
			// to the curve rather than to the sampling polyline.
			float t = Project(point);
			return Distance(PointAt(t), point);
		}

		public PointF PointAt(float t)
		{
			if (IsEmpty)
			{
				return P0;
			}
			return EvaluateBezier(t, P0, P1, P2, P3);
		}

		/// <summary>
		/// An empty curve gives a zero size instead of being evaluated.
		/// </summary>
		public SizeF TangentAt(float t)
		{
			if (IsEmpty)
			{
				return SizeF.Empty;
			}
			return EvaluateTangent(t, P0, P1, P2, P3);
		}
	}
}
