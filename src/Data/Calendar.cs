/*
 * Keeps an in-game calendar of weeks, months and years and raises an event as each unit rolls
 * over. SetNextDay is the single step: it advances the weekday and day counter and, once the
 * month's day count is passed, calls SetNextMonth, which calls SetNextYear when needed and then
 * refreshes the month config and season. TimeLapse only repeats that step. Date is a struct copied
 * from the scene config, so advancing it never writes back to the asset.
 */
using System;

namespace ElleLia.VF.DateTime.Data
{
    public class Calendar
    {
        private readonly DateTimeSceneConfigSO _config;

        private MonthConfig _monthConfig;

        public Date Date;

        public int DayPassed { get; private set; }
        public int MonthsPassed { get; private set; }
        public int YearsPassed { get; private set; }

        public MonthConfig MonthConfig => _monthConfig;

        public event Action OnNextDay;
        public event Action OnNextWeek;
        public event Action OnNextMonth;
        public event Action OnNextYear;
        public event Action OnSeasonChanged;

        public Calendar(DateTimeSceneConfigSO p_config)
        {
            _config = p_config;
            Date = _config.StartingDate;
            // The day and month counters start from the numeric values of the starting WeekDay and
            // Month.
            Date.DayOfMonthNumber = (byte) Date.WeekDay;
            Date.MonthOfYearNumber = (byte) Date.Month;

            // Forced so _monthConfig is filled for the starting month; no handler can be attached
            // yet, so ForceSeason exists to raise the event later.
            UpdateSeason(true);
        }


        /// <summary>
        /// Days are stepped one by one, so every day, week, month, year and season event fires in
        /// order.
        /// </summary>
        internal void TimeLapse(uint p_days)
        {
            for (int i = 0; i < p_days; i++)
            {
                SetNextDay();
            }
        }

        public void SetNextDay()
        {
            // Month weeks times the count of weekdays.
            int daysInMonth = _config.CalendarConfig.MonthWeeks * Enum.GetNames(typeof(WeekDay)).Length;
            // OnNextWeek fires while Sunday is still the current day, before the weekday moves on.
            if (Date.WeekDay == WeekDay.Sunday)
            {
                OnNextWeek?.Invoke();
            }

            Date.WeekDay = Date.WeekDay.Next();
            Date.DayOfMonthNumber++;
            DayPassed++;
            // OnNextDay runs before any month rollover, so on a month's last step handlers see the
            // counter one past the month length: with MonthWeeks 4 and seven WeekDay names, 29
            // before it resets to 1.
            OnNextDay?.Invoke();

            // The check uses > after incrementing, so the month rolls once its last day has passed:
            // with one week a month, on the eighth day.
            if (Date.DayOfMonthNumber > daysInMonth)
            {
                SetNextMonth();
            }
        }

        private void SetNextMonth()
        {
            byte monthsInYear = (byte) Enum.GetNames(typeof(Month)).Length;
            Date.Month = Date.Month.Next();
            Date.MonthOfYearNumber++;
            Date.DayOfMonthNumber = 1;
            MonthsPassed++;
            // OnNextMonth fires before the year rollover and the season refresh, so its handlers
            // still see the previous MonthConfig.
            OnNextMonth?.Invoke();

            // As with days, the year rolls once its twelfth month has passed, in step with Month.
            if (Date.MonthOfYearNumber > monthsInYear)
            {
                SetNextYear();
            }

            UpdateSeason();
        }

        private void SetNextYear()
        {
            Date.MonthOfYearNumber = 1;
            Date.Year++;
            YearsPassed++;

            OnNextYear?.Invoke();
        }

        private void UpdateSeason(bool p_force = false)
        {
            for (int i = 0; i < _config.CalendarConfig.Months.Length; i++)
            {
                if (_config.CalendarConfig.Months[i].Type == Date.Month)
                {
                    Season prevSeason = _monthConfig.Season;
                    _monthConfig = _config.CalendarConfig.Months[i];

                    if (p_force || prevSeason != _config.CalendarConfig.Months[i].Season)
                    {
                        OnSeasonChanged?.Invoke();
                    }

                    break;
                }
            }
        }

        public void ForceSeason()
        {
            UpdateSeason(true);
        }

        public void SetAfterLoad(int p_day, int p_months, int p_years)
        {
            DayPassed = p_day;
            MonthsPassed = p_months;
            YearsPassed = p_years;
        }
    }
}
