using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
  /// <summary>
  /// Serialized settings for game speed and the phase hour ranges.
  /// </summary>
  [Serializable]
  public class DayConfig
  {
    # region Props
    [SerializeField]
    [Tooltip("Realtime second to gameplay seconds")]
    [Min(0)]
    private int _realtimeSecToGameplaySec = 30;
    public int RealtimeSecToGameplaySec => _realtimeSecToGameplaySec;

    [SerializeField]
    [OnInspectorInit(nameof(SetupTimesOfDay))]
    [InfoBox("Some hours of the day are in no time of day.", InfoMessageType.Error, nameof(NotCoveredHoursError))]
    [InfoBox("Times of day overlap.", InfoMessageType.Error, nameof(OverlappingDayTimes))]
    private TimeOfDayConfig[] _timesOfDay;
    public TimeOfDayConfig[] TimesOfDay => _timesOfDay;
    #endregion

    /// <summary>
    /// Grows or shrinks the array to one entry per TimeOfDay value and fills a free slot for each
    /// missing value, keeping whatever hours that slot held.
    /// </summary>
    private void SetupTimesOfDay()
    {
      TimeOfDay[] types = (TimeOfDay[])Enum.GetValues(typeof(TimeOfDay));

      if (_timesOfDay == null)
        _timesOfDay = Array.Empty<TimeOfDayConfig>();

      if (_timesOfDay.Length != types.Length)
        Array.Resize(ref _timesOfDay, types.Length);

      for (int i = 0; i < types.Length; i++)
      {
        bool matchFound = _timesOfDay.Any(x => x.TimeOfDay == types[i]);
        if (!matchFound)
        {
          // A slot is free when it holds no TimeOfDay value or one an earlier slot holds, so no entry is lost.
          int slot = Enumerable.Range(0, _timesOfDay.Length).First(k => !types.Contains(_timesOfDay[k].TimeOfDay)
                                                                       || Array.FindIndex(_timesOfDay, x => x.TimeOfDay == _timesOfDay[k].TimeOfDay) < k);
          _timesOfDay[slot] = new TimeOfDayConfig
          {
            TimeOfDay = types[i],
            StartHour = _timesOfDay[slot].StartHour,
            EndHour = _timesOfDay[slot].EndHour
          };
        }
      }
    }

    private bool NotCoveredHoursError() => !IsDayFullyCovered(_timesOfDay.ToList());
    private bool OverlappingDayTimes() => !AreDayTimesNonOverlapping(_timesOfDay.ToList());
    /// <summary>
    /// Marks each covered hour and checks all 24; unlike the runtime check, the end hour counts as
    /// covered here.
    /// </summary>
    private bool IsDayFullyCovered(System.Collections.Generic.List<TimeOfDayConfig> dayTimes)
    {
      bool[] hoursCovered = new bool[24];
      foreach (TimeOfDayConfig cur in dayTimes)
      {
        int startIndex = cur.StartHour % 24;
        int endIndex = cur.EndHour % 24;

        // A range of 22 to 2 becomes 22 to 26, marking hours 22, 23, 0, 1 and 2.
        if (endIndex < startIndex)
        {
          // If the end hour is earlier than the start hour, the range wraps past midnight
          endIndex += 24;
        }

        for (int i = startIndex; i <= endIndex; i++)
        {
          int index = i % 24;
          hoursCovered[index] = true;
        }
      }

      // Check that every hour is covered
      return hoursCovered.All(c => c);
    }

    /// <summary>
    /// Sorts the list passed in, so callers hand in a copy.
    /// </summary>
    private bool AreDayTimesNonOverlapping(System.Collections.Generic.List<TimeOfDayConfig> dayTimes)
    {
      // Sort the list of time of day configs based on StartHour
      dayTimes.Sort((dt1, dt2) => dt1.StartHour.CompareTo(dt2.StartHour));

      // Check for overlaps between adjacent time ranges
      for (int i = 1; i < dayTimes.Count; i++)
      {
        int prevEndHour = dayTimes[i - 1].EndHour % 24;
        int currStartHour = dayTimes[i].StartHour % 24;

        // An end equal to the next start counts as overlap, so adjacent ranges need a gap of one
        // hour here.
        if (prevEndHour >= currStartHour)
        {
          // Overlap detected between time ranges
          return false;
        }
      }

      // No overlaps found between time ranges
      return true;
    }
  }
}
