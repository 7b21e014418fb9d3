/*
 * Holds one grid cell's four corner samples for a threshold contouring step. DetermineMask
 * classifies the corners against a threshold, and DetermineRealBox turns the cell's integer
 * position into world-space edges.
 */
namespace GH_Util.MetaBall
{
	public class GH_CellInfo
	{
		public int x;

		public int y;

		public double va;

		public double vb;

		public double vc;

		public double vd;

		public GH_Mask mask;

		public double edge_l;

		public double edge_r;

		public double edge_t;

		public double edge_b;

		public GH_CellInfo()
		{
		}

		public GH_CellInfo(int nX, int nY)
		{
			x = nX;
			y = nY;
		}

		public GH_CellInfo(int nX, int nY, double na, double nb, double nc, double nd)
		{
			x = nX;
			y = nY;
			va = na;
			vb = nb;
			vc = nc;
			vd = nd;
		}

		/// <summary>
		/// Packs the corners into four bits: va 8, vb 4, vc 2, vd 1. Example: only va and vd above
		/// the threshold gives 9. A value equal to the threshold counts as below.
		/// </summary>
		public void DetermineMask(double threshold)
		{
			int num = 0;
			if (va > threshold)
			{
				num += 8;
			}
			if (vb > threshold)
			{
				num += 4;
			}
			if (vc > threshold)
			{
				num += 2;
			}
			if (vd > threshold)
			{
				num++;
			}
			mask = (GH_Mask)num;
		}

		/// <summary>
		/// Example: x = 2, accuracy 0.5 gives a left edge of 1.0 and a right edge of 1.5.
		/// </summary>
		public void DetermineRealBox(double accuracy)
		{
			edge_l = x * accuracy;
			edge_r = (x + 1) * accuracy;
			edge_b = y * accuracy;
			edge_t = (y + 1) * accuracy;
		}
	}
}
