/*
 * Checks the weather manager against weather presets, Unity volumes, DOTween blends and a rain
 * VisualEffect. The helper builds a host whose weather change interval is 10 minutes and whose
 * default change chance is set per test. Frames of 2f then move the clock one minute each, and at
 * each interval end the manager rolls whether to leave the default weather. Tweens are advanced by
 * hand with DOTween.ManualUpdate.
 */
using DG.Tweening;
using ElleLia.VF.DateTime.Logic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.VFX;
using Xunit;

public class WeatherTests
{
    private static Host New(float p_chance, byte p_hour = 7, byte p_minute = 30)
    {
        Host host = World.New(p_hour, p_minute);
        // An interval of 0 hours and 10 minutes, so a roll comes every tenth frame.
        Host.Serialized(host.WeatherConfig.WeatherChangeIntervalTime, ("_hour", 0), ("_minute", 10));
        Host.Serialized(host.WeatherConfig, ("_defaultWeatherChangeChance", p_chance));
        return host;
    }

    [Fact]
    public void TheSceneStartsWithTheDefaultWeatherAndAnIntervalOfWeatherChangeIntervalTime()
    {
        Host host = New(1f);
        host.StartScene();
        Assert.Same(host.Sunny.WeatherPreset, World.Current);
        Assert.Equal(40, host.WeatherConfig.WeatherChangeIntervalTime.Ticks);

        host.Frames(9, 2f);
        Assert.Same(host.Sunny.WeatherPreset, World.Current);
        // With chance 1, the roll at 7:40 leaves the default weather.
        host.Frames(1, 2f);
        Assert.NotSame(host.Sunny.WeatherPreset, World.Current);
    }

    [Fact]
    public void AnIntervalEndRollsForAnotherWeatherThatLastsItsTimeRangeThenTheDefaultReturns()
    {
        Host host = New(0f);
        Host.Serialized(host.Rain, ("_timeRange", new Vector2Int(1, 1)));
        Host.Serialized(host.Fog, ("_timeRange", new Vector2Int(1, 1)));
        host.StartScene();
        // With chance 0, the roll at each interval end keeps the default weather.
        host.Frames(30, 2f);
        Assert.Same(host.Sunny.WeatherPreset, World.Current);

        Host.Serialized(host.WeatherConfig, ("_defaultWeatherChangeChance", 1f));
        host.Frames(10, 2f);
        WeatherDefinitionSO first = World.Current == host.Rain.WeatherPreset ? host.Rain : host.Fog;
        Assert.Same(first.WeatherPreset, World.Current);
        // With a time range of 1 to 1, the rolled weather holds for 60 frames before the default
        // returns, and the roll 10 minutes later is expected to pick the other weather.
        host.Frames(59, 2f);
        Assert.Same(first.WeatherPreset, World.Current);
        host.Frames(1, 2f);
        Assert.Same(host.Sunny.WeatherPreset, World.Current);
        host.Frames(10, 2f);
        Assert.Same((first == host.Rain ? host.Fog : host.Rain).WeatherPreset, World.Current);
    }

