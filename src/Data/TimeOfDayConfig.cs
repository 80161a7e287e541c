/*
 * Holds one day phase's hour range, icon and clock speed multiplier.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
  [Serializable]
  public struct TimeOfDayConfig
  {
    public TimeOfDay TimeOfDay;
    public Sprite Icon;
    [Range(0, 23)] public int StartHour;
    [Range(0, 23)] public int EndHour;
    [Min(0)] public float DayTimeSpeedMultiplier;
    public int Duration
    {
      get
      {
        // Wraps past midnight: 20 to 6 gives -14 + 24 = 10 hours.
        int timeDif = EndHour - StartHour;
        if (timeDif < 0)
          timeDif += 24;
        return timeDif;
      }
    }
  }
}
