/*
 * Describes a span of days, hours and minutes set in the inspector and converts it, on first read,
 * into total game minutes and a tick count.
 */
using ElleLia.Core.Time.Data;
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
  [Serializable]
  public class TimeReference
  {
    #region Props
    [SerializeField][HideInInspector] private TimeProjectConfigSO _timeConfig;
    [SerializeField][HideInInspector] private DateTimeSceneConfigSO _dateTimeConfig;

    [SerializeField] private int _day;
    [SerializeField][Range(0,24)] private int _hour;
    [SerializeField][Range(0, 60)] private int _minute;

    private bool _cached = false;
    private int _cachedTickCount;
    private ulong _cachedTotalMinutes;

    public int Ticks
    {
      get 
      {
        if (!_cached)
          CacheTime();

        return _cachedTickCount; 
      }
    }
    public ulong TotalMinutes
    {
      get 
      {
        if (!_cached)
          CacheTime();

        return _cachedTotalMinutes; 
      }
    }

    public int Days => _day;
    public int Hours => _hour;
    public int Minutes => _minute;
    

    public event Action OnValuesChanged;
    #endregion
    
    /// <summary>
    /// Day 1, hour 2, minute 30 gives 1590 minutes; at 2 seconds per game minute that is 3180
    /// seconds, divided by TimeBetweenTicks and rounded to whole ticks. Nothing in this class
    /// clears _cached, so OnValuesChanged fires only on that first caching.
    /// </summary>
    private void CacheTime()
    {
      float totalMin = _minute;

      int totalHour = _hour;
      totalHour += _day * 24;

      totalMin += totalHour * 60;

      float gamePlaySecondsPerMinute = 60f / _dateTimeConfig.DayConfig.RealtimeSecToGameplaySec;

      float totalGamePlaySeconds = totalMin * gamePlaySecondsPerMinute;

      _cachedTotalMinutes = (ulong)Mathf.Round(totalMin);
      _cachedTickCount = (int)Mathf.Round(totalGamePlaySeconds / _timeConfig.TimeBetweenTicks);
      _cached = true;

      OnValuesChanged?.Invoke();
    }
  }
}