    [Fact]
    public void SetWeatherBlendsVolumesAndRainOverTheChangeTimeInMinutes()
    {
        Host host = World.New();
        Host.Serialized(host.Fog, ("_changeTimeIn", 1));
        IWeatherSceneManager weather = host.StartScene().GetElement<IWeatherSceneManager>();
        List<(float, float)> rain = new();
        host.Scene.GetElement<WeatherSceneManager>().OnChangeRainStrength += (x, y) => rain.Add((x, y));

        weather.SetWeather(host.Rain);
        Assert.Same(host.Rain.WeatherPreset, World.Current);
        Volume rainVolume = UnityEngine.Object.FindObjectsOfType<Volume>().Single();
        Assert.Equal((0f, true, host.Rain.PostProcessProfile), (rainVolume.weight, rainVolume.isGlobal, rainVolume.profile));
        // Rain's blend spans 6 tween seconds, so 3 seconds gives weight 0.5; the volume starts at
        // weight 0, global, with the preset's profile.
        DOTween.ManualUpdate(3f, 3f);
        Assert.Equal(0.5f, rainVolume.weight);
        DOTween.ManualUpdate(3f, 3f);
        Assert.Equal(1f, rainVolume.weight);

        weather.SetWeather(host.Fog);
        Volume fogVolume = UnityEngine.Object.FindObjectsOfType<Volume>().Single(x => x != rainVolume);
        // Fog, with _changeTimeIn set to 1, blends in over 8 seconds while the rain volume fades
        // over the same span and is removed at zero.
        DOTween.ManualUpdate(4f, 4f);
        Assert.Equal((0.5f, 0.5f), (fogVolume.weight, rainVolume.weight));
        DOTween.ManualUpdate(4f, 4f);
        Assert.Equal(new[] { fogVolume }, UnityEngine.Object.FindObjectsOfType<Volume>());

        weather.SetWeather(host.Sunny);
        // Each pair is a rain strength and a span: 0.8 over rain's 6 seconds, 0 over fog's 8, then
        // 0 again for sunny.
        Assert.Equal(new[] { (0.8f, 6f), (0f, 8f), (0f, 2f) }, rain);
    }

    [Fact]
    public void ClearSkyIsForcedThroughItsTimeAndTheIntervalsEndingNearItThenAWeatherRollsOnLeaving()
    {
        Host host = New(1f, 5, 25);
        Host.Serialized(host.DateTimeConfig, ("_sunTranslateMinutesThreshold", 1), ("_sunTranslateRealtime", 0.5f));
        Host.Serialized(host.WeatherConfig, ("_weathers", new[] { host.Rain }), ("_clearSkyTime", new Vector2(0.25f, 0.3f)));
        host.StartScene();

        // Ten frames bring the clock from 5:25 to 5:35 with Clear current, it is still Clear at
        // 7:35, and by 7:42 Rain, the only configured weather, has rolled.
        host.Frames(10, 2f);
        Assert.Same(host.Clear.WeatherPreset, World.Current);
        host.Frames(120, 2f);
        Assert.Same(host.Clear.WeatherPreset, World.Current);
        host.Frames(7, 2f);
        Assert.Same(host.Rain.WeatherPreset, World.Current);
    }

    [Fact]
    public void AWeatherSetOutOfTheDefaultZoneIsAppliedOnEnteringIt()
    {
        Host host = World.New();
        IWeatherSceneManager weather = host.StartScene().GetElement<IWeatherSceneManager>();
        // While a non-default zone is entered, SetWeather does not show the weather until the
        // default zone is entered again.
        host.Sky.EnterZone(new GameObject("Cave").AddComponent<EnviroZone>());

        weather.SetWeather(host.Rain);
        Assert.Same(host.Sunny.WeatherPreset, World.Current);
        host.Sky.EnterZone(host.DefaultZone);
        Assert.Same(host.Rain.WeatherPreset, World.Current);
    }

    [Fact]
    public void TheRainObjectFitsItsCameraFadesItsPowerAndKeepsItsRotation()
    {
        Host host = World.New();
        host.StartScene();
        Camera camera = host.RainObject.GetComponentInChildren<Camera>(true);
        Assert.Equal(20f, camera.orthographicSize);
        Assert.Equal(30.9f, camera.farClipPlane, 4);

        host.RainObject.transform.rotation = new Quaternion { x = 1f };
        host.Scene.GetElement<IWeatherSceneManager>().SetWeather(host.Rain);
        VisualEffect effect = host.RainObject.GetComponent<VisualEffect>();
        // Each 3f frame raises Rain Power by 0.4, and the first frame resets the object's rotation
        // to identity.
        host.Frames(1, 3f);
        Assert.Equal(0.4f, effect.GetFloat("Rain Power"), 4);
        Assert.Equal(Quaternion.identity, host.RainObject.transform.rotation);
        host.Frames(1, 3f);
        Assert.Equal(0.8f, effect.GetFloat("Rain Power"), 4);
    }
}
