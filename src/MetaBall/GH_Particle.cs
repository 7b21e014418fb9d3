/*
 * A plain record of a particle's position, a c value and a radius r, which defaults to 1.
 */
namespace GH_Util.MetaBall
{
	public class GH_Particle
	{
		public double x;

		public double y;

		public double z;

		public double c;

		public double r = 1.0;

		public GH_Particle()
		{
		}

		public GH_Particle(double nx, double ny, double nz, double nc, double nr)
		{
			x = nx;
			y = ny;
			z = nz;
			c = nc;
			r = nr;
		}
	}
}
