/*
 * A read-only asset describing one weather: a time range, change-out and change-in values, a
 * post-process volume profile, an Enviro weather preset and rain settings. The values are set in
 * the inspector and exposed only through getters, so no member of this class changes them.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace ElleLia.VF.DateTime.Logic
{
    [CreateAssetMenu(menuName = "Definitions/Date Time/Weather Definition")]
    public class WeatherDefinitionSO : ScriptableObject
    {
        [SerializeField] private Vector2Int _timeRange;
        [SerializeField] private int _changeTimeOut;
        [SerializeField] private int _changeTimeIn;
        [SerializeField] private VolumeProfile _postProcessProfile;
        [SerializeField] private EnviroWeatherPreset _weatherPreset;
        [SerializeField] private bool _useRain;
        /// <summary>
        /// The Range attribute limits this to 0 to 1 in the inspector only and is not checked at
        /// runtime.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float _rainStrength;

        public Vector2Int TimeRange => _timeRange;
        public int ChangeTimeOut => _changeTimeOut;
        public int ChangeTimeIn => _changeTimeIn;
        public VolumeProfile PostProcessProfile => _postProcessProfile;
        public EnviroWeatherPreset WeatherPreset => _weatherPreset;
        public bool UseRain => _useRain;
        public float RainStrength => _rainStrength;
    }
}
