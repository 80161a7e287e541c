/*
 * Plays a scene, saves it through the project's save manager, and checks the registers, the game
 * day and what a scene started from that save restores, including timers saved in registers of
 * their own. PlayAndSave gives these tests the same state: it lapses time, plays a 1-second frame,
 * sets fog, then saves. A loaded scene gets its date and clock at once, but its weather only on
 * its first frame.
 */
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Save.Logic;
using Xunit;
using Timer = ElleLia.VF.DateTime.Logic.Timer;

public class SaveTests
{
    /// <summary>Day 9 (a Tuesday, the second of the second month) at 09:35 and a second, in fog.</summary>
    private static SaveData PlayAndSave(Host p_host)
    {
        p_host.StartScene().GetElement<IDateTimeSceneManager>().TimeLapse(8, 2, 5);
        p_host.Frames(1, 1f);
        p_host.Scene.GetElement<IWeatherSceneManager>().SetWeather(p_host.Fog);
        return p_host.Project.GetElement<SaveProjectManager>().Save(p_host.Scene);
    }

    [Fact]
    public void SavingFillsTheDateTimeAndWeatherRegistersAndTheGameDay()
    {
        Host host = World.New();
        SaveData save = PlayAndSave(host);
        SaveRegister date = save.Registers[host.DateTimeConfig.SaveRef];
        T Get<T>(RegisterBitKey p_key) => date.GetValue<T>((uint)p_key);

        // GameDay is 1-based: 8 days passed give day 9.
        Assert.Equal(9, save.GameDay);
        Assert.Equal((900, (int)Month.Ýlir, (int)WeekDay.Tuesday, 2, 2), (Get<ushort>(RegisterBitKey.Year), Get<int>(RegisterBitKey.Month),
            Get<int>(RegisterBitKey.WeekDays), Get<byte>(RegisterBitKey.MonthDay), Get<byte>(RegisterBitKey.MonthNumber)));
        Assert.Equal((8, 1, 0), (Get<int>(RegisterBitKey.DaysPassed), Get<int>(RegisterBitKey.MonthPassed), Get<int>(RegisterBitKey.YearPassed)));
        // The 1-second frame shows as 1 in MinuteTimer, half of a 2-second game minute, and the
        // total is 450 + 8 × 1440 + 125 = 12095 minutes.
        Assert.Equal((1f, 12095ul, 9, 35), (Get<float>(RegisterBitKey.MinuteTimer), Get<ulong>(RegisterBitKey.TimerGameMinute),
            Get<byte>(RegisterBitKey.Hour), Get<byte>(RegisterBitKey.Minute)));
        // The weather register holds the weather as an index at key 0, and fog is 1 here.
        Assert.Equal(1, save.Registers[host.WeatherConfig.SaveRef].GetValue<int>(0u));
    }

    [Fact]
    public void LoadingStartsTheSceneAtTheSavedDateTimeAndAppliesTheSavedWeatherOnItsFirstFrame()
    {
        Host host = World.New();
        SaveData save = PlayAndSave(host);
        host.Scene.Dispose();
        int loads = 0;
        host.Project.GetElement<SaveProjectManager>().OnPostGameplayLoad += () => loads++;

        IDateTimeSceneManager loaded = host.StartScene(save).GetElement<IDateTimeSceneManager>();
        Date date = loaded.Calendar.Date;
        Assert.Equal((Month.Ýlir, WeekDay.Tuesday, 2, 2, 8, 1, Month.Ýlir), (date.Month, date.WeekDay, date.DayOfMonthNumber, date.MonthOfYearNumber,
            loaded.Calendar.DayPassed, loaded.Calendar.MonthsPassed, loaded.Calendar.MonthConfig.Type));
        Assert.Equal((9, 35, 1f, 12095ul), (loaded.Day.Time.Hour, loaded.Day.Time.Minute, loaded.Day.MinuteTimer, loaded.Day.TotalGameMinutes));
        Assert.Equal((9, 35), (host.Sky.Time.Hours, host.Sky.Time.Minutes));
        // Before its first frame the loaded scene still has the sunny preset and no post-load
        // event; that frame applies fog and raises the event once.
        Assert.Equal((0, host.Sunny.WeatherPreset), (loads, World.Current));
        host.Frames(1, 0f);
        Assert.Equal((1, host.Fog.WeatherPreset), (loads, World.Current));

        // A weather set before the first frame of a loaded scene does not stay: after the frame
        // the test expects Sunny's preset, not Rain's.
        host.Scene.GetElement<IWeatherSceneManager>().SetWeather(host.Clear);
        save = host.Project.GetElement<SaveProjectManager>().Save(host.Scene);
        host.Scene.Dispose();
        host.StartScene(save).GetElement<IWeatherSceneManager>().SetWeather(host.Rain);
        host.Frames(1, 0f);
        Assert.Same(host.Sunny.WeatherPreset, World.Current);
    }

    [Fact]
    public void ASavedTimerIsRebuiltWhereItStoodAndACompletedOneIsNotCountedAgain()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        SaveContainerElementRefSO runningRef = Host.Asset<SaveContainerElementRefSO>("Running"), doneRef = Host.Asset<SaveContainerElementRefSO>("Done");
        // Both timers belong to this test as publisher; four 2-second frames are four game
        // minutes, so the 1-minute timer completes and the 10-minute one stands at 4 / 10 = 0.4.
        Timer running = dateTime.CreateTimer(10, this), done = dateTime.CreateTimer(1, this);
        host.Frames(4, 2f);
        host.Scene.GetElement<ISaveSceneManager>().SubscribeRegister(runningRef, running.Save, _ => { });
        host.Scene.GetElement<ISaveSceneManager>().SubscribeRegister(doneRef, done.Save, _ => { });
        SaveData save = host.Project.GetElement<SaveProjectManager>().Save(host.Scene);
        host.Scene.Dispose();

        ISaveSceneManager saves = host.StartScene(save).GetElement<ISaveSceneManager>();
        // The load callbacks rebuild the timers, so the OnComplete handlers below are added to the
        // rebuilt objects.
        saves.SubscribeRegister(runningRef, _ => { }, x => running = Timer.LoadAndCreate(x, this, host.Scene));
        saves.SubscribeRegister(doneRef, _ => { }, x => done = Timer.LoadAndCreate(x, this, host.Scene));
        int completes = 0;
        running.OnComplete += () => completes++;
        done.OnComplete += () => completes += 10;
        Assert.True(done.IsCompleted);
        Assert.Equal(0.4f, running.GetProgress(), 3);

        // Five more minutes reach 9 of 10, and one more completes the running timer; the completed
        // one never adds its 10, so completes is 1.
        host.Frames(5, 2f);
        Assert.Equal(0, completes);
        host.Frames(1, 2f);
        host.Scene.GetElement<IDateTimeSceneManager>().ClearPublisherTimers(this, true);
        Assert.Equal(1, completes);
    }

    [Fact]
    public void ADisposedSceneIsNoLongerSavedNorAskedForTheGameDay()
    {
        Host host = World.New();
        SaveProjectManager saving = host.Project.GetElement<SaveProjectManager>();
        host.StartScene();
        // A live scene gives two registers, date-time and weather, and game day 1; after Dispose
        // the save has neither.
        Assert.Equal((2, 1), (saving.Save(host.Scene).Registers.Count, saving.Save(host.Scene).GameDay));

        host.Scene.Dispose();
        SaveData save = saving.Save(host.Scene);
        Assert.Equal((0, 0), (save.Registers.Count, save.GameDay));
    }
}
