/*
 * Owns the scene's Calendar and Day and advances the Day once per tick. It keeps the Enviro sky, a
 * global grass brightness value, water cubemaps and weather audio in step with game time. The
 * constructor builds the state and hooks day rollover and the project save's day query.
 * InitializeElement must follow, to fetch the coroutine and save managers and subscribe to weather
 * changes and minute steps. Timers are tracked in a list and removed when they complete or when
 * their publisher is cleared. Save and Load move the calendar and clock through a save register.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Management.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Save.Logic;
using DG.Tweening;
using KWS;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace ElleLia.VF.DateTime.Logic
{
    internal class DateTimeSceneManager : LogicManager<ISceneContainer>, IDateTimeSceneManager
    {
        /// <summary>
        /// Gathered once in the constructor, so water systems that appear later are not refreshed.
        /// </summary>
        private readonly WaterSystem[] _waterSystems;
        /// <summary>
        /// Kept so ClearPublisherTimers can find timers by publisher. The starting capacity is 128.
        /// </summary>
        private readonly List<Timer> _timers;

        private readonly int _morningStartHour;
        private readonly int _nightStartHour;
        private readonly float _dayTimeInMinutes;

        private readonly ISaveProjectManager _saveProjectManager;
        /// <summary>
        /// Stays null until InitializeElement runs. TimeLapse and the weather handler rely on the
        /// coroutines manager being set.
        /// </summary>
        private ISaveSceneManager _saveSceneManager;
        private ICoroutinesSceneManager _coroutinesManager;

        public DateTimeSceneConfigSO Config { get; }

        public Calendar Calendar { get; }
        public Day Day { get; }
        public event Action OnBeforeTimeLapse;
        public event Action<ulong> OnTimeLapse;

        internal DateTimeSceneManager(ISceneContainer p_container, DateTimeSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;

            _saveProjectManager = Container.Project.GetElement<ISaveProjectManager>(true);
            // Lets the project save ask for the current one-based day number through GetDay.
            _saveProjectManager.OnGetGameDay += GetDay;

            Calendar = new Calendar(Config);
            Day = new Day(Config);

            _timers = new List<Timer>(128);

            Day.OnDayEnd += HandleDayEnd;

            // LINQ First throws if the day config has no Morning or Night entry, so both are
            // required.
            var morningConfig = Config.DayConfig.TimesOfDay.First(x => x.TimeOfDay == TimeOfDay.Morning);
            var nightConfig = Config.DayConfig.TimesOfDay.First(x => x.TimeOfDay == TimeOfDay.Night);
            _morningStartHour = morningConfig.StartHour;
            _nightStartHour = nightConfig.StartHour;
            // For example, a morning start at 6 and a night start at 20 give (20 - 6) * 60 = 840
            // minutes.
            _dayTimeInMinutes = (_nightStartHour - _morningStartHour) * 60f;

            _waterSystems = GameObject.FindObjectsOfType<WaterSystem>();

            // Moves the sky to the starting clock time at once, before any minute events arrive.
            UpdateSkyTime(Day.Time.Hour, Day.Time.Minute);
        }

        public void InitializeElement()
        {
            _coroutinesManager = Container.GetElement<ICoroutinesSceneManager>(true);
            _saveSceneManager = Container.GetElement<ISaveSceneManager>(true);
            _saveSceneManager.SubscribeRegister(Config.SaveRef, Save, Load);

            EnviroSkyMgr.instance.OnWeatherChanged += WeatherChangeHandler;
            Day.OnMinutesAdded += UpdateSkyTimeHandler;
        }

        public void DisposeElement()
        {
            _saveSceneManager.UnsubscribeRegister(Config.SaveRef, Save, Load);
            _saveProjectManager.OnGetGameDay -= GetDay;
            EnviroSkyMgr.instance.OnWeatherChanged -= WeatherChangeHandler;
        }

        public void TickElement()
        {
            Day.Tick();
        }

        /// <summary>
        /// The total minute count is sampled first and listeners are warned before anything
        /// changes. The calendar then advances by the days, and the day clock advances by hours,
        /// minutes and days. Listeners receive the difference in Day.TotalGameMinutes, which is
        /// what Day actually advanced rather than the requested amount.
        /// </summary>
        public void TimeLapse(ushort p_days, byte p_hours, byte p_minutes)
        {
            ulong before = Day.TotalGameMinutes;

            OnBeforeTimeLapse?.Invoke();

            Calendar.TimeLapse(p_days);
            Day.TimeLapse(p_hours, p_minutes, p_days);
            UpdateSkyTime(Day.Time.Hour, Day.Time.Minute);
            // The cubemap refresh runs a frame later through the coroutines manager, so
            // InitializeElement must have run.
            _coroutinesManager.StartCoroutine(DelayedRefreshCubemaps(), this);

            ulong elapsedGameMinutes = Day.TotalGameMinutes - before;
            OnTimeLapse?.Invoke(elapsedGameMinutes);
        }

        public bool CompareCurrentTime(float p_minMinutes, float p_maxMinutes)
        {
            // For example, 13:45 gives 13 * 60 + 45 = 825.
            int totalMinutes = Day.Time.Hour * 60 + Day.Time.Minute;

            // A start greater than the end means the window crosses midnight, so either side of it
            // qualifies.
            if (p_minMinutes > p_maxMinutes)
            {
                return totalMinutes >= p_minMinutes || totalMinutes < p_maxMinutes;
            }

            return totalMinutes >= p_minMinutes && totalMinutes < p_maxMinutes;
        }

        public bool IsLaterThanNow(float p_minutes)
        {
            int totalMinutes = Day.Time.Hour * 60 + Day.Time.Minute;

            return p_minutes <= totalMinutes;
        }

        public bool IsEarlierThanNow(float p_minutes)
        {
            int totalMinutes = Day.Time.Hour * 60 + Day.Time.Minute;

            return p_minutes >= totalMinutes;
        }

        /// <summary>
        /// Takes a timer built elsewhere and arranges for it to unregister itself when it
        /// completes.
        /// </summary>
        internal void AddTimer(Timer p_timer)
        {
            p_timer.OnComplete += () =>
            {
                RemoveTimerHandler(p_timer, false);
            };

            _timers.Add(p_timer);
        }

        /// <summary>
        /// The delay is relative to now. The timer is returned so the caller can attach its own
        /// completion handlers.
        /// </summary>
        public Timer CreateTimer(ulong p_minuteToElapse, object p_publisher, ulong p_offset = 0)
        {
            var timer = new Timer(this, p_publisher, p_minuteToElapse, p_offset);

            timer.OnComplete += () =>
            {
                RemoveTimerHandler(timer, false);
            };

            _timers.Add(timer);
            return timer;
        }

        public void CreateTimer(ulong p_minute, object p_publisher, Action p_callback)
        {
            // Takes an absolute game minute and turns it into a delay by subtracting the current
            // total. p_minute is expected to be at or after Day.TotalGameMinutes, because the
            // difference is unsigned.
            var timer = new Timer(this, p_publisher, p_minute - Day.TotalGameMinutes, 0);

            timer.OnComplete += () =>
            {
                RemoveTimerHandler(timer, false);
            };

            // Delegates are invoked in subscription order, so the callback runs after the removal
            // handler.
            timer.OnComplete += p_callback;

            _timers.Add(timer);
        }

        public void CreateTimer(int p_day, byte p_hour, byte p_minute, object p_publisher, Action p_callback)
        {
            // The target is built as an absolute minute at 1440 minutes per day, with casts to
            // ulong before multiplying. For example, day 2 at 08:30 gives 2880 + 480 + 30 = 3390,
            // from which the current total is subtracted.
            ulong minute = (ulong)p_day * 24 * 60 + (ulong)p_hour * 60 + p_minute - Day.TotalGameMinutes;
            var timer = new Timer(this, p_publisher, minute, 0);

            timer.OnComplete += () =>
            {
                RemoveTimerHandler(timer, false);
            };

            timer.OnComplete += p_callback;

            _timers.Add(timer);
        }

        public void ClearPublisherTimers(object p_publisher, bool p_forceComplete = false)
        {
            // The loop runs backwards because RemoveTimerHandler deletes entries from the list,
            // and this keeps the indices still to be visited valid.
            for (int i = _timers.Count - 1; i >= 0; i--)
            {
                if (_timers[i].Publisher == p_publisher)
                {
                    RemoveTimerHandler(_timers[i], p_forceComplete);
                }
            }
        }

        private void RemoveTimerHandler(Timer p_timer, bool p_forceComplete)
        {
            // When p_forceComplete is set it is passed to the timer's Dispose, which otherwise
            // runs in its default mode.
            p_timer.Dispose(p_forceComplete);
            _timers.Remove(p_timer);
        }

        private void HandleDayEnd()
        {
            // A day rollover in Day advances the calendar by one day.
            Calendar.SetNextDay();
        }

        private void UpdateSkyTimeHandler(byte p_minutes)
        {
            // The handler acts only on minutes that are multiples of the threshold. It then tweens
            // the sky across the next threshold's worth of game seconds in SunTranslateRealtime
            // real seconds, so the sun glides instead of jumping.
            if (Day.Time.Minute % Config.SunTranslateMinutesThreshold != 0)
            {
                return;
            }

            int originMinute = Day.Time.Minute % 60;
            // Seconds within the current minute, taken from Day's progress fraction for that
            // minute.
            int originSeconds = Mathf.FloorToInt(Day.GetMinuteProgress() * 60) % 60;
            float translateSeconds = 0;

            DOTween.To(() => translateSeconds,
                       (value) =>
                       {
                           translateSeconds = value;

                           byte h = Day.Time.Hour;
                           // Example with a threshold of 5, starting at 10:05:00. At 150 tweened
                           // seconds, m = floor(5 + 2.5) = 7 and s = 150 % 60 = 30, giving
                           // 10:07:30. When starting at minute 55, m reaches 60 near the end of
                           // the tween, so it wraps to 0 and the hour is incremented.
                           int m = Mathf.FloorToInt(originMinute + translateSeconds / 60);
                           int s = Mathf.FloorToInt((originSeconds + translateSeconds % 60));

                           if (m >= 60)
                           {
                               m %= 60;
                               h++;
                           }

                           UpdateSkyTime(h, m, s);
                       },
                       Config.SunTranslateMinutesThreshold * 60, Config.SunTranslateRealtime)
                                     .SetEase(Ease.Linear);
        }

        private void UpdateSkyTime(int p_hour, int p_minute, int p_seconds = 0)
        {
            // Enviro's year and day are left unchanged, and only the time of day is replaced.
            EnviroSkyMgr.instance.SetTime(EnviroSkyMgr.instance.Time.Years,
                                          EnviroSkyMgr.instance.Time.Days,
                                          p_hour, p_minute, p_seconds);
            // The grass curve is sampled at Enviro's solar time after SetTime, so it matches the
            // sky that was just set.
            float grassBrightness = Config.GrassBrightnessOverTime.Evaluate(EnviroSkyMgr.instance.Time.solarTime);
            Shader.SetGlobalFloat("GRASS_BRIGHTNESS", grassBrightness);
        }

        private System.Collections.IEnumerator DelayedRefreshCubemaps()
        {
            // Waits one frame so the new sky time has been applied before the water cubemaps are
            // recaptured. The force flag is raised only around the single Update call.
            yield return null;

            foreach (var waterSystem in _waterSystems)
            {
                waterSystem.Settings.ForceUpdateCubemap = true;
                waterSystem.Update();
                waterSystem.Settings.ForceUpdateCubemap = false;
            }
        }

        private void WeatherChangeHandler(EnviroWeatherPreset p_preset)
        {
            // Spreads the refreshes over 1.8 seconds: 10 Enviro updates every 0.18 s and 5 water
            // updates every 0.36 s.
            _coroutinesManager.StartCoroutine(RefreshEnviroReflectionsInTime(1.8f, 10), this);
            _coroutinesManager.StartCoroutine(RefreshWaterReflectionsInTime(1.8f, 5), this);

            SetWeatherAudioState();
        }

        /*
         This is a work-around. It updates reflections several times during the weather change, in order to fix inconsistent reflection coloring
         that occurs during the period when runtime cubemap is being refreshed to match the skybox.
         */
        private System.Collections.IEnumerator RefreshEnviroReflectionsInTime(float p_totalTime, int p_iterationCount)
        {
            for (int i = 0; i < p_iterationCount; i++)
            {
                // Real-time waits, so the refresh schedule ignores Time.timeScale.
                yield return new WaitForSecondsRealtime(p_totalTime / p_iterationCount);
                EnviroSkyMgr.instance.enviroHDInstance.UpdateReflections(true);
            }
        }

        private System.Collections.IEnumerator RefreshWaterReflectionsInTime(float p_totalTime, int p_iterationCount)
        {
            for (int i = 0; i < p_iterationCount; i++)
            {
                yield return new WaitForSecondsRealtime(p_totalTime / p_iterationCount);

                foreach (var waterSystem in _waterSystems)
                {
                    waterSystem.Settings.ForceUpdateCubemap = true;
                    waterSystem.Update();
                    waterSystem.Settings.ForceUpdateCubemap = false;
                }
            }
        }

        private void SetWeatherAudioState()
        {
            var result = GetWeatherStateData(EnviroSkyMgr.instance.GetCurrentWeatherPreset());
            // If no WeatherStateData matches the current preset, FirstOrDefault yields null and
            // the audio state is left as it is.
            result?.DayState.SetValue();
        }

        private WeatherStateData GetWeatherStateData(EnviroWeatherPreset p_preset)
        {
            return Config.WeatherStates.FirstOrDefault(x => x.Preset == p_preset);
        }

        private int GetDay()
        {
            // Converts the zero-based DayPassed into a one-based day, so the first day reports 1.
            return Calendar.DayPassed + 1;
        }

        private void Save(ISaveRegisterController p_register)
        {
            // Each key here must be read back in Load with a matching type, so a change to one
            // side needs the same change to the other.
            p_register.SetValue((ushort)RegisterBitKey.Year, Calendar.Date.Year);

            p_register.SetValue((ushort)RegisterBitKey.Month, (int)Calendar.Date.Month);
            p_register.SetValue((ushort)RegisterBitKey.WeekDays, (int)Calendar.Date.WeekDay);
            p_register.SetValue((ushort)RegisterBitKey.MonthDay, Calendar.Date.DayOfMonthNumber);
            p_register.SetValue((ushort)RegisterBitKey.MonthNumber, Calendar.Date.MonthOfYearNumber);

            p_register.SetValue((ushort)RegisterBitKey.DaysPassed, Calendar.DayPassed);
            p_register.SetValue((ushort)RegisterBitKey.MonthPassed, Calendar.MonthsPassed);
            p_register.SetValue((ushort)RegisterBitKey.YearPassed, Calendar.YearsPassed);

            p_register.SetValue((ushort)RegisterBitKey.MinuteTimer, Day.MinuteTimer);
            p_register.SetValue((ushort)RegisterBitKey.TimerGameMinute, Day.TotalGameMinutes);
            p_register.SetValue((ushort)RegisterBitKey.Hour, Day.Time.Hour);
            p_register.SetValue((ushort)RegisterBitKey.Minute, Day.Time.Minute);
        }

        private void Load(ILoadRegisterController p_register)
        {
            Calendar.Date.Year = p_register.GetValue<ushort>((ushort)RegisterBitKey.Year);
            Calendar.Date.Month = (Month)p_register.GetValue<int>((ushort)RegisterBitKey.Month);
            Calendar.Date.WeekDay = (WeekDay)p_register.GetValue<int>((ushort)RegisterBitKey.WeekDays);
            Calendar.Date.DayOfMonthNumber = p_register.GetValue<byte>((ushort)RegisterBitKey.MonthDay);
            Calendar.Date.MonthOfYearNumber = p_register.GetValue<byte>((ushort)RegisterBitKey.MonthNumber);

            Calendar.SetAfterLoad(p_register.GetValue<int>((ushort)RegisterBitKey.DaysPassed),
                                  p_register.GetValue<int>((ushort)RegisterBitKey.MonthPassed),
                                  p_register.GetValue<int>((ushort)RegisterBitKey.YearPassed));
            // The month config and season follow the loaded month, as the day's phase follows the loaded hour.
            Calendar.ForceSeason();

            // The hour and minute are restored before Day.SetAfterLoad receives the minute timer
            // and the total game minutes.
            Day.Time.Hour = p_register.GetValue<byte>((ushort)RegisterBitKey.Hour);
            Day.Time.Minute = p_register.GetValue<byte>((ushort)RegisterBitKey.Minute);

            Day.SetAfterLoad(p_register.GetValue<float>((ushort)RegisterBitKey.MinuteTimer),
                             p_register.GetValue<ulong>((ushort)RegisterBitKey.TimerGameMinute));

            // Brings the sky in line with the loaded clock without waiting for the next minute
            // step.
            UpdateSkyTime(Day.Time.Hour, Day.Time.Minute);
        }
    }
}
