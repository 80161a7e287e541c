/*
 * Checks the four HUD texts, week day, day counter, phase and clock, after a scene starts, time
 * moves, the locale changes, a save is loaded and the HUD is disposed. Texts joins them with " | "
 * in that order, so each assert reads the whole HUD at once.
 */
using ElleLia.Core.Localization.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Save.Logic;
using Xunit;

public class HudTests
{
    private static string Texts(Host p_host) =>
        string.Join(" | ", new[] { "Day_Text", "Counter_Text", "TimeOfDay_Text", "Hour_Text" }.Select(p_host.Hud));

    [Fact]
    public void TheHudShowsWeekDayDayCountPhaseAndClockAtOnce()
    {
        // Hours and minutes are padded to two digits and split by " : ", and the first day reads
        // Day 1.
        Host host = World.New(7, 5);
        host.StartScene();
        host.OpenHud();
        Assert.Equal("Mánadagr | Day 1 | Morning | 07 : 05", Texts(host));
    }

    [Fact]
    public void TheHudFollowsMinutesHoursPhasesAndDays()
    {
        Host host = World.New(11, 58);
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        host.OpenHud();

        host.Frames(1, 2f);
        Assert.Equal("Mánadagr | Day 1 | Morning | 11 : 59", Texts(host));
        host.Frames(1, 2f);
        Assert.Equal("Mánadagr | Day 1 | Afternoon | 12 : 00", Texts(host));

        // 12:00 plus 11:59 is 23:59; one 2-second frame then starts day 2, a Tuesday, at night.
        dateTime.TimeLapse(0, 11, 59);
        host.Frames(1, 2f);
        Assert.Equal("Tysdagr | Day 2 | Night | 00 : 00", Texts(host));
    }

    [Fact]
    public void SettingAnotherLocaleRedrawsTheHudInIt()
    {
        Host host = World.New();
        host.StartScene();
        host.OpenHud();
        // Only the counter and phase words change in the other locale; the week-day name is the
        // same in both.
        host.Project.GetElement<LocalizationProjectManager>().SetLocale(host.Norse);
        Assert.Equal("Mánadagr | Dagr 1 | Morginn | 07 : 30", Texts(host));
    }

    [Fact]
    public void TheFirstFrameOfALoadedSceneRedrawsTheHud()
    {
        Host host = World.New();
        host.StartScene().GetElement<IDateTimeSceneManager>().TimeLapse(1, 2, 0);
        SaveData save = host.Project.GetElement<SaveProjectManager>().Save(host.Scene);
        host.Scene.Dispose();
        host.StartScene(save);
        host.OpenHud();
        // The texts are blanked after loading so that only the first frame's redraw can fill them:
        // 07:30 + 2 h is 09:30 on day 2.
        foreach (TMPro.TextMeshProUGUI text in host.HudTexts.Values.Cast<TMPro.TextMeshProUGUI>())
            text.SetText("");

        host.Frames(1, 0f);
        Assert.Equal("Tysdagr | Day 2 | Morning | 09 : 30", Texts(host));
    }

    [Fact]
    public void ADisposedHudIsNoLongerRedrawn()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        // After OnDispose, none of the frames, the lapse, the locale change or the reload below
        // reaches the HUD, so it keeps its first text.
        host.OpenHud().OnDispose();

        host.Frames(2, 2f);
        dateTime.TimeLapse(1, 2, 0);
        host.Project.GetElement<LocalizationProjectManager>().SetLocale(host.Norse);
        host.StartScene(host.Project.GetElement<SaveProjectManager>().Save(host.Scene));
        host.Frames(1, 0f);
        Assert.Equal("Mánadagr | Day 1 | Morning | 07 : 30", Texts(host));
    }
}
