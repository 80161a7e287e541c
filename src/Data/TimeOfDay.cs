/*
 * Names the four phases a day is split into.
 */
namespace ElleLia.VF.DateTime.Data
{
  public enum TimeOfDay
  {
    Morning = 0,
    Afternoon = 1,
    Evening = 2,
    Night = 3
  }
}
