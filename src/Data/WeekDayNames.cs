/*
 * Maps each week day to a fixed display name that is not run through localization.
 */
using System.Collections.Generic;

namespace ElleLia.VF.DateTime.Data
{
  public static class WeekDayNames
  {
    private static readonly Dictionary<WeekDay, string> _names = new Dictionary<WeekDay, string>
    {
      {WeekDay.Monday, "Mánadagr" },
      {WeekDay.Tuesday, "Tysdagr" },
      {WeekDay.Wednesday, "Óðinsdagr" },
      {WeekDay.Thursday, "Þórsdagr" },
      {WeekDay.Friday, "Frjádagr" },
      {WeekDay.Saturday, "Laugardagr" },
      {WeekDay.Sunday, "Sunnudagr" }
    };

    /// <summary>
    /// Every WeekDay value has an entry, so only a cast outside 1–7 makes the lookup throw.
    /// </summary>
    public static string GetName(WeekDay p_day) => _names[p_day];
  }
}
