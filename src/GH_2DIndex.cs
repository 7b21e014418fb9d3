using System;

namespace GH_Util
{
	/// <summary>
	/// This is a mutable value type. Set and Shift change only the copy they are called on, so
	/// calling them on an element read from a list leaves the stored element as it was.
	/// </summary>
	public struct GH_2DIndex : IComparable<GH_2DIndex>
	{
		public int i;

		public int j;

		/// <summary>
		/// Creates a new instance of a 2D index object.
		/// </summary>
		/// <param name="new_i">The initial value of the 'i' variable.</param>
		/// <param name="new_j">The initial value of the 'j' variable.</param>
		public GH_2DIndex(int new_i, int new_j)
		{
			i = new_i;
			j = new_j;
		}

		/// <summary>
		/// Copy constructs a new 2D index object based on the state of another object.
		/// </summary>
		/// <param name="other">The original 2D index.</param>
		public GH_2DIndex(GH_2DIndex other)
		{
			i = other.i;
			j = other.j;
		}

		/// <summary>
		/// Assigns specific values to 'i' and 'j'.
		/// </summary>
		/// <param name="new_i">New value for 'i'</param>
		/// <param name="new_j">New value for 'j'</param>
		public void Set(int new_i, int new_j)
		{
			i = new_i;
			j = new_j;
		}

		/// <summary>
		/// Move the position by a certain offset in both directions.
		/// </summary>
		/// <param name="offset_i">Integer shift factor for the 'i' direction.</param>
		/// <param name="offset_j">Integer shift factor for the 'j' direction.</param>
		public void Shift(int offset_i, int offset_j)
		{
			// This is plain int addition, so an offset past the int range wraps around in the
			// default unchecked context.
			i += offset_i;
			j += offset_j;
		}

		/// <summary>
		/// Orders by i first and then by j, so (1, 5) sorts before (2, 0). It is implemented
		/// explicitly and is reachable only through IComparable&lt;GH_2DIndex&gt;.
		/// </summary>
		int IComparable<GH_2DIndex>.CompareTo(GH_2DIndex other)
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
			return 0;
		}
	}
}
