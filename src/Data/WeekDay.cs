/*
 * Numbers the seven week days from 1, Monday first.
 */
namespace ElleLia.VF.DateTime.Data
{
  public enum WeekDay
  {
    Monday = 1,
    Tuesday = 2,
    Wednesday = 3,
    Thursday = 4,
    Friday = 5,
    Saturday = 6,
    Sunday = 7
  }
}
