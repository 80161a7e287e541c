/*
 * Names the two seasons a month can belong to.
 */
namespace ElleLia.VF.DateTime.Data
{
  public enum Season
  {
    Summer,
    Winter,
  }
}
