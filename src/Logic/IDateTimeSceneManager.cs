/*
 * Defines the scene-level date and time service: it exposes the config, the Calendar and the
 * running Day, lapses time with events before and after, offers minute-based checks against the
 * current time, and creates timers tied to a publisher object so ClearPublisherTimers can drop
 * them together.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Data;
using System;

namespace ElleLia.VF.DateTime.Logic
{
  public interface IDateTimeSceneManager : ILogicManager<ISceneContainer>
  {
    public event Action OnBeforeTimeLapse;
    public event Action<ulong> OnTimeLapse;
    public DateTimeSceneConfigSO Config { get; }
    public Calendar Calendar { get; }
    public Day Day { get; }

    public void TimeLapse(ushort p_days, byte p_hours, byte p_minutes);

    public bool CompareCurrentTime(float p_minMinutes, float p_maxMinutes);
    public bool IsLaterThanNow(float p_minutes);
    public bool IsEarlierThanNow(float p_minutes);

    public Timer CreateTimer(ulong p_minuteToElapse, object p_publisher, ulong p_offset = 0);
    public void CreateTimer(ulong p_minute, object p_publisher, Action p_callback);
    public void CreateTimer(int p_day, byte p_hour, byte p_minute, object p_publisher, Action p_callback);
    public void ClearPublisherTimers(object p_publisher, bool p_forceComplete = false);
  }
}
