/*
 * Keeps the in-game clock for one day: Tick turns frame time into whole game minutes, AddMinutes
 * carries any overflow into AddHours, and AddHours wraps past midnight and raises OnDayEnd once
 * per day crossed. Every hour change re-runs UpdateTimeOfDay, which picks the phase whose hour
 * range holds Time.Hour and, when it differs, sets its audio state and raises OnTimeOfDayChanged.
 * _totalGameMinutes runs beside Time as a count that never wraps.
 */
using ElleLia.VF.DateTime.Data;
using System;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
  public class Day
  {
    # region Props

    public Time Time;

    private readonly DateTimeSceneConfigSO _config;

    private TimeOfDayConfig _timeOfDayConfig;
    public TimeOfDayConfig TimeOfDayConfig => _timeOfDayConfig;

    private TimeOfDayConfig[] _timesInOrder;
    private float _minuteTimer = 0f;
    public float MinuteTimer => _minuteTimer;

    /// <summary>
    /// Real seconds per game minute; with RealtimeSecToGameplaySec at 30 it is 60 / 30 = 2 seconds.
    /// </summary>
    public float MinuteThreshold => 60f / _config.DayConfig.RealtimeSecToGameplaySec;
    private ulong _totalGameMinutes;
    public ulong TotalGameMinutes => _totalGameMinutes;
    public Action<byte> OnMinutesAdded;
    public Action<byte> OnHoursAdded;
    public Action OnTimeOfDayChanged;
    public Action OnDayEnd;
    # endregion

    public Day(DateTimeSceneConfigSO p_config)
    {
      _config = p_config;

      Time = _config.StartingTime;

      // Order times of day by hours
      _timesInOrder = _config.DayConfig.TimesOfDay.OrderBy(x => x.StartHour).ToArray();
      _totalGameMinutes = (((ulong)_config.StartingTime.Hour) * 60) + _config.StartingTime.Minute;

      // Forced because _timeOfDayConfig starts as a default struct, so a phase must be picked
      // before Tick reads its speed multiplier.
      UpdateTimeOfDay(true);
    }

    public void Tick()
    {
      // If enough gameplay seconds pass as well add minutes
      _minuteTimer += UnityEngine.Time.deltaTime * _timeOfDayConfig.DayTimeSpeedMultiplier;
      if (_minuteTimer >= MinuteThreshold)
      {
        // The timer is reset afterwards, so any part of a minute is dropped: 2.1 seconds at a
        // threshold of 2 gives one minute.
        int roundedMinutes = Mathf.RoundToInt(_minuteTimer / MinuteThreshold);
        AddMinutes(roundedMinutes);

        _totalGameMinutes += (ulong)roundedMinutes;
        _minuteTimer = 0;
      }
    }

    public bool IsNight() => _timeOfDayConfig.TimeOfDay == TimeOfDay.Night;

    /// <summary>
    /// Hours are applied before minutes so a minute overflow carries into the already advanced
    /// hour. Days are moved by the calendar; here they only count into the total.
    /// </summary>
    public void TimeLapse(int p_hours, int p_minutes, int p_days = 0)
    {
      AddHours(p_hours);
      AddMinutes(p_minutes);

      _totalGameMinutes += ((ulong)p_days * 24 * 60) + ((ulong)p_hours * 60) + (ulong)p_minutes;

      UpdateTimeOfDay(false);
    }

    public float GetMinuteProgress() => _minuteTimer / MinuteThreshold;
    public int GetMaxMinutes() => (24 * 60) + 60;
    # region Utility

    internal void AddMinutes(int p_add)
    {
      if (p_add == 0)
        return;

      // 135 minutes split into 2 hours and 15 minutes; if Minute was 50 it reaches 65, wraps to 5
      // and a third hour is carried.
      int addedHours = p_add / 60;
      int addedMinutes = p_add % 60;

      Time.Minute += (byte)addedMinutes;

      // Listeners get the remainder added, not the new Minute, and are called before the wrap
      // below.
      OnMinutesAdded?.Invoke((byte)addedMinutes);

      if (Time.Minute >= 60)
      {
        Time.Minute = (byte)Mathf.Max(0, Time.Minute - 60);
        addedHours++;
      }

      AddHours(addedHours);
    }

    internal void AddHours(int p_add)
    {
      if (p_add == 0)
        return;

      // Hour 22 plus 5 gives 27, which wraps to 3 and counts one day, so OnDayEnd fires once.
      int addedDays = p_add / 24;
      int addedHours = p_add % 24;

      Time.Hour += (byte)addedHours;

      if (Time.Hour >= 24)
      {
        Time.Hour = (byte)Mathf.Max(0, Time.Hour - 24);
        addedDays++;
      }

      UpdateTimeOfDay(false);

      // Raised after the wrap and the phase update, so listeners read the new hour and phase.
      OnHoursAdded?.Invoke((byte)addedHours);

      while (addedDays > 0)
      {
        OnDayEnd?.Invoke();
        addedDays--;
      }
    }
    /// <summary>
    /// Walks phases in StartHour order and takes the first whose range holds Time.Hour; if none
    /// matches, the current phase stays. Unless forced, a match with the same TimeOfDay returns
    /// without the audio update or event.
    /// </summary>
    internal void UpdateTimeOfDay(bool p_force = false)
    {
      for (int i = 0; i < _timesInOrder.Length; i++)
      {
        if (IsCurrentHourWithinTimeOfDay(_timesInOrder[i]))
        {
          if (!p_force && _timesInOrder[i].TimeOfDay == _timeOfDayConfig.TimeOfDay)
            return;

          _timeOfDayConfig = _timesInOrder[i];
          SetTimeOfDayAudioState();

          OnTimeOfDayChanged?.Invoke();
          return;
        }
      }
    }

    private void SetTimeOfDayAudioState()
    {
      DayStateData data = GetDayStateData(_timeOfDayConfig.TimeOfDay);
      data?.DayState.SetValue();
    }


    private bool IsCurrentHourWithinTimeOfDay(TimeOfDayConfig timeOfDayCon)
    {
      int startHour = timeOfDayCon.StartHour;
      int endHour = timeOfDayCon.EndHour;

      // A start at or above the end wraps midnight: 20 to 6 holds hours 20–23 and 0–5.
      if (startHour >= endHour)
      {
        // Overlapping midnight range
        return Time.Hour >= startHour || Time.Hour < endHour;
      }
      else
      {
        return Time.Hour >= startHour && Time.Hour < endHour;
      }
    }
    #endregion
    public void SetAfterLoad(float p_minuteTimer, ulong p_totalGameMinutes)
    {
      _minuteTimer = p_minuteTimer;
      _totalGameMinutes = p_totalGameMinutes;

      // Forced so the phase and its audio state are set again from the current Time even when
      // TimeOfDay is unchanged.
      UpdateTimeOfDay(true);
    }

    private DayStateData GetDayStateData(TimeOfDay p_timeOfDay) => _config.DayStates.FirstOrDefault(x => x.TimeOfDay == p_timeOfDay);
  }
}
