using System;
using System.Collections.Generic;

namespace GH_Util
{
	/// <summary>
	/// Sparse table keyed by x and then y: a dictionary of columns keyed by x, where each column
	/// holds unsorted y entries. Finding a y is a linear scan, so cost grows with the number of
	/// entries in that column.
	/// </summary>
	public class GH_2DSparseArray<T>
	{
		/// <summary>
		/// m_index and m_value are parallel lists: position i in one always belongs with position i
		/// in the other. Every add or remove touches both together.
		/// </summary>
		private class GH_SparseArrayColumn
		{
			private List<int> m_index;

			private List<T> m_value;

			public GH_SparseArrayColumn()
			{
				m_index = new List<int>(4);
				m_value = new List<T>(4);
			}

			public GH_SparseArrayColumn(int initial_capacity)
			{
				if (initial_capacity < 0)
				{
					throw new InvalidOperationException("Initial capacity cannot be negative.");
				}
				m_index = new List<int>(initial_capacity);
				m_value = new List<T>(initial_capacity);
			}

			public GH_SparseArrayColumn(int new_y, T new_t)
			{
				m_index = new List<int>(4);
				m_value = new List<T>(4);
				m_index.Add(new_y);
				m_value.Add(new_t);
			}

			/// <summary>
			/// Gets the occupied length of this vector.
			/// </summary>
			public int Count => m_index.Count;

			/// <summary>
			/// Gets or sets the intial size of this vector.
			/// </summary>
			public int Capacity
			{
				get
				{
					return m_index.Capacity;
				}
				set
				{
					m_index.Capacity = value;
					m_value.Capacity = value;
				}
			}

			/// <summary>
			/// Get or set a value at a particular index.
			/// If the index does not exist, an exception is thrown.
			/// If a value is assigned to a non-existing index, the index is populated.
			/// </summary>
			/// <param name="index">Index to get or set.</param>
			/// <returns>The value of this cell.</returns>
			public T this[int index]
			{
				get
				{
					for (int i = 0; i < m_index.Count; i++)
					{
						if (m_index[i] == index)
						{
							return m_value[i];
						}
					}
					throw new IndexOutOfRangeException($"Vertical index ({index})is not defined.");
				}
				// An existing y is overwritten in place, otherwise it is appended, so each y
				// appears at most once per column.
				set
				{
					for (int i = 0; i < m_index.Count; i++)
					{
						if (m_index[i] == index)
						{
							m_value[i] = value;
							return;
						}
					}
					m_index.Add(index);
					m_value.Add(value);
				}
			}

			/// <summary>
			/// Note, the indices are entirely unsorted.
			/// </summary>
			public List<int> Indices => m_index;

			/// <summary>
			/// Note, the values are entirely unsorted.
			/// </summary>
			public List<T> Values => m_value;

			/// <summary>
			/// Test whether a particular index exists.
			/// </summary>
			/// <param name="index">Index to test.</param>
			/// <returns>True if the index exists, False otherwise.</returns>
			public bool ContainsIndex(int index)
			{
				for (int i = 0; i < m_index.Count; i++)
				{
					if (m_index[i] == index)
					{
						return true;
					}
				}
				return false;
			}

			public int Find(int index)
			{
				for (int i = 0; i < m_index.Count; i++)
				{
					if (m_index[i] == index)
					{
						return i;
					}
				}
				return -1;
			}

			/// <summary>
			/// Returns the list position, not the y index, or -1 if y is absent; in that case value
			/// is default(T).
			/// </summary>
			public int Find(int index, out T value)
			{
				value = default(T);
				for (int i = 0; i < m_index.Count; i++)
				{
					if (m_index[i] == index)
					{
						value = m_value[i];
						return i;
					}
				}
				return -1;
			}

			/// <summary>
			/// Takes a list position, not a y index, unlike Remove.
			/// </summary>
			public void RemoveAt(int index)
			{
				m_index.RemoveAt(index);
				m_value.RemoveAt(index);
			}

