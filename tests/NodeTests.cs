/*
 * Checks the visual scripting time conditions and wait instructions against the clock of the scene
 * the player is in. Node builds a node whose minute fields hold fixed integers; the clock starts
 * at 07:30, which is 450 minutes.
 */
using ElleLia.VF.DateTime.Logic;
using GameCreator.Runtime.Common;
using Xunit;
using Zenject;

public class NodeTests
{
    private static T Node<T>(params (string Field, int Minutes)[] p_fields) where T : new() =>
        Host.Serialized(new T(), p_fields.Select(x => (x.Field, (object)new PropertyGetInteger(x.Minutes))).ToArray());

    private static ConditionIsInTime InTime(int p_min, int p_max) => Node<ConditionIsInTime>(("_minMinutes", p_min), ("_maxMinutes", p_max));

    [Fact]
    public void TimeConditionsAnswerFromTheClockOfTheCharactersSceneAndAreFalseWithoutOne()
    {
        Host host = World.New();
        host.StartScene();
        Args args = new(host.Player, null);
        ConditionIsLaterThan later = Node<ConditionIsLaterThan>(("_minutes", 450));
        ConditionIsEalierThan earlier = Node<ConditionIsEalierThan>(("_minutes", 450));

        // The minimum is inclusive and the maximum exclusive: 450 is in 450–460 but not in
        // 440–450. A range whose minimum is above its maximum wraps past midnight, so 1320–451
        // holds 450.
        Assert.Equal((true, false), (InTime(450, 460).Check(args), InTime(440, 450).Check(args)));
        Assert.Equal((true, false), (InTime(1320, 451).Check(args), InTime(1320, 450).Check(args)));
        Assert.Equal((true, false), (later.Check(args), Node<ConditionIsLaterThan>(("_minutes", 451)).Check(args)));
        Assert.Equal((true, false), (earlier.Check(args), Node<ConditionIsEalierThan>(("_minutes", 449)).Check(args)));

        UnityEngine.Object.Destroy(host.RainObject);
        host.Scene = new(host.Project, Array.Empty<ScriptableObjectInstaller>());
        // With a scene built from no installers there is no clock to ask, and every condition
        // answers false, even for the full-day range 0–1439.
        Assert.Equal((false, false, false), (InTime(0, 1439).Check(args), later.Check(args), earlier.Check(args)));
    }

    [Fact]
    public async Task WaitInstructionsFinishOnceTheClockReachesTheirTimeOrTheNextDaysWhenPassed()
    {
        Host host = World.New();
        IDateTimeSceneManager dateTime = host.StartScene().GetElement<IDateTimeSceneManager>();
        Args args = new(host.Player, null);
        Task window = Node<InstructionWaitUntilTime>(("_minMinutes", 455), ("_maxMinutes", 460)).Schedule(args);
        Task later = Node<InstructionWaitUntilLater>(("_minutes", 450)).Schedule(args);

        // Four 2-second frames reach 07:34, and one more reaches 07:35, the window's 455 minimum.
        host.Frames(4, 2f);
        Assert.False(window.IsCompleted);
        host.Frames(1, 2f);
        await window.WaitAsync(TimeSpan.FromSeconds(5));

        // Scheduled at 07:30 with 450, the later wait is still pending at 00:35 of the next day
        // and finishes only once the clock is back at 07:30.
        dateTime.TimeLapse(0, 16, 0);
        dateTime.TimeLapse(0, 1, 0);
        Assert.False(later.IsCompleted);
        dateTime.TimeLapse(0, 6, 55);
        await later.WaitAsync(TimeSpan.FromSeconds(5));
    }
}
