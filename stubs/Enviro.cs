// Stand-in for the Enviro sky asset, which no registry serves: it keeps the time and the weather preset it is
// given, raises its weather and zone events, and counts reflection refreshes. No sky is rendered.
using UnityEngine;

public class EnviroWeatherPreset : ScriptableObject { }

public class EnviroZone : MonoBehaviour { }

public class EnviroTime
{
    public int Years, Days, Hours, Minutes, Seconds;
    /// <summary>The time of day as a 0 to 1 fraction.</summary>
    public float solarTime;
}

public class EnviroWeather
{
    public EnviroZone currentActiveZone;
}

public class EnviroSky : MonoBehaviour
{
    public static EnviroSky instance;
    public readonly EnviroWeather Weather = new();
    public int ReflectionUpdates;

    public EnviroSky() => instance = this;

    public void UpdateReflections(bool forced) => ReflectionUpdates++;
}

/// <summary>The sky's manager; its own object holds the default zone.</summary>
public class EnviroSkyMgr : MonoBehaviour
{
    public static EnviroSkyMgr instance;
    private EnviroWeatherPreset _weather;

    public readonly EnviroTime Time = new();
    public EnviroSky enviroHDInstance => EnviroSky.instance;

    public event Action<EnviroWeatherPreset> OnWeatherChanged;
    public event Action<EnviroZone> OnZoneChanged;

    public EnviroSkyMgr() => instance = this;

    public void SetTime(int years, int days, int hours, int minutes, int seconds)
    {
        (Time.Years, Time.Days, Time.Hours, Time.Minutes, Time.Seconds) = (years, days, hours, minutes, seconds);
        Time.solarTime = (hours * 3600 + minutes * 60 + seconds) / 86400f % 1f;
    }

    public void ChangeWeather(EnviroWeatherPreset preset)
    {
        _weather = preset;
        OnWeatherChanged?.Invoke(preset);
    }

    public EnviroWeatherPreset GetCurrentWeatherPreset() => _weather;

    public bool IsDefaultZone(GameObject zone) => zone == gameObject;

    /// <summary>Called by the host as the player moves into a zone.</summary>
    public void EnterZone(EnviroZone zone)
    {
        EnviroSky.instance.Weather.currentActiveZone = zone;
        OnZoneChanged?.Invoke(zone);
    }
}
