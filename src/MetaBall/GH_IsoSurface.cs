/*
 * A list of vertices forming a contour polyline. It is closed when the first and last vertices
 * match within GH_Vertex's tolerance, and Smooth assumes that closed form.
 */
using System.Collections.Generic;

namespace GH_Util.MetaBall
{
	public class GH_IsoSurface : List<GH_Vertex>
	{
		public GH_IsoSurface()
		{
		}

		public GH_IsoSurface(int initial_capacity)
			: base(initial_capacity)
		{
		}

		public bool IsClosed
		{
			get
			{
				int index = Count - 1;
				// Fewer than three vertices never count as closed.
				if (index < 2)
				{
					return false;
				}
				return this[0] == this[index];
			}
		}

		/// <summary>
		/// Each vertex but the last becomes ¼ previous + ½ itself + ¼ next, using a copy taken
		/// first so earlier updates do not feed later ones. Vertex 0 takes Count-2 as its previous
		/// because the last vertex duplicates the first; the last vertex is then reset to match the
		/// new first.
		/// </summary>
		public void Smooth()
		{
			List<GH_Vertex> list = new List<GH_Vertex>(Count);
			for (int i = 0; i < Count; i++)
			{
				list.Add(new GH_Vertex(this[i]));
			}
			for (int j = 0; j < Count - 1; j++)
			{
				int num = j - 1;
				int num2 = j + 1;
				if (j == 0)
				{
					num = Count - 2;
				}
				double num3 = 2.0 * list[j].X + list[num].X + list[num2].X;
				double num4 = 2.0 * list[j].Y + list[num].Y + list[num2].Y;
				this[j].X = 0.25 * num3;
				this[j].Y = 0.25 * num4;
			}
			this[Count - 1].X = this[0].X;
			this[Count - 1].Y = this[0].Y;
		}
	}
}
