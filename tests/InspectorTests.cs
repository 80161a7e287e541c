/*
 * Draws a calendar config and day configs in the inspector and checks what the draw does to them.
 * Months and times of day that are missing are added around the given ones, and the info boxes
 * report hours that are uncovered or overlap.
 */
using ElleLia.VF.DateTime.Data;
using Sirenix.OdinInspector.Editor;
using Xunit;

public class InspectorTests
{
    private static DayConfig Day(params (int Start, int End)[] p_hours) =>
        Host.Serialized(new DayConfig(), ("_timesOfDay", p_hours.Select((x, i) => new TimeOfDayConfig { TimeOfDay = (TimeOfDay)i, StartHour = x.Start, EndHour = x.End }).ToArray()));

    [Fact]
    public void DrawingTheConfigsPadsTheMonthsAndShowsDayCoverageErrors()
    {
        CalendarConfig calendar = Host.Serialized(new CalendarConfig(), ("_months", new[] { new MonthConfig { Type = Month.Ýlir, Season = Season.Winter } }));
        Assert.Empty(Inspector.Draw(calendar));
        Assert.Equal(Enum.GetValues<Month>().OrderBy(x => x), calendar.Months.Select(x => x.Type).OrderBy(x => x));
        Assert.Equal(Season.Winter, calendar.Months.Single(x => x.Type == Month.Ýlir).Season);

        TimeOfDayConfig night = new() { TimeOfDay = TimeOfDay.Night, StartHour = 18, EndHour = 6, DayTimeSpeedMultiplier = 2f };
        DayConfig grown = Host.Serialized(new DayConfig(), ("_timesOfDay", new[] { new TimeOfDayConfig { TimeOfDay = TimeOfDay.Morning, StartHour = 6, EndHour = 18 }, night }));
        Inspector.Draw(grown);
        Assert.Equal(Enum.GetValues<TimeOfDay>(), grown.TimesOfDay.Select(x => x.TimeOfDay).OrderBy(x => x));
        Assert.Equal(night, grown.TimesOfDay.Single(x => x.TimeOfDay == TimeOfDay.Night));

        // End hours count as covered: 6–11, 12–17, 18–21 and 22–5 are 6 + 6 + 4 + 8 = 24 hours.
        // Ending the morning at 10 leaves hour 11 uncovered, and ending it at 12 takes the
        // afternoon's 12.
        Assert.Empty(Inspector.Draw(Day((6, 11), (12, 17), (18, 21), (22, 5))));
        Assert.Equal(new[] { "Some hours of the day are in no time of day." }, Inspector.Draw(Day((6, 10), (12, 17), (18, 21), (22, 5))));
        Assert.Equal(new[] { "Times of day overlap." }, Inspector.Draw(Day((6, 12), (12, 17), (18, 21), (22, 5))));
    }
}
