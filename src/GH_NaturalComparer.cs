/*
 * Adapts GH_NaturalStringComparer to IComparer<string>. Null sorts before any string, and two
 * nulls are equal.
 */
using System.Collections.Generic;

namespace GH_Util
{
	public class GH_NaturalComparer : IComparer<string>
	{
		int IComparer<string>.Compare(string x, string y)
		{
			if (x == null && y == null)
			{
				return 0;
			}
			if (x == null)
			{
				return -1;
			}
			if (y == null)
			{
				return 1;
			}
			return GH_NaturalStringComparer.Compare(x, y);
		}
	}
}
