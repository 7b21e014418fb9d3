/*
 * Compares strings in natural order, walking each with its own index so that digit runs of
 * different lengths can be compared as numbers. Null sorts before empty and empty before anything
 * else. Letters compare case-insensitively and other characters by code. Where one side has a
 * digit and the other does not, the digit sorts first; between two non-digits, the non-letter
 * sorts first.
 */
namespace GH_Util
{
	public class GH_NaturalStringComparer
	{
		public static int Compare(string s1, string s2)
		{
			if (s1 == null && s2 == null)
			{
				return 0;
			}
			if (s1 == null)
			{
				return -1;
			}
			if (s2 == null)
			{
				return 1;
			}
			if (s1.Equals(string.Empty) && s2.Equals(string.Empty))
			{
				return 0;
			}
			if (s1.Equals(string.Empty))
			{
				return -1;
			}
			if (s2.Equals(string.Empty))
			{
				return 1;
			}
			// Checked on the first character only: a string opening with a non-alphanumeric
			// character sorts before one opening with a letter or digit.
			bool s1_alnum = char.IsLetterOrDigit(s1, 0);
			bool s2_alnum = char.IsLetterOrDigit(s2, 0);
			if (s1_alnum && !s2_alnum)
			{
				return 1;
			}
			if (!s1_alnum && s2_alnum)
			{
				return -1;
			}
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			do
			{
				bool s1_digit = char.IsDigit(s1, num);
				bool s2_digit = char.IsDigit(s2, num2);
				if (!s1_digit && !s2_digit)
				{
					bool s1_letter = char.IsLetter(s1, num);
					bool s2_letter = char.IsLetter(s2, num2);
					// When both sides are letters, or both are neither, the two characters compare
					// directly, letters after lowering their case.
					if (s1_letter && s2_letter || (!s1_letter && !s2_letter))
					{
						if (s1_letter && s2_letter)
						{
							num3 = char.ToLower(s1[num]).CompareTo(char.ToLower(s2[num2]));
						}
						else
						{
							num3 = s1[num].CompareTo(s2[num2]);
						}
						if (num3 != 0)
						{
							return num3;
						}
					}
					else
					{
						if (!s1_letter && s2_letter)
						{
							return -1;
						}
						if (s1_letter && !s2_letter)
						{
							return 1;
						}
					}
				}
				else if (s1_digit && s2_digit)
				{
					// CompareNum moves both indices to the last digit of their runs, so the shared
					// increment below steps past the whole number.
					num3 = CompareNum(s1, ref num, s2, ref num2);
					if (num3 != 0)
					{
						return num3;
					}
				}
				else
				{
					// A digit against a non-digit sorts first, so "a1" comes before "aa".
					if (s1_digit)
					{
						return -1;
					}
					if (s2_digit)
					{
						return 1;
					}
				}
				num++;
				num2++;
				// A string that runs out first sorts first, so a prefix precedes the longer
				// string.
				if (num >= s1.Length && num2 >= s2.Length)
				{
					return 0;
				}
				if (num >= s1.Length)
				{
					return -1;
				}
			}
			while (num2 < s2.Length);
			return 1;
		}

		/// <summary>
		/// Compares two digit runs by value without parsing, so runs of any length work. Fewer
		/// significant digits means smaller; equal counts are compared digit by digit. Numerically
		/// equal runs order by raw length, longer first: "007" vs "7" has one significant digit
		/// each, equal digits, raw lengths 3 and 1, so it returns -1.
		/// </summary>
		private static int CompareNum(string text0, ref int index0, string text1, ref int index1)
		{
			int nonzero_start = index0;
			int nonzero_start2 = index1;
			int end = index0;
			int end2 = index1;
			ScanNumEnd(text0, index0, ref end, ref nonzero_start);
			ScanNumEnd(text1, index1, ref end2, ref nonzero_start2);
			int num = index0;
			index0 = end - 1;
			int num2 = index1;
			index1 = end2 - 1;
			int num3 = end - nonzero_start;
			int num4 = end2 - nonzero_start2;
			if (num3 < num4)
			{
				return -1;
			}
			if (num3 > num4)
			{
				return 1;
			}
			int num5 = nonzero_start;
			int num6 = nonzero_start2;
			while (num5 <= index0)
			{
				int num7 = text0[num5].CompareTo(text1[num6]);
				if (num7 != 0)
				{
					return num7;
				}
				num5++;
				num6++;
			}
			int num8 = end - num;
			int num9 = end2 - num2;
			if (num8 == num9)
			{
				return 0;
			}
			if (num8 > num9)
			{
				return -1;
			}
			return 1;
		}

		/// <summary>
		/// Sets end one past the run's last digit and moves nonzero_start past leading zeros. An
		/// all-zero run such as "00" ends with nonzero_start equal to end, so it has no significant
		/// digits.
		/// </summary>
		private static void ScanNumEnd(string text, int start, ref int end, ref int nonzero_start)
		{
			nonzero_start = start;
			end = start;
			bool leading_zeros = true;
			while (char.IsDigit(text, end))
			{
				if (leading_zeros && text[end].Equals('0'))
				{
					nonzero_start++;
				}
				else
				{
					leading_zeros = false;
				}
				end++;
				// Stops at the end of the string, because char.IsDigit(text, index) throws for an
				// index past the end.
				if (end >= text.Length)
				{
					break;
				}
			}
		}
	}
}
