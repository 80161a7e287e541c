// Plays Unity's part for the date, time and weather module: it makes the assets and the scene objects as the
// editor would, starts the project and the scene from the installers, opens the HUD and runs frames.
using System.Reflection;
using DG.Tweening;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Time.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.DateTime.Presentation;
using ElleLia.VF.Save.Logic;
using GameCreator.Runtime.Characters;
using KWS;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Rendering;
using UnityEngine.VFX;
using Zenject;
using State = AK.Wwise.State;
using GameTime = ElleLia.VF.DateTime.Data.Time;

/// <summary>
/// Builds every asset and scene object the module needs in its constructor, so only the project
/// exists until StartScene is called. StartScene makes the SceneContainer from the two installers,
/// OpenHud creates the HUD controller on that scene, and Frames advances it, so the calls must come
/// in that order. Serialized and Asset fill private serialized fields by reflection, and every
/// config below is built with them. The Enviro sky, its default zone, the rain object and the
/// player all exist before StartScene so that the scene can find their installers.
/// </summary>
public class Host
{
    public readonly Locale English = Asset<Locale>("English"), Norse = Asset<Locale>("Norse");
    /// <summary>
    /// Weather takes a name, a change time, a rain strength and whether it has a profile. Rain
    /// turns on only when the strength is above zero, so only Rain (0.8) rains, and only Rain and
    /// Fog get a post-process profile.
    /// </summary>
    public readonly WeatherDefinitionSO Sunny = Weather("Sunny", 2, 0f, false), Clear = Weather("Clear", 2, 0f, false),
                                        Rain = Weather("Rain", 3, 0.8f, true), Fog = Weather("Fog", 4, 0f, true);
    public readonly DateTimeSceneConfigSO DateTimeConfig;
    public readonly WeatherSceneConfigSO WeatherConfig;
    /// <summary>
    /// Its constructor already adds the save and localization project managers, which the
    /// constructor below and the scene rely on.
    /// </summary>
    public readonly ProjectContainer Project = new();
    public readonly EnviroSkyMgr Sky;
    public readonly EnviroZone DefaultZone;
    public readonly WaterSystem Water = new GameObject("Water").AddComponent<WaterSystem>();
    public readonly GameObject RainObject = new("Rain"), Player = new("Player");
    /// <summary>
    /// OpenHud fills this with the four HUD texts, and Hud reads them back by name.
    /// </summary>
    public readonly PanelElement HudTexts = new();
    /// <summary>
    /// Null until StartScene is called; OpenHud and Frames both use it.
    /// </summary>
    public SceneContainer Scene;
    private readonly ScriptableObjectInstaller[] _installers;

