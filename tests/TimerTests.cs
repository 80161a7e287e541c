/*
 * Drives date-time timers through frames and TimeLapse, reading their progress, completions and
 * callbacks. As the numbers bear out, a frame of 2f moves the clock one game minute from the 7:30
 * start, and a timer's multiplier scales its count.
 */
using ElleLia.VF.DateTime.Logic;
using Xunit;

public class TimerTests
{
    [Fact]
    public void ATimerCountsItsOffsetThenItsMinutesFromFramesAndLapsesAndCompletesOnce()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        // A 10-minute timer whose first 2 minutes are an offset that adds no progress.
        var timer = dateTime.CreateTimer(10, this, 2);
        var fast = dateTime.CreateTimer(10, this);
        fast.SetTimeMultiplier(2f);
        int completes = 0;
        timer.OnComplete += () => completes++;
        Assert.Equal(0f, timer.GetProgress());

        host.Frames(4, 2f);
        // Four minutes pass: timer spends 2 on its offset, leaving 2 of 10, while fast counts 8 at
        // double speed.
        Assert.Equal(0.2f, timer.GetProgress(), 3);
        Assert.Equal(0.8f, fast.GetProgress(), 3);
        Assert.False(fast.IsCompleted);
        host.Frames(3, 2f);
        Assert.Equal(0.5f, timer.GetProgress(), 3);
        Assert.True(fast.IsCompleted);

        dateTime.TimeLapse(0, 0, 4);
        Assert.Equal(0, completes);
        // TimeLapse adds 4 minutes to reach 9 of 10 but fires no completion; the next frame does.
        Assert.Equal(0.9f, timer.GetProgress(), 3);
        host.Frames(1, 2f);
        Assert.Equal((1, 1f), (completes, timer.GetProgress()));
        host.Frames(3, 2f);
        // A forced clear of an already completed timer does not fire OnComplete again.
        dateTime.ClearPublisherTimers(this, true);
        Assert.Equal(1, completes);
    }

    [Fact]
    public void AbsoluteTimersCallBackAtTheirGameMinuteOrDayHourAndMinute()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        List<string> called = new();
        dateTime.CreateTimer(455ul, this, () => called.Add("minute"));
        // Day 1 at 7:00 is 1440 + 420 = 1860 game minutes; the 23-hour lapse moves the clock from
        // 455 to 1835, so the 25th frame after it reaches that minute.
        dateTime.CreateTimer(1, 7, 0, this, () => called.Add("day"));

        host.Frames(4, 2f);
        Assert.Empty(called);
        host.Frames(1, 2f);
        Assert.Equal(new[] { "minute" }, called);

        dateTime.TimeLapse(0, 23, 0);
        host.Frames(24, 2f);
        Assert.Single(called);
        host.Frames(1, 2f);
        Assert.Equal(new[] { "minute", "day" }, called);
    }

    [Fact]
    public void ClearingAPublishersTimersEndsOnlyThoseAndCompletesThemOnlyWhenForced()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        object first = new(), second = new();
        int firstCompletes = 0, secondCompletes = 0;
        dateTime.CreateTimer(10, first).OnComplete += () => firstCompletes++;
        dateTime.CreateTimer(20, first).OnComplete += () => firstCompletes++;
        dateTime.CreateTimer(10, second).OnComplete += () => secondCompletes++;

        dateTime.ClearPublisherTimers(first, true);
        dateTime.ClearPublisherTimers(first, true);
        Assert.Equal((2, 0), (firstCompletes, secondCompletes));

        // The repeated forced clear found nothing left to complete, and this unforced clear drops
        // second's timer, so it never completes even 12 minutes later.
        dateTime.ClearPublisherTimers(second);
        host.Frames(12, 2f);
        Assert.Equal((2, 0), (firstCompletes, secondCompletes));
    }
}
