/*
 * A mutable 2D point whose equality and ordering treat coordinates within 1e-6 of each other as
 * equal. Because that tolerance equality is not transitive, the hash code is constant, and sorted
 * or hashed collections see near-coincident vertices as the same one.
 */
using System;
using System.Drawing;

namespace GH_Util.MetaBall
{
	public class GH_Vertex : IComparable<GH_Vertex>
	{
		public double X;

		public double Y;

		public GH_Vertex()
		{
		}

		public GH_Vertex(double vx, double vy)
		{
			X = vx;
			Y = vy;
		}

		public GH_Vertex(PointF pt)
		{
			X = pt.X;
			Y = pt.Y;
		}

		public GH_Vertex(GH_Vertex other)
		{
			X = other.X;
			Y = other.Y;
		}

		/// <summary>
		/// Each axis must lie within an absolute 1e-6, inclusive. Example: (0, 0) and (0.0000005,
		/// 0) are equal. The object casts test for null by reference so the check does not call
		/// this operator again.
		/// </summary>
		public static bool operator ==(GH_Vertex A, GH_Vertex B)
		{
			bool a_null = (object)A == null;
			bool b_null = (object)B == null;
			if (a_null && b_null)
			{
				return true;
			}
			if (a_null || b_null)
			{
				return false;
			}
			if (A.X < B.X - 1E-06)
			{
				return false;
			}
			if (A.X > B.X + 1E-06)
			{
				return false;
			}
			if (A.Y < B.Y - 1E-06)
			{
				return false;
			}
			if (A.Y > B.Y + 1E-06)
			{
				return false;
			}
			return true;
		}

		public static bool operator !=(GH_Vertex A, GH_Vertex B)
		{
			return !(A == B);
		}

		/// <summary>
		/// Vertices within the tolerance are equal and must hash alike, and a chain of such vertices
		/// links any two coordinates, so every vertex shares one hash.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			GH_Vertex vertex = obj as GH_Vertex;
			if (vertex == null)
			{
				return false;
			}
			return this == vertex;
		}

		/// <summary>
		/// Orders by X, then Y, with a 1e-6f tolerance; that float constant differs slightly from
		/// the double 1e-6 used by ==.
		/// </summary>
		int IComparable<GH_Vertex>.CompareTo(GH_Vertex other)
		{
			if (X < other.X - 1E-06f)
			{
				return -1;
			}
			if (X > other.X + 1E-06f)
			{
				return 1;
			}
			if (Y < other.Y - 1E-06f)
			{
				return -1;
			}
			if (Y > other.Y + 1E-06f)
			{
				return 1;
			}
			return 0;
		}
	}
}