    public Host()
    {
        TimeOfDay[] phases = Enum.GetValues<TimeOfDay>();
        // Months whose number is up to 6 are Winter and the rest are Summer. The day phases cover
        // all 24 hours, with Night wrapping past midnight from 22 to 6, so the 7:30 start falls in
        // Morning.
        DateTimeConfig = Asset<DateTimeSceneConfigSO>("DateTime",
            ("_calendarConfig", Serialized(new CalendarConfig(), ("_monthWeeks", (byte)1),
                ("_months", Enum.GetValues<Month>().Select(x => new MonthConfig { Type = x, Season = (int)x <= 6 ? Season.Winter : Season.Summer }).ToArray()))),
            ("_dayConfig", Serialized(new DayConfig(), ("_realtimeSecToGameplaySec", 30), ("_timesOfDay", new[]
            {
                Phase(TimeOfDay.Morning, 6, 12), Phase(TimeOfDay.Afternoon, 12, 18), Phase(TimeOfDay.Evening, 18, 22), Phase(TimeOfDay.Night, 22, 6)
            }))),
            ("_startingDate", new Date { Year = 900, Month = Month.Gormánuður, WeekDay = WeekDay.Monday }),
            ("_startingTime", new GameTime { Hour = 7, Minute = 30 }),
            ("_grassBrightnessOverTime", new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0.2f))),
            ("_sunTranslateMinutesThreshold", 5), ("_sunTranslateRealtime", 2f),
            ("_dayStates", phases.Select(x => Serialized(new DayStateData(), ("_timeOfDay", x), ("_dayState", new State { GroupName = "DayTime", Name = x.ToString() }))).ToArray()),
            ("_weatherStates", new[] { Sunny, Clear, Rain, Fog }.Select(x => Serialized(new WeatherStateData(),
                ("_preset", x.WeatherPreset), ("_dayState", new State { GroupName = "Weather", Name = x.name }))).ToArray()),
            ("_saveRef", Asset<SaveContainerElementRefSO>("DateTime_Save")),
            ("_dayLocalized", Text("Day {0}", "Dagr {0}")), ("_morningLocalized", Text("Morning", "Morginn")),
            ("_afternoonLocalized", Text("Afternoon", "Miðdagr")), ("_eveningLocalized", Text("Evening", "Aptann")),
            ("_nightLocalized", Text("Night", "Nótt")));

        // The weather may change every game hour, on a 0.5 second tick that matches the default
        // frame step of Frames. The TimeReference points back at DateTimeConfig, so that config
        // must be built first.
        WeatherConfig = Asset<WeatherSceneConfigSO>("Weather",
            ("_saveRef", Asset<SaveContainerElementRefSO>("Weather_Save")),
            ("_weatherChangeIntervalTime", Serialized(new TimeReference(), ("_hour", 1), ("_dateTimeConfig", DateTimeConfig),
                ("_timeConfig", Asset<TimeProjectConfigSO>("Time", ("_timeBetweenTicks", 0.5f))))),
            ("_defaultWeatherChangeChance", 0.5f), ("_defaultWeather", Sunny), ("_weathers", new[] { Rain, Fog }),
            ("_clearSkyTime", new Vector2(0.22f, 0.26f)), ("_clearSkyThreshold", 0.02f), ("_clearSkyWeather", Clear));

        // The scene runs these installers in array order: date and time first, then weather.
        _installers = new ScriptableObjectInstaller[]
        {
            Asset<DateTimeSceneInstallerSO>("DateTime_Installer", ("_config", DateTimeConfig)),
            Asset<WeatherSceneInstallerSO>("Weather_Installer", ("_config", WeatherConfig)),
        };

        // EnviroSky is added before EnterZone is called, because the stub's EnterZone writes
        // through EnviroSky.instance, which EnviroSky's constructor sets.
        GameObject sky = new("Enviro");
        Sky = sky.AddComponent<EnviroSkyMgr>();
        sky.AddComponent<EnviroSky>();
        DefaultZone = sky.AddComponent<EnviroZone>();
        Sky.EnterZone(DefaultZone);

        VisualEffect rain = RainObject.AddComponent<VisualEffect>();
        rain.SetFloat("XZ_Size", 20f);
        rain.SetFloat("Camera_Far", 30f);
        // ObjectInstaller makes the scene give this object its own container. Any
        // ObjectContainerInstaller on the same object then installs into that container, so both
        // must be in place before StartScene.
        RainObject.AddComponent<ObjectInstaller>();
        RainObject.AddComponent<RainObjectInstaller>();
        new GameObject("Rain_Camera").AddComponent<UnityEngine.Camera>().transform.parent = RainObject.transform;

        // The player also needs its own container when the scene starts.
        Player.AddComponent<ObjectInstaller>();
        ShortcutPlayer.Instance = Player;
        Project.GetElement<LocalizationProjectManager>().SetLocale(English);
    }

    /// <summary>
    /// Pass a SaveData to load that save; null starts a new game.
    /// </summary>
    public SceneContainer StartScene(SaveData p_save = null) => Scene = new SceneContainer(Project, _installers, p_save);

    public PanelController OpenHud()
    {
        // Each call makes new text objects and replaces any entries of the same names in HudTexts.
        foreach (string name in new[] { "Counter_Text", "Day_Text", "TimeOfDay_Text", "Hour_Text" })
            HudTexts[name] = new GameObject(name).AddComponent<TextMeshProUGUI>();

        // HudTexts goes in as the second panel element, after an empty one.
        PanelControllerBaseData data = new()
        {
            SceneContainer = Scene,
            PanelReferences = new PanelReferences { PanelElements = new[] { new PanelElement(), HudTexts } },
        };
        return Asset<DateTimeUIControllerSchemeSO>("DateTime_HUD").CreatePanelController(ref data);
    }

    /// <summary>
    /// Throws KeyNotFoundException if OpenHud has not yet filled that name.
    /// </summary>
    public string Hud(string p_name) => HudTexts.GetReference<TextMeshProUGUI>(p_name).text;

    /// <summary>Runs frames as Unity's player loop would: time, the scene's tick, then the tweens.</summary>
    public void Frames(int p_count, float p_deltaTime = 0.5f)
    {
        for (int i = 0; i < p_count; i++)
        {
            // Set before Tick so that each manager reads this frame's step.
            UnityEngine.Time.deltaTime = p_deltaTime;
            UnityEngine.Time.realtimeSinceStartup += p_deltaTime;
            Scene.Tick();
            // Tweens move after the tick, so a tween started during this frame already advances in
            // it. With the default step, 120 frames make 60 real seconds.
            DOTween.ManualUpdate(p_deltaTime, p_deltaTime);
        }
    }

    /// <summary>Sets serialized fields, as the editor does when it loads an object.</summary>
    public static T Serialized<T>(T p_target, params (string Field, object Value)[] p_fields)
    {
        foreach ((string field, object value) in p_fields)
        {
            FieldInfo info = null;
            // GetField with NonPublic does not return private fields declared on a base type, so
            // the loop climbs the hierarchy until some type declares the field. The field must
            // exist somewhere in that hierarchy.
            for (Type type = p_target.GetType(); info == null; type = type.BaseType)
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // The value must be assignable to the field's type, or SetValue throws.
            info.SetValue(p_target, value);
        }

        return p_target;
    }

    public static T Asset<T>(string p_name, params (string, object)[] p_fields) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        // The name matters: each weather asset gives its name to its Wwise weather state, and
        // Program prints the preset name.
        asset.name = p_name;
        return Serialized(asset, p_fields);
    }

    /// <summary>
    /// Each locale object is the key for its own translation. Field initializers run before the
    /// constructor, so English and Norse are already set whenever this runs.
    /// </summary>
    private LocalizedString Text(string p_english, string p_norse) => new() { [English] = p_english, [Norse] = p_norse };

    private static TimeOfDayConfig Phase(TimeOfDay p_timeOfDay, int p_start, int p_end) =>
        new() { TimeOfDay = p_timeOfDay, StartHour = p_start, EndHour = p_end, DayTimeSpeedMultiplier = 1f };

    /// <summary>
    /// Both change times get the same value, and every weather gets the same time range of 1 to 2.
    /// </summary>
    private static WeatherDefinitionSO Weather(string p_name, int p_changeTime, float p_rain, bool p_profile) =>
        Asset<WeatherDefinitionSO>(p_name, ("_timeRange", new Vector2Int(1, 2)), ("_changeTimeOut", p_changeTime), ("_changeTimeIn", p_changeTime),
            ("_postProcessProfile", p_profile ? Asset<VolumeProfile>(p_name) : null), ("_weatherPreset", Asset<EnviroWeatherPreset>(p_name)),
            ("_useRain", p_rain > 0f), ("_rainStrength", p_rain));
}
