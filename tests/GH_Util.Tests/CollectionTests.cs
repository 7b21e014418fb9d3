/*
 * Tests the natural string comparers, a sparse two-key table that can fill itself on demand, and
 * the ordering, setting and shifting of 2D and 3D index values.
 */
using System;
using System.Collections.Generic;
using GH_Util;
using Xunit;

namespace GH_Util.Tests
{
	public class CollectionTests
	{
		[Fact]
		public void NaturalOrdering()
		{
			List<string> names = new List<string> { "item10", "item2", "Item1", "07", "007", "_x", "", null };
			names.Sort(new GH_NaturalComparer());
			// The expected order puts null first, then empty, then the underscore before digits.
			// Case is ignored (Item1 precedes item2), digit runs compare by value so 2 precedes
			// 10, and of equal values the longer zero padding, 007, comes first.
			Assert.Equal(new[] { null, "", "_x", "007", "07", "Item1", "item2", "item10" }, names);

			// A string that is a prefix of another sorts first, and the results are exactly 1 or
			// −1.
			Assert.Equal(1, GH_NaturalStringComparer.Compare("ab", "a"));
			Assert.Equal(-1, GH_NaturalStringComparer.Compare("a", "ab"));
			Assert.Equal(1, GH_NaturalStringComparer.Compare("item10x", "item10"));
			Assert.Equal(-1, GH_NaturalStringComparer.Compare("item10", "item10x"));
		}

		[Fact]
		public void SparseArray()
		{
			GH_2DSparseArray<int> table = new GH_2DSparseArray<int>();
			table[1, 2] = 5;
			table[1, 2] = 6;
			table[1, 3] = 7;
			table[4, 0] = 8;
			Assert.Equal(6, table[1, 2]);
			Assert.Equal(new[] { new GH_2DIndex(1, 2), new GH_2DIndex(1, 3), new GH_2DIndex(4, 0) }, table.AllIndices());

			table.Remove(1, 2);
			Assert.False(table.ContainsIndex(1, 2));
			Assert.True(table.ContainsIndex(1, 3));
			Assert.Throws<IndexOutOfRangeException>(() => table[1, 2]);
			// The one-argument Remove drops every cell whose first key is 4.
			table.Remove(4);
			Assert.False(table.ContainsIndex(4, 0));
			Assert.Throws<IndexOutOfRangeException>(() => table[4, 0]);

			int calls = 0;
			// Once a provider is set, reading a missing cell calls it and stores the result. (1,
			// 2) gives 12 on the first read and comes from the table on the second, so three reads
			// make two calls, and (9, 0) now exists.
			table.ValueProvider = (x, y) => { calls++; return 10 * x + y; };
			Assert.Equal(12, table[1, 2]);
			Assert.Equal(90, table[9, 0]);
			Assert.Equal(12, table[1, 2]);
			Assert.Equal(2, calls);
			Assert.True(table.ContainsIndex(9, 0));

			table.Clear();
			Assert.Empty(table.AllIndices());
		}

		[Fact]
		public void IndexOrdering()
		{
			List<GH_2DIndex> flat = new List<GH_2DIndex> { new GH_2DIndex(2, 0), new GH_2DIndex(1, 5), new GH_2DIndex(1, 3) };
			flat.Sort();
			Assert.Equal(new[] { new GH_2DIndex(1, 3), new GH_2DIndex(1, 5), new GH_2DIndex(2, 0) }, flat);

			List<GH_3DIndex> deep = new List<GH_3DIndex> { new GH_3DIndex(2, 0, 0), new GH_3DIndex(1, 9, 9), new GH_3DIndex(1, 9, 1) };
			deep.Sort();
			Assert.Equal(new[] { new GH_3DIndex(1, 9, 1), new GH_3DIndex(1, 9, 9), new GH_3DIndex(2, 0, 0) }, deep);

			GH_2DIndex a = new GH_2DIndex(0, 0);
			a.Set(3, 4);
			a.Shift(-1, 2);
			// Set overwrites and Shift adds: (3, 4) + (−1, 2) = (2, 6).
			Assert.Equal(new GH_2DIndex(2, 6), a);

			GH_3DIndex b = new GH_3DIndex(0, 0, 0);
			b.Set(3, 4, 5);
			b.Shift(1, -1, 2);
			Assert.Equal(new GH_3DIndex(4, 3, 7), b);
		}
	}
}
