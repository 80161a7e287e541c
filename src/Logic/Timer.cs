/*
 * Counts down a number of game minutes, optionally after a start delay, and raises OnComplete once
 * when it runs out. It advances from the date-time manager's minute events and from the whole
 * hours of a time lapse, scaled by a multiplier, carrying fractions of a minute between ticks.
 * Save and LoadAndCreate write and read its state in six numbered register slots in the same
 * order; loading re-adds an unfinished timer to the manager.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.DateTime.Logic
{
    public class Timer
    {
        public const string SAVE_REGISTER_ID = "27171bff-af47-49ff-885b-88cdc5bfcd2e";

        private readonly DateTimeSceneManager _dateTimeSceneManager;
        /// <summary>
        /// Total minutes, the divisor in GetProgress; _timer holds the whole minutes still left and
        /// _offsetTimer the delay used up before _timer starts.
        /// </summary>
        private readonly ulong _time;
        private readonly object _publisher;
        /// <summary>
        /// Part of a minute already taken off a counter but not yet elapsed, so the true remainder
        /// is _timer plus this value.
        /// </summary>
        private float _timerMinuteProgress;
        private ulong _offsetTimer;
        private ulong _timer;
        private bool _isCompleted;

        private float _timeMultiplier = 1f;

        public bool IsCompleted => _isCompleted;
        public object Publisher => _publisher;

        public event Action OnComplete;

        internal Timer(DateTimeSceneManager p_dateTimeSceneManager,
            object p_publisher,
            ulong p_time,
            ulong p_offset)
        {
            _dateTimeSceneManager = p_dateTimeSceneManager;
            _time = p_time;
            _timer = p_time;
            _offsetTimer = p_offset;
            _publisher = p_publisher;

            _dateTimeSceneManager.OnTimeLapse += TimeLapseHandler;
            _dateTimeSceneManager.Day.OnMinutesAdded += MinutesAddedHandler;
        }

        internal void Dispose(bool p_forceComplete)
        {
            _dateTimeSceneManager.OnTimeLapse -= TimeLapseHandler;
            _dateTimeSceneManager.Day.OnMinutesAdded -= MinutesAddedHandler;

            if (p_forceComplete && !_isCompleted)
            {
                _isCompleted = true;
                OnComplete?.Invoke();
            }
        }

        public float GetProgress()
        {
            if (_isCompleted)
            {
                return 1f;
            }

            float normalizedCurMinute = _dateTimeSceneManager.Day.MinuteTimer / _dateTimeSceneManager.Day.MinuteThreshold;
            // The minute carried in _timerMinuteProgress is still to count, so it belongs to what is left.
            return 1f - (_timer + _timerMinuteProgress - normalizedCurMinute) / _time;
        }

        public void SetTimeMultiplier(float p_multiplier)
        {
            _timeMultiplier = p_multiplier;
        }

        private void TimeLapseHandler(ulong p_minutes)
        {
            // The lapse's minutes below an hour already came through OnMinutesAdded, so only the
            // whole hours and days count here.
            Tick(p_minutes - p_minutes % 60);
        }

        private void MinutesAddedHandler(byte p_minutes)
        {
            Tick(p_minutes);
        }

        private void Tick(ulong p_minutes)
        {
            // Here minutes can be floating point
            if (_isCompleted)
            {
                return;
            }

            // The multiplier can make the minute count fractional; only whole minutes leave the
            // counters, and the fraction goes into the carry.
            float minutes = p_minutes * _timeMultiplier;

            if (_offsetTimer > 0)
            {
                ulong removed = GetTimeToRemoveFromTimer(_offsetTimer, minutes);
                _offsetTimer -= removed;
                minutes -= removed;

                // While delay remains the main timer is left alone; once it runs out, the rest of
                // this tick goes to _timer.
                if (_offsetTimer > 0)
                {
                    return;
                }
            }

            _timer -= GetTimeToRemoveFromTimer(_timer, minutes);

            // _timer is unsigned, so this means zero; completion also waits for the carried minute
            // fraction to be used up.
            if (_timer <= 0 && _timerMinuteProgress <= 0)
            {
                _isCompleted = true;
                OnComplete?.Invoke();
            }
        }

        private ulong GetTimeToRemoveFromTimer(ulong p_timer, float p_time)
        {
            // A new fraction is borrowed as a whole extra minute, so a fresh timer of 10 ticked by
            // 1.5 loses 2 minutes with a carry of 0.5, leaving 8.5 in truth. When more would be
            // removed than the counter holds, it is emptied and the carry dropped.
            ulong minutes = (ulong) p_time;
            float progress = p_time % 1;
            _timerMinuteProgress -= progress;

            if (_timerMinuteProgress <= 0)
            {
                _timerMinuteProgress += 1;
                minutes++;
            }

            if (minutes > p_timer)
            {
                _timerMinuteProgress = 0;
                return p_timer;
            }

            return minutes;
        }

        public void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0u, _time);
            p_register.SetValue(1u, _timer);
            p_register.SetValue(2u, _offsetTimer);
            p_register.SetValue(3u, _timerMinuteProgress);
            p_register.SetValue(4u, _timeMultiplier);
            p_register.SetValue(5u, _isCompleted);
        }

        public static Timer LoadAndCreate(ILoadRegisterController p_register,
            object p_publisher,
            ISceneContainer p_container)
        {
            DateTimeSceneManager dateTimeSceneManager = p_container.GetElement<DateTimeSceneManager>();

            ulong time = p_register.GetValue<ulong>(0u);
            ulong loadTimer = p_register.GetValue<ulong>(1u);
            ulong offsetTimer = p_register.GetValue<ulong>(2u);
            float timerMinuteProgress = p_register.GetValue<float>(3u);
            float timeMultiplier = p_register.GetValue<float>(4u);
            bool timeIsComplete = p_register.GetValue<bool>(5u);

            Timer timer = new Timer(dateTimeSceneManager, p_publisher, time, offsetTimer);
            // The constructor subscribes the handlers; the saved counters then overwrite what it
            // set.
            timer._timer = loadTimer;
            timer._timerMinuteProgress = timerMinuteProgress;
            timer._timeMultiplier = timeMultiplier;
            timer._isCompleted = timeIsComplete;

            if (!timeIsComplete)
            {
                dateTimeSceneManager.AddTimer(timer);
            }

            return timer;
        }
    }
}