			/// <summary>
			/// Takes a y index; a y that is not present is silently ignored.
			/// </summary>
			public void Remove(int index)
			{
				for (int i = 0; i < m_index.Count; i++)
				{
					if (m_index[i] == index)
					{
						RemoveAt(i);
						break;
					}
				}
			}
		}

		public delegate T ValueDelegate(int x, int y);

		private Dictionary<int, GH_SparseArrayColumn> m_x = new Dictionary<int, GH_SparseArrayColumn>();

		private ValueDelegate m_delegate;

		public ValueDelegate ValueProvider
		{
			get
			{
				return m_delegate;
			}
			set
			{
				m_delegate = value;
			}
		}

		/// <summary>
		/// Test whether a particular index exists.
		/// </summary>
		/// <param name="x">X Index to test.</param>
		/// <param name="y">Y Index to test.</param>
		/// <returns>True if the index exists, False otherwise.</returns>
		public bool ContainsIndex(int x, int y)
		{
			if (!m_x.ContainsKey(x))
			{
				return false;
			}
			return m_x[x].ContainsIndex(y);
		}

		/// <summary>
		/// Get or set a value at a particular index pair.
		/// </summary>
		/// <param name="x">Index to get or set.</param>
		/// <param name="y">Y Index to get or set.</param>
		/// <returns>The value of this cell.</returns>
		public T this[int x, int y]
		{
			// A missing cell is filled from ValueProvider when one is set, and the result is
			// stored, so the provider runs once per cell until that cell is removed. Without a
			// provider, a missing x or y throws IndexOutOfRangeException.
			get
			{
				if (!m_x.TryGetValue(x, out var column))
				{
					if (m_delegate == null)
					{
						throw new IndexOutOfRangeException("x index does not exist");
					}
					T val = m_delegate(x, y);
					m_x.Add(x, new GH_SparseArrayColumn(y, val));
					return val;
				}
				int num = column.Find(y, out T value);
				if (num < 0)
				{
					if (m_delegate == null)
					{
						throw new IndexOutOfRangeException("y index does not exist");
					}
					value = m_delegate(x, y);
					column[y] = value;
					return value;
				}
				return column.Values[num];
			}
			set
			{
				if (m_x.TryGetValue(x, out var column))
				{
					column[y] = value;
				}
				else
				{
					m_x.Add(x, new GH_SparseArrayColumn(y, value));
				}
			}
		}

		/// <summary>
		/// Remove a column based on the X index.
		/// </summary>
		/// <param name="x">X Index of the column to remove.</param>
		public void Remove(int x)
		{
			// Drops the whole column; an x that is not present is ignored.
			m_x.Remove(x);
		}

		/// <summary>
		/// Remove an element based on its' index key.
		/// </summary>
		/// <param name="x">X Index of the sub-element to remove.</param>
		/// <param name="y">Y Index of the sub-element to remove</param>
		public void Remove(int x, int y)
		{
			if (m_x.ContainsKey(x))
			{
				// An emptied column stays in the dictionary, so the x key remains even when the
				// column has no entries.
				m_x[x].Remove(y);
			}
		}

		public void Clear()
		{
			m_x.Clear();
		}

		/// <summary>
		/// The result is not sorted. Columns come in dictionary enumeration order, and within a
		/// column the y values come in insertion order.
		/// </summary>
		public List<GH_2DIndex> AllIndices()
		{
			// Starts large and trims afterwards, trading one spare allocation for fewer resizes on
			// big tables.
			List<GH_2DIndex> list = new List<GH_2DIndex>(1000);
			foreach (int key in m_x.Keys)
			{
				GH_SparseArrayColumn column = m_x[key];
				for (int i = 0; i < column.Count; i++)
				{
					list.Add(new GH_2DIndex(key, column.Indices[i]));
				}
			}
			list.TrimExcess();
			return list;
		}
	}
}
