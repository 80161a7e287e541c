/*
 * Drives the date-time scene element through a host that steps frames and runs time lapses, then
 * checks the clock, phase, calendar, sky, water and weather against hand-worked numbers. Each test
 * builds its own world with World.New, which can take a starting hour and minute, starts a scene
 * and reads its IDateTimeSceneManager. Event counters are hooked before time moves, so they see
 * every step. Some asserts read static state as well: the current audio state per group, shader
 * globals and the sky's reflection count.
 */
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using UnityEngine;
using Xunit;
using State = AK.Wwise.State;

public class DateTimeTests
{
    [Fact]
    public void FramesAddPhaseScaledMinutesThatRollIntoHoursAndTheDayEnd()
    {
        // Frames from 11:59 elsewhere show 2 real seconds per game minute. A multiplier of 2 on
        // the fourth phase, which holds 23:58 here, makes it 1 second per minute: two 0.5 s frames
        // add one minute, and a 1 s frame then rolls 23:59 into 00:00.
        Host host = World.New(23, 58);
        host.DateTimeConfig.DayConfig.TimesOfDay[3].DayTimeSpeedMultiplier = 2f;
        Day day = host.StartScene().GetElement<IDateTimeSceneManager>().Day;
        int minutes = 0, hours = 0, dayEnds = 0;
        day.OnMinutesAdded += x => minutes += x;
        day.OnHoursAdded += x => hours += x;
        day.OnDayEnd += () => dayEnds++;

        host.Frames(1, 0.5f);
        Assert.Equal(0, minutes);
        host.Frames(1, 0.5f);
        Assert.Equal((23, 59, 1), (day.Time.Hour, day.Time.Minute, minutes));

        host.Frames(1, 1f);
        Assert.Equal((0, 0), (day.Time.Hour, day.Time.Minute));
        Assert.Equal((2, 1, 1), (minutes, hours, dayEnds));
        // TotalGameMinutes counts from midnight of the first day, not from the start: 23 × 60 + 58
        // = 1438 at the start, plus the 2 minutes played, gives 1440.
        Assert.Equal(1440ul, day.TotalGameMinutes);
    }

    [Fact]
    public void CrossingAPhaseStartChangesThePhaseAndItsWwiseState()
    {
        Host host = World.New(11, 59);
        // Removing the Evening entry from the day states leaves that phase without an audio state,
        // so reaching 18:00 changes the phase but keeps "Afternoon" as the current audio state.
        Host.Serialized(host.DateTimeConfig, ("_dayStates", host.DateTimeConfig.DayStates.Where(x => x.TimeOfDay != TimeOfDay.Evening).ToArray()));
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        int changes = 0;
        dateTime.Day.OnTimeOfDayChanged += () => changes++;
        Assert.Equal("Morning", State.Current["DayTime"].Name);

        // One 2-second frame moves 11:59 to 12:00, the first minute of the afternoon.
        host.Frames(1, 2f);
        Assert.Equal(TimeOfDay.Afternoon, dateTime.Day.TimeOfDayConfig.TimeOfDay);
        Assert.Equal((1, "Afternoon"), (changes, State.Current["DayTime"].Name));

        dateTime.TimeLapse(0, 6, 0);
        Assert.Equal(TimeOfDay.Evening, dateTime.Day.TimeOfDayConfig.TimeOfDay);
        Assert.Equal("Afternoon", State.Current["DayTime"].Name);
        Assert.False(dateTime.Day.IsNight());

        // 18:00 + 4 h = 22:00 is night, and the counter is 3 because each phase that was entered
        // (afternoon, evening, night) raised the event once.
        dateTime.TimeLapse(0, 4, 0);
        Assert.True(dateTime.Day.IsNight());
        Assert.Equal((3, "Night"), (changes, State.Current["DayTime"].Name));
    }

    [Fact]
    public void DaysMoveTheWeekMonthsOfMonthWeeksTimesSevenDaysAndYearsOfTwelveMonths()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        Calendar calendar = dateTime.Calendar;
        int days = 0, weeks = 0, months = 0, years = 0, seasons = 0;
        calendar.OnNextDay += () => days++;
        calendar.OnNextWeek += () => weeks++;
        calendar.OnNextMonth += () => months++;
        calendar.OnNextYear += () => years++;
        calendar.OnSeasonChanged += () => seasons++;

        // The calendar starts on a Monday, day 1 of month 1, so six days later is the Sunday on
        // day 7, before any week or month ends.
        dateTime.TimeLapse(6, 0, 0);
        Assert.Equal((WeekDay.Sunday, 7, Month.Gormánuður, 1), (calendar.Date.WeekDay, calendar.Date.DayOfMonthNumber, calendar.Date.Month, calendar.Date.MonthOfYearNumber));
        Assert.Equal((6, 6, 0, 0), (calendar.DayPassed, days, weeks, months));

