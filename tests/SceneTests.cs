/*
 * Checks that frames on a fresh host's scene advance the date-time clock, and that GetElement
 * returns null for a missing element, or throws when it is required.
 */
using ElleLia.VF.DateTime.Logic;
using Xunit;

public class SceneTests
{
    [Fact]
    public void SceneFromBothInstallersMovesTheClockByFrames()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>(true);

        host.Frames(12);

        // From the 7:30 start, or 450 game minutes, the 12 frames add three, giving minute 33 and
        // a total of 453.
        Assert.Equal(33, dateTime.Day.Time.Minute);
        Assert.Equal(453ul, dateTime.Day.TotalGameMinutes);
        Assert.NotNull(host.Scene.GetElement<IWeatherSceneManager>(true));
    }

    [Fact]
    public void AMissingElementIsNullUnlessRequired()
    {
        Host host = World.New();
        Assert.Null(host.Project.GetElement<IDateTimeSceneManager>());
        Assert.Throws<InvalidOperationException>(() => host.Project.GetElement<IDateTimeSceneManager>(true));
    }
}
