using System;

namespace GH_Util
{
	/// <summary>
	/// This is a mutable value type. Set and Shift change only the copy they are called on, so
	/// mutating a copy read from a collection leaves the stored element unchanged.
	/// </summary>
	public struct GH_3DIndex : IComparable<GH_3DIndex>
	{
		public int i;

		public int j;

		public int k;

		/// <summary>
		/// Creates a new instance of a 3D index object.
		/// </summary>
		/// <param name="new_i">The initial value of the 'i' variable.</param>
		/// <param name="new_j">The initial value of the 'j' variable.</param>
		/// <param name="new_k">The initial value of the 'k' variable.</param>
		public GH_3DIndex(int new_i, int new_j, int new_k)
		{
			i = new_i;
			j = new_j;
			k = new_k;
		}

		/// <summary>
		/// Copy constructs a new 3D index object based on the state of another object.
		/// </summary>
		/// <param name="other">The original 3D index.</param>
		public GH_3DIndex(GH_3DIndex other)
		{
			i = other.i;
			j = other.j;
			k = other.k;
		}

		/// <summary>
		/// Assigns specific values to 'i', 'j' and 'k'.
		/// </summary>
		/// <param name="new_i">New value for 'i'</param>
		/// <param name="new_j">New value for 'j'</param>
		/// <param name="new_k">New value for 'k'</param>
		public void Set(int new_i, int new_j, int new_k)
		{
			i = new_i;
			j = new_j;
			k = new_k;
		}

		/// <summary>
		/// Move the position by a certain offset in all of three directions.
		/// </summary>
		/// <param name="offset_i">Integer shift factor for the 'i' direction.</param>
		/// <param name="offset_j">Integer shift factor for the 'j' direction.</param>
		/// <param name="offset_k">Integer shift factor for the 'k' direction.</param>
		public void Shift(int offset_i, int offset_j, int offset_k)
		{
			// This is plain int addition, so offsets beyond the int range wrap around in the
			// default unchecked context.
			i += offset_i;
			j += offset_j;
			k += offset_k;
		}

		/// <summary>
		/// Orders lexicographically by i, then j, then k, so (1, 9, 9) sorts before (2, 0, 0). It
		/// is reachable only through the IComparable&lt;GH_3DIndex&gt; interface.
		/// </summary>
		int IComparable<GH_3DIndex>.CompareTo(GH_3DIndex other)
		{
			if (i < other.i)
			{
				return -1;
			}
			if (i > other.i)
			{
				return 1;
			}
			if (j < other.j)
			{
				return -1;
			}
			if (j > other.j)
			{
				return 1;
			}
			if (k < other.k)
			{
				return -1;
			}
			if (k > other.k)
			{
				return 1;
			}
			return 0;
		}
	}
}