        // The seventh day rolls the week and, since a month is one week long here, the month too:
        // day 1 of Ýlir, the second month.
        dateTime.TimeLapse(1, 0, 0);
        Assert.Equal((WeekDay.Monday, 1, Month.Ýlir, 2), (calendar.Date.WeekDay, calendar.Date.DayOfMonthNumber, calendar.Date.Month, calendar.Date.MonthOfYearNumber));
        Assert.Equal((7, 1, 1, 0), (days, weeks, months, seasons));

        // 35 days are five one-week months, from month 2 to month 7.
        dateTime.TimeLapse(7 * 5, 0, 0);
        Assert.Equal((Month.Harpa, 7, Season.Summer, 1), (calendar.Date.Month, calendar.Date.MonthOfYearNumber, calendar.MonthConfig.Season, seasons));

        // 42 more days are six months, wrapping past month 12 to month 1 of the next year; 84 days
        // in all make the 12 months and 1 year passed.
        dateTime.TimeLapse(7 * 6, 0, 0);
        Assert.Equal((Month.Gormánuður, 1, 901), (calendar.Date.Month, calendar.Date.MonthOfYearNumber, (int)calendar.Date.Year));
        Assert.Equal((12, 1, 1, 2), (calendar.MonthsPassed, calendar.YearsPassed, years, seasons));
    }

    [Fact]
    public void TimeLapseMovesCalendarClockAndSkyThenRefreshesTheWaterAFrameLater()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        host.Frames(1, 0f);
        string before = null;
        ulong elapsed = 0;
        dateTime.OnBeforeTimeLapse += () => before = $"{dateTime.Calendar.DayPassed} {dateTime.Day.Time.Hour}:{dateTime.Day.Time.Minute}";
        dateTime.OnTimeLapse += x => elapsed = x;

        // 07:30 + 17:05 = 24:35, which is 00:35 after a midnight, and the extra day makes two days
        // passed; OnBeforeTimeLapse sees the clock before any of this moves.
        dateTime.TimeLapse(1, 17, 5);

        Assert.Equal("0 7:30", before);
        Assert.Equal((2, 0, 35), (dateTime.Calendar.DayPassed, dateTime.Day.Time.Hour, dateTime.Day.Time.Minute));
        // The lapse reports its length in game minutes: 1440 + 17 × 60 + 5 = 2465.
        Assert.Equal(1440ul + 17 * 60 + 5, elapsed);
        // The total adds the lapse to the 450 minutes of the 07:30 start.
        Assert.Equal(450ul + elapsed, dateTime.Day.TotalGameMinutes);
        Assert.Equal((0, 35), (host.Sky.Time.Hours, host.Sky.Time.Minutes));
        // The lapse itself makes no water refresh; the next frame's update counts exactly one
        // cubemap refresh.
        Assert.Equal(0, host.Water.CubemapUpdates);
        host.Frames(1, 0f);
        Assert.Equal(1, host.Water.CubemapUpdates);
    }

    [Fact]
    public void TheSkyStartsAtTheStartingTimeAndTheSunIsTweenedEveryThreshold()
    {
        Host host = World.New();
        Host.Serialized(host.DateTimeConfig, ("_sunTranslateRealtime", 4f));
        host.StartScene();
        Assert.Equal((7, 30), (host.Sky.Time.Hours, host.Sky.Time.Minutes));
        // The grass brightness is 0.2 + 0.8 × minutes / 720: at 07:30, which is 450 minutes, that
        // gives 0.7.
        Assert.Equal(0.2f + 0.8f * 450 / 720, Shader.GetGlobalFloat("GRASS_BRIGHTNESS"), 4);

        // Eight seconds, four game minutes, leave the sky at 07:30; the fifth frame puts it three
        // quarters of the way to 07:40, and the sixth reaches 07:40, where the brightness uses 460
        // minutes.
        host.Frames(4, 2f);
        Assert.Equal((7, 30), (host.Sky.Time.Hours, host.Sky.Time.Minutes));
        host.Frames(1, 2f);
        Assert.Equal((7, 37, 30), (host.Sky.Time.Hours, host.Sky.Time.Minutes, host.Sky.Time.Seconds));
        host.Frames(1, 2f);
        Assert.Equal((7, 40, 0), (host.Sky.Time.Hours, host.Sky.Time.Minutes, host.Sky.Time.Seconds));
        Assert.Equal(0.2f + 0.8f * 460 / 720, Shader.GetGlobalFloat("GRASS_BRIGHTNESS"), 4);
    }

    [Fact]
    public void AWeatherChangeSetsItsWwiseStateAndRefreshesReflectionsOverTime()
    {
        Host host = World.New();
        host.StartScene();
        Assert.Equal("Sunny", State.Current["Weather"].Name);

        // Twenty frames of 0.05 s are one real second; three seconds in all give ten reflection
        // refreshes and five water cubemap refreshes.
        host.Frames(20, 0.05f);
        Assert.InRange(EnviroSky.instance.ReflectionUpdates, 1, 9);
        host.Frames(40, 0.05f);
        Assert.Equal((10, 5), (EnviroSky.instance.ReflectionUpdates, host.Water.CubemapUpdates));
    }
}
