/*
 * Enumerates shape categories for a Bezier curve, with Unknown as zero.
 */
namespace GH_Util
{
  public enum BezierShape { Unknown = 0, Arch, SingleInflection, DoubleInflection, Cusp, Closed, LoopAtStart, LoopAtEnd, LoopOnInterior };
}
