/*
 * Holds a list of charged particles, sums their field at 2D sample points through a replaceable
 * solver delegate, and extracts iso-contours of that field by marching squares on an integer grid
 * spaced by Accuracy. SolveIsoSurfaces seeds one search per particle, walking right from the
 * particle's grid cell to the first cell whose corner mask shows a crossing. TraceIsoSurface then
 * follows that contour cell by cell: MC_FirstStep picks the first two vertices and the exit
 * direction, and MC_NextStep turns each entry direction into an exit edge and an interpolated
 * vertex. A sparse history of visited cells, shared by all seeds in one call, lets later particles
 * skip contours already traced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GH_Util.MetaBall
{
  /// <summary>
  /// Particles are kept in insertion order, so an index from ClosestParticle stays valid only until
  /// a particle at a lower index is removed.
  /// </summary>
  public class GH_Context
  {
    public GH_Context()
    {
      // Inverse-square is the default field; assigning SolverDelegate before calling Potential or
      // SolveIsoSurfaces swaps it.
      m_solver = InverseSquareSolver;
    }

    #region members
    List<GH_Particle> m_particle = new List<GH_Particle>();
    double m_accuracy = 1.0;
    /// <summary>
    /// Caches 1 / m_accuracy and is kept in step only by the Accuracy setter; both start at 1.0, so
    /// grid indices and world coordinates coincide until Accuracy changes.
    /// </summary>
    double m_accuracy_inverse = 1.0;
    double m_affinity = 1.0;
    #endregion

    #region properties
    /// <summary>
    /// The default is 1.0.
    /// </summary>
    public double Affinity
    {
      get { return m_affinity; }
      set { m_affinity = value; }
    }

    /// <summary>
    /// Accuracy determines the spacing between potential evaulations. The same is true
    /// for iso-surface triangulation. Using a smaller number will produce more detailed
    /// results, yet require more computation time. The default is 1.0.
    /// </summary>
    public double Accuracy
    {
      get { return m_accuracy; }
      set
      {
        m_accuracy = value;
        // With Accuracy 0.25 the inverse is 4, so a particle at x = 1.3 seeds in cell floor(5.2) =
        // 5.
        m_accuracy_inverse = 1.0 / value;
      }
    }

    /// <summary>
    /// A context maintains a list of particles.
    /// </summary>
    public int ParticleCount { get { return m_particle.Count; } }

    /// <summary>
    /// Obtain a single particle.
    /// </summary>
    public GH_Particle Particle(int index)
    {
      return m_particle[index];
    }
    #endregion

    #region particle management
    public void AddParticle(double particle_x, double particle_y)
    {
      AddParticle(particle_x, particle_y, 1.0, 1.0);
    }
    public void AddParticle(double particle_x, double particle_y, double particle_charge, double particle_radius)
    {
      AddParticle(particle_x, particle_y, 0.0, particle_charge, particle_radius);
    }

    /// <summary>
    /// Add a 3D particle. Note that only 2D iso-surface calculations and sampling are implemented.
    /// </summary>
    public void AddParticle(double particle_x, double particle_y, double particle_z, double particle_charge, double particle_radius)
    {
      m_particle.Add(new GH_Particle(particle_x, particle_y, particle_z, particle_charge, particle_radius));
    }

    /// <summary>
    /// Remove a particle. There is no such thing as RemoveOldest() so keep track of what you touch.
    /// </summary>
    public void RemoveParticle(int index)
    {
      m_particle.RemoveAt(index);
    }

    /// <summary>
    /// Get the index of the particle that is closest to the input sample and the distance between them.
    /// </summary>
    /// <param name="distance">This out-value is set to NaN if the index is -1.</param>
    public int ClosestParticle(double sample_x, double sample_y, out double distance)
    {
      // A 2D sample is measured from z = 0, so a particle's own z still adds to the distance.
      return ClosestParticle(sample_x, sample_y, 0.0, out distance);
    }

    /// <summary>
    /// Get the index of the particle that is closest to the input sample and the distance between them.
    /// </summary>
    /// <param name="distance">This out-value is set to NaN if the index is -1.</param>
    public int ClosestParticle(double sample_x, double sample_y, double sample_z, out double distance)
    {
      distance = double.NaN;

      if (m_particle.Count == 0)
        return -1;

      double d_sqd = double.MaxValue;
      int index = -1;

      for (int id = 0; id < m_particle.Count; id++)
      {
        double dst = (m_particle[id].x - sample_x) * (m_particle[id].x - sample_x)
                   + (m_particle[id].y - sample_y) * (m_particle[id].y - sample_y)
                   + (m_particle[id].z - sample_z) * (m_particle[id].z - sample_z);

        // Strict comparison keeps the lowest index when two particles are equally close.
        if (dst < d_sqd)
        {
          d_sqd = dst;
          index = id;
        }
      }

      distance = Math.Sqrt(d_sqd);
      return index;
    }
    #endregion

    #region solver
    /// <summary>
    /// Solve the field potential at this sample point.
    /// </summary>
    public double Potential(double x, double y)
    {
      return m_solver(this, x, y);
    }

    /// <summary>
    /// Solve a field potential using the inverse-square law.
    /// </summary>
    public static double InverseSquareSolver(GH_Context context, double x, double y)
    {
      double dx, dy, dz;
      double pot = 0.0;
      for (int id = 0; id < context.m_particle.Count; id++)
      {
        dx = x - context.m_particle[id].x;
        dy = y - context.m_particle[id].y;
        dz = context.m_particle[id].z;

        double dst_sqd = dx * dx + dy * dy + dz * dz;
        // For radius r other than 1 the value becomes (d / r)^2: distance 4 with radius 2 gives 4,
        // so that particle adds charge / 4.
        if (context.m_particle[id].r != 1.0)
        {
          dst_sqd = Math.Sqrt(dst_sqd);
          dst_sqd /= context.m_particle[id].r;
          dst_sqd *= dst_sqd;
        }

        // Flooring the squared distance keeps samples on or near a particle finite: with Accuracy
        // 1 a sample exactly on a unit-charge particle adds 1 / 0.1 = 10 instead of dividing by
        // zero. The floor grows with Accuracy.
        dst_sqd = Math.Max(dst_sqd, 0.1 * context.m_accuracy); // "0.1 *" is just a personal scale factor that seems to work well.
        pot += context.m_particle[id].c * (1.0 / dst_sqd);
      }
      return pot;
    }

    /// <summary>
    /// Solve a field potential using a sine fall-off.
    /// </summary>
    public static double SineFallOffSolver(GH_Context context, double x, double y)
    {
      double dx, dy, dz;
      double pot = 0.0;
      for (int id = 0; id < context.m_particle.Count; id++)
      {
        dx = x - context.m_particle[id].x;
        dy = y - context.m_particle[id].y;
        dz = context.m_particle[id].z;

        double dst_sqd = dx * dx + dy * dy + dz * dz;
        // From here dst_sqd holds the plain distance d, not its square.
        dst_sqd = Math.Sqrt(dst_sqd);

        // Only particles closer than their radius contribute; with radius zero or less none does.
        if (dst_sqd < context.m_particle[id].r)
        {
          dst_sqd = Math.PI * (dst_sqd / context.m_particle[id].r);
          // Cosine bell from the full charge at the centre down to zero at the radius: d = r / 2
          // gives angle pi / 2 and adds half the charge.
          pot += context.m_particle[id].c * (0.5 * Math.Cos(dst_sqd) + 0.5);
        }
      }
      return pot;
    }

    /// <summary>
    /// Delegate for field solver methods.
    /// </summary>
    public delegate double FieldSolver(GH_Context context, double x, double y);
    FieldSolver m_solver;
    public FieldSolver SolverDelegate { get { return m_solver; } set { m_solver = value; } }
    #endregion

    #region iso-surface solver
    /// <summary>
    /// Grid corner (x, y) sits at world (x * Accuracy, y * Accuracy); int arguments select this
    /// private overload, while the doubles passed here select the public one. With Accuracy 0.5,
    /// corner (3, -2) is sampled at (1.5, -1.0).
    /// </summary>
    double Potential(int x, int y)
    {
      return Potential(x * m_accuracy, y * m_accuracy);
    }

    /// <summary>
    /// Evaluates all four corners from scratch: va at (x, y), vb at (x + 1, y), vc at (x + 1, y +
    /// 1), vd at (x, y + 1). The mask is refreshed only after all four values are set.
    /// </summary>
    void LocalConditions(double threshold, GH_CellInfo cell)
    {
      cell.va = Potential(cell.x, cell.y);
      cell.vb = Potential(cell.x + 1, cell.y);
      cell.vc = Potential(cell.x + 1, cell.y + 1);
      cell.vd = Potential(cell.x, cell.y + 1);
      cell.DetermineMask(threshold);
      cell.DetermineRealBox(m_accuracy);
    }

    /// <summary>
    /// Moves the cell one step and keeps the two corners it shares with its old position, so each
    /// step costs two solver calls instead of four; moving right, old vb and vc become the new va
    /// and vd.
    /// </summary>
    void LocalConditions(double threshold, GH_CellInfo cell, GH_Direction cell_shift)
    {
      switch (cell_shift)
      {
        case GH_Direction.invalid:
          throw new InvalidOperationException("Cannot shift cell in [invalid] direction.");

        case GH_Direction.left:
          cell.x -= 1;
          cell.vb = cell.va;
          cell.vc = cell.vd;
          cell.va = Potential(cell.x, cell.y);
          cell.vd = Potential(cell.x, cell.y + 1);
          break;

        case GH_Direction.right:
          cell.x += 1;
          cell.va = cell.vb;
          cell.vd = cell.vc;
          cell.vb = Potential(cell.x + 1, cell.y);
          cell.vc = Potential(cell.x + 1, cell.y + 1);
          break;

        case GH_Direction.up:
          cell.y += 1;
          cell.va = cell.vd;
          cell.vb = cell.vc;
          cell.vc = Potential(cell.x + 1, cell.y + 1);
          cell.vd = Potential(cell.x, cell.y + 1);
          break;

        case GH_Direction.down:
          cell.y -= 1;
          cell.vc = cell.vb;
          cell.vd = cell.va;
          cell.va = Potential(cell.x, cell.y);
          cell.vb = Potential(cell.x + 1, cell.y);
          break;
      }
      cell.DetermineMask(threshold);
      cell.DetermineRealBox(m_accuracy);
    }

    /// <summary>
    /// Solve a set of contiguous iso-curves.
    /// </summary>
    public List<GH_IsoSurface> SolveIsoSurfaces(double threshold)
    {
      GH_2DSparseArray<bool> _history;
      return SolveIsoSurfaces(threshold, out _history);
    }

    /// <summary>
    /// Solve a set of contiguous iso-curves and provide access to the resulting sparse array.
    /// </summary>
    public List<GH_IsoSurface> SolveIsoSurfaces(double threshold, out GH_2DSparseArray<bool> history)
    {
      // One history serves every seek and trace in this call, so a contour already walked from one
      // particle stops the search from any later particle that reaches it.
      history = new GH_2DSparseArray<bool>();
      List<GH_IsoSurface> output = new List<GH_IsoSurface>(m_particle.Count);

      for (int id = 0; id < m_particle.Count; id++)
      {
        // The cell that holds the particle is the floor, also at negative coordinates.
        int ini_x = (int)Math.Floor(m_particle[id].x * m_accuracy_inverse);
        // A particle at y = -1.2 with Accuracy 0.5 gives floor(-2.4) = -3, where an int cast alone
        // would give -2.
        int ini_y = (int)Math.Floor(m_particle[id].y * m_accuracy_inverse);

        GH_CellInfo seek = new GH_CellInfo(ini_x, ini_y);
        LocalConditions(threshold, seek);

        // look for a place where the surface is actually present.
        bool found = false;
        // The walk moves only toward +x, one cell at a time, marking each cell, and gives up on
        // reaching a cell visited earlier by a seek or a trace.
        while (!history.ContainsIndex(seek.x, seek.y))
        {
          history[seek.x, seek.y] = true;
          // A _1111 cell shows no crossing, so the walk keeps going; any other mask stops it,
          // including _0000, which is rejected below.
          if (seek.mask != GH_Mask._1111)
          {
            found = true;
            break;
          }

          LocalConditions(threshold, seek, GH_Direction.right);
        }

        if (!found)
          continue;

        // A _0000 cell has no crossing either, and MC_FirstStep would throw on it, so this
        // particle is skipped.
        if (seek.mask == GH_Mask._0000)
          continue;

        // seek was good, solve the surface.
        GH_IsoSurface result = TraceIsoSurface(history, seek.x, seek.y, threshold);
        if (result != null)
          output.Add(result);
      }

      output.TrimExcess();
      return output;
    }

    /// <summary>
    /// Follows one contour from a cell that crosses it and returns its vertices in walking order,
    /// or null when history is null or a step finds no valid exit.
    /// </summary>
    GH_IsoSurface TraceIsoSurface(GH_2DSparseArray<bool> history, int initial_x, int initial_y, double threshold)
    {
      if (history == null)
        return null;
      GH_CellInfo cell = new GH_CellInfo(initial_x, initial_y);
      LocalConditions(threshold, cell);

      GH_IsoSurface surface = new GH_IsoSurface(1000);
      GH_Direction original_direction = GH_Direction.invalid;
      // MC_FirstStep adds the seed cell's two crossings and reports the direction toward the
      // second: a _0001 cell adds its left-edge then top-edge crossing and continues up.
      if (!MC_FirstStep(cell, threshold, surface, out original_direction))
        return null;
      if (original_direction == GH_Direction.invalid)
        return null;

      // The loop ends either back at the seed cell or once the surface passes 1,000,000 vertices,
      // in which case the unfinished polyline is returned as is.
      do
      {
        if (original_direction == GH_Direction.invalid)
          return null;
        // Steps into the neighbour that holds the last vertex; the shared edge's crossing is
        // already in the surface, so only the exit crossing is added below.
        LocalConditions(threshold, cell, original_direction);

        // Returning to the seed cell ends the trace only when surface.IsClosed also holds; the
        // seed cell is not marked here because the seek already marked it.
        if (cell.x == initial_x && cell.y == initial_y && surface.IsClosed)
          break;
        history[cell.x, cell.y] = true;

        GH_Direction opposite_dir = GH_Direction.invalid;
        GH_Vertex opposite_vertex = null;
        if (!MC_NextStep(cell, threshold, original_direction, out opposite_dir, out opposite_vertex))
          return null;
        if (opposite_dir == GH_Direction.invalid)
          return null;
        if (opposite_vertex == null)
          return null;

        original_direction = opposite_dir;
        surface.Add(opposite_vertex);
      }
      while (surface.Count <= 1000000);

      return surface;
    }

    /// <summary>
    /// Starts a trace by asking MC_NextStep for both crossings of the seed cell, with entry
    /// directions picked to match the mask; the first call's direction is overwritten, so the
    /// second exit direction is the one returned. Masks with no crossing throw rather than return
    /// false.
    /// </summary>
    bool MC_FirstStep(GH_CellInfo cell, double threshold, GH_IsoSurface surface, out GH_Direction dir)
    {
      GH_Vertex a, b;

      switch (cell.mask)
      {
        case GH_Mask._0000:
        case GH_Mask._1111:
          throw new InvalidOperationException("Iso-surface tracing must begin on a sparse-array cell which intersects the desired iso-surface");

        case GH_Mask._0001:
        case GH_Mask._1110:
          MC_NextStep(cell, threshold, GH_Direction.down, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.right, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;

        case GH_Mask._0010:
        case GH_Mask._1101:
          MC_NextStep(cell, threshold, GH_Direction.down, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.left, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;

        case GH_Mask._0100:
        case GH_Mask._1011:
          MC_NextStep(cell, threshold, GH_Direction.left, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;

        case GH_Mask._0111:
        case GH_Mask._1000:
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.right, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;

        case GH_Mask._0011:
        case GH_Mask._1100:
          MC_NextStep(cell, threshold, GH_Direction.left, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.right, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;

        case GH_Mask._0110:
        case GH_Mask._1001:
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.down, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;

        // Saddle masks follow the pairings fixed in MC_NextStep: _0101 starts at its left-edge
        // crossing and moves down, _1010 starts at its bottom-edge crossing and moves right.
        case GH_Mask._0101:
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.right, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;

        case GH_Mask._1010:
          MC_NextStep(cell, threshold, GH_Direction.left, out dir, out a);
          MC_NextStep(cell, threshold, GH_Direction.up, out dir, out b);
          surface.Add(a); surface.Add(b);
          return true;
      }

      // Reached only by a mask value outside the sixteen named ones, since each named value has a
      // case above.
      throw new InvalidOperationException("Iso-surface tracing start could not find a valid case.");
    }

    /// <summary>
    /// Given the direction the tracer moved to enter the cell, picks the other crossing edge as
    /// exit, places a vertex there by interpolating the two corner values along that edge, and
    /// returns the direction of the next cell. Each mask shares a case with its bitwise complement,
    /// which crosses the same edges. Returns false for _0000, _1111, or an entry direction the mask
    /// has no branch for.
    /// </summary>
    bool MC_NextStep(GH_CellInfo cell, double threshold, GH_Direction dir_in, out GH_Direction dir_out, out GH_Vertex vertex_out)
    {
      dir_out = GH_Direction.invalid;
      vertex_out = null;

      if (cell.mask == GH_Mask._0000)
        return false;
      if (cell.mask == GH_Mask._1111)
        return false;

      vertex_out = new GH_Vertex();
      switch (cell.mask)
      {
        case GH_Mask._0111:
        case GH_Mask._1000:
          // Moving up enters through the bottom edge, so this mask leaves by the left edge; moving
          // right enters through the left edge and leaves by the bottom.
          if (dir_in == GH_Direction.up)
          {
            dir_out = GH_Direction.left;
            vertex_out.X = cell.edge_l;
            vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          if (dir_in == GH_Direction.right)
          {
            dir_out = GH_Direction.down;
            vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_b;
            return true;
          }
          break;

        case GH_Mask._0100:
        case GH_Mask._1011:
          if (dir_in == GH_Direction.up)
          {
            dir_out = GH_Direction.right;
            vertex_out.X = cell.edge_r;
            vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          if (dir_in == GH_Direction.left)
          {
            dir_out = GH_Direction.down;
            vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_b;
            return true;
          }
          break;

        case GH_Mask._0010:
        case GH_Mask._1101:
          if (dir_in == GH_Direction.down)
          {
            dir_out = GH_Direction.right;
            vertex_out.X = cell.edge_r;
            vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          if (dir_in == GH_Direction.left)
          {
            dir_out = GH_Direction.up;
            vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_t;
            return true;
          }
          break;

        case GH_Mask._0001:
        case GH_Mask._1110:
          if (dir_in == GH_Direction.down)
          {
            dir_out = GH_Direction.left;
            vertex_out.X = cell.edge_l;
            vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          if (dir_in == GH_Direction.right)
          {
            dir_out = GH_Direction.up;
            vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_t;
            return true;
          }
          break;

        case GH_Mask._0011:
        case GH_Mask._1100:
          // Straight-through masks: entering from one side leaves by the opposite side, keeping
          // the same direction.
          if (dir_in == GH_Direction.left)
          {
            dir_out = GH_Direction.left;
            vertex_out.X = cell.edge_l;
            vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          if (dir_in == GH_Direction.right)
          {
            dir_out = GH_Direction.right;
            vertex_out.X = cell.edge_r;
            vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          break;

        case GH_Mask._0110:
        case GH_Mask._1001:
          if (dir_in == GH_Direction.up)
          {
            dir_out = GH_Direction.up;
            vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_t;
            return true;
          }
          if (dir_in == GH_Direction.down)
          {
            dir_out = GH_Direction.down;
            vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_b;
            return true;
          }
          break;

        // Four edges cross here; this mask always pairs the bottom edge with the left and the
        // right edge with the top.
        case GH_Mask._0101:
          if (dir_in == GH_Direction.up)
          {
            dir_out = GH_Direction.left;
            vertex_out.X = cell.edge_l;
            vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          if (dir_in == GH_Direction.right)
          {
            dir_out = GH_Direction.down;
            vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_b;
            return true;
          }
          if (dir_in == GH_Direction.left)
          {
            dir_out = GH_Direction.up;
            vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_t;
            return true;
          }
          if (dir_in == GH_Direction.down)
          {
            dir_out = GH_Direction.right;
            vertex_out.X = cell.edge_r;
            vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          break;

        case GH_Mask._1010:
          // The opposite saddle pairs the bottom edge with the right and the left edge with the
          // top.
          if (dir_in == GH_Direction.up)
          {
            dir_out = GH_Direction.right;
            vertex_out.X = cell.edge_r;
            vertex_out.Y = __intrp(cell.vb, cell.vc, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          if (dir_in == GH_Direction.right)
          {
            dir_out = GH_Direction.up;
            vertex_out.X = __intrp(cell.vd, cell.vc, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_t;
            return true;
          }
          if (dir_in == GH_Direction.left)
          {
            dir_out = GH_Direction.down;
            vertex_out.X = __intrp(cell.va, cell.vb, threshold, cell.edge_l, cell.edge_r);
            vertex_out.Y = cell.edge_b;
            return true;
          }
          if (dir_in == GH_Direction.down)
          {
            dir_out = GH_Direction.left;
            vertex_out.X = cell.edge_l;
            vertex_out.Y = __intrp(cell.va, cell.vd, threshold, cell.edge_b, cell.edge_t);
            return true;
          }
          break;
      }

      return false;
    }

    /// <summary>
    /// Finds where threshold falls between two corner values and maps that fraction onto the edge's
    /// physical span: values 0 and 2 with threshold 0.5 give t = 0.25, so span 4 to 6 yields 4.5. t
    /// is not clamped to 0..1.
    /// </summary>
    static double __intrp(double val_0, double val_1, double threshold, double physical_0, double physical_1)
    {
      double t = 0.5;
      // Equal corner values would divide by zero, so the midpoint is used instead.
      if (val_0 != val_1)
        t = (threshold - val_0) / (val_1 - val_0);

      return physical_0 + t * (physical_1 - physical_0);
    }

    #endregion
  }
}
