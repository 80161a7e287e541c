using DG.Tweening;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new host on an empty world: the engine's objects, tweens and states of earlier tests are gone.</summary>
public static class World
{
    public static EnviroWeatherPreset Current => EnviroSkyMgr.instance.GetCurrentWeatherPreset();

    public static Host New(byte p_hour = 7, byte p_minute = 30)
    {
        foreach (UnityEngine.Transform transform in UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>())
            UnityEngine.Object.Destroy(transform.gameObject);
        DOTween.KillAll();
        AK.Wwise.State.Current.Clear();

        Host host = new();
        Host.Serialized(host.DateTimeConfig, ("_startingTime", new ElleLia.VF.DateTime.Data.Time { Hour = p_hour, Minute = p_minute }));
        return host;
    }
}
