/*
 * A read-only scene weather asset holding a save reference, a change interval and change chance, a
 * default weather, the list of candidate weathers, and a clear-sky weather with its time window.
 * The values come from the inspector and are read through getters. One getter derives a widened
 * clear-sky window.
 */
using ElleLia.Core.Save.Data;
using ElleLia.VF.DateTime.Data;
using UnityEngine;

namespace ElleLia.VF.DateTime.Logic
{
    [CreateAssetMenu(menuName = "Configs/Date Time/Weather Scene Config")]
    public class WeatherSceneConfigSO : ScriptableObject
    {
        [SerializeField] private SaveContainerElementRefSO _saveRef;

        [SerializeField] private TimeReference _weatherChangeIntervalTime;
        [SerializeField, Range(0f, 1f)] private float _defaultWeatherChangeChance;

        [SerializeField] private WeatherDefinitionSO _defaultWeather;
        [SerializeField] private WeatherDefinitionSO[] _weathers;

        [SerializeField] private Vector2 _clearSkyTime;
        [SerializeField, Range(0f, 1f)] private float _clearSkyThreshold;
        [SerializeField] private WeatherDefinitionSO _clearSkyWeather;

        public SaveContainerElementRefSO SaveRef => _saveRef;
        public TimeReference WeatherChangeIntervalTime => _weatherChangeIntervalTime;
        public float DefaultWeatherChangeChance => _defaultWeatherChangeChance;
        public WeatherDefinitionSO DefaultWeather => _defaultWeather;
        public WeatherDefinitionSO[] Weathers => _weathers;

        public WeatherDefinitionSO ClearSkyWeather => _clearSkyWeather;
        public Vector2 ClearSkyTime => _clearSkyTime;
        /// <summary>
        /// Widens the clear-sky window by the threshold on each side. For example, (0.3, 0.7) with
        /// a threshold of 0.1 becomes (0.2, 0.8).
        /// </summary>
        public Vector2 ChangingToClearSkyTime => _clearSkyTime + new Vector2(-_clearSkyThreshold, _clearSkyThreshold);
    }
}
