/*
 * Grid step directions for contour tracing; invalid is zero, the default value.
 */
namespace GH_Util.MetaBall
{
  public enum GH_Direction
  {
    invalid = 0x0,
    left = 0x1,
    right = 0x2,
    down = 0x3,
    up = 0x4
  }
}
