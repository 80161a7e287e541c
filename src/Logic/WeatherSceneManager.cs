/*
 * Runs the scene's weather cycle on top of the Enviro sky and the date-time manager's timers.
 * After InitializeElement sets the default weather, an interval timer rolls for a random weather;
 * a picked weather lasts for a timer of its own, then returns to default, which restarts the
 * interval. Each tick forces the clear-sky weather while the solar time lies in the configured
 * range and resumes the random roll afterwards. SetWeather blends presets, volumes and rain over
 * one blend time; the weather's index is saved and restored once audio is ready.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Utility;
using ElleLia.VF.Save.Logic;
using DG.Tweening;
using ModestTree;
using UnityEngine;
using UnityEngine.Rendering;

namespace ElleLia.VF.DateTime.Logic
{
    public class WeatherSceneManager : LogicManager<ISceneContainer>, IWeatherSceneManager
    {
        private readonly WeatherSceneConfigSO _config;

        private IDateTimeSceneManager _dateTimeSceneManager;
        private ISaveSceneManager _saveSceneManager;
        private ISceneAudioManager _audioManager;

        /// <summary>
        /// SetWeather keeps these two in step; the previous one supplies the blend-in time when
        /// returning to default and is avoided by the random pick.
        /// </summary>
        private WeatherDefinitionSO _currentWeatherDefinition;
        private WeatherDefinitionSO _prevWeatherDefinition;

        private Volume _weatherVolume;
        private Timer _changeWeatherTimer;

        /// <summary>
        /// Whether the clear-sky range is in force, so ToggleForceClearWeather acts only when this
        /// state changes.
        /// </summary>
        private bool _forcedClearSky;

        /// <summary>
        /// Arguments are the rain strength and the blend time; RainObjectManager fades to that
        /// strength over that time.
        /// </summary>
        public event Action<float, float> OnChangeRainStrength;

        public WeatherSceneConfigSO Config => _config;

        public WeatherSceneManager(ISceneContainer p_container, WeatherSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
            _audioManager = Container.GetElement<ISceneAudioManager>();

            _saveSceneManager = Container.GetElement<ISaveSceneManager>();
            _saveSceneManager.SubscribeRegister(Config.SaveRef, Save, Load);

            // The zone handler is removed in DisposeElement.
            EnviroSkyMgr.instance.OnZoneChanged += ZoneChangedHandler;

            _dateTimeSceneManager = Container.GetElement<IDateTimeSceneManager>();

            ChangeWeatherToDefault();
        }

        public void DisposeElement()
        {
            _saveSceneManager = Container.GetElement<ISaveSceneManager>();
            _saveSceneManager.UnsubscribeRegister(Config.SaveRef, Save, Load);
            EnviroSkyMgr.instance.OnZoneChanged -= ZoneChangedHandler;
        }

        public void TickElement()
        {
            float time = EnviroSkyMgr.instance.Time.solarTime;
            ToggleForceClearWeather(MathUtils.IsWithinRange(_config.ClearSkyTime, time));
        }

        private void CreateIntervalChangeWeatherTimer()
        {
            // Disposing without completion detaches the old timer, so it stops counting and raises
            // no OnComplete.
            _changeWeatherTimer?.Dispose(false);
            _changeWeatherTimer = _dateTimeSceneManager.CreateTimer(
                _config.WeatherChangeIntervalTime.TotalMinutes,
                this
            );
            _changeWeatherTimer.OnComplete += SetRandomWeather;
        }

        private void SetRandomWeather()
        {
            float time = EnviroSkyMgr.instance.Time.solarTime;
            if (MathUtils.IsWithinRange(_config.ChangingToClearSkyTime, time))
            {
                ToggleForceClearWeather(true);
                return;
            }

            float chance = UnityEngine.Random.Range(0f, 1f);
            // The interval timer's OnComplete leads here; a roll above DefaultWeatherChangeChance
            // keeps the weather and starts a new interval, so with a chance of 0.3 about three
            // rolls in ten pick a new weather.
            if (chance > _config.DefaultWeatherChangeChance)
            {
                CreateIntervalChangeWeatherTimer();
                return;
            }

            WeatherDefinitionSO definition;
            do
            {
                definition = _config.Weathers[UnityEngine.Random.Range(0, _config.Weathers.Length)];
            } while (definition == _prevWeatherDefinition && _config.Weathers.Length > 1);

            _changeWeatherTimer?.Dispose(false);
            _changeWeatherTimer = _dateTimeSceneManager.CreateTimer(
                (ulong) definition.TimeRange.GetWithinRange() * 60,
                this
            );
            _changeWeatherTimer.OnComplete += ChangeWeatherToDefault;

            SetWeather(definition);
        }

        public void SetWeather(WeatherDefinitionSO p_definition)
        {
            if (_currentWeatherDefinition == p_definition)
            {
                return;
            }

            Debug.Log($"Chainging weather to \"{p_definition.name}\"");
            _prevWeatherDefinition = _currentWeatherDefinition;
            _currentWeatherDefinition = p_definition;

            //Do not change if current zone is denied
            if (!EnviroSkyMgr.instance.IsDefaultZone(EnviroSky.instance.Weather.currentActiveZone.gameObject))
            {
                // Current and previous are already recorded, so ZoneChangedHandler can apply this
                // weather once a default zone becomes active.
                return;
            }

            float blendTime = 0f;
            // The first weather has no previous one, so it applies with a zero blend. Returning to
            // default uses the previous weather's ChangeTimeIn, any other change the new weather's
            // ChangeTimeOut, both scaled by Day.MinuteThreshold; ChangeTimeOut 5 with a threshold
            // of 2 gives 10.
            if (_prevWeatherDefinition != null)
            {
                blendTime = p_definition == _config.DefaultWeather
                    ? _prevWeatherDefinition.ChangeTimeIn * _dateTimeSceneManager.Day.MinuteThreshold
                    : _currentWeatherDefinition.ChangeTimeOut * _dateTimeSceneManager.Day.MinuteThreshold;
            }

            EnviroSkyMgr.instance.ChangeWeather(p_definition.WeatherPreset);

            if (_weatherVolume != null)
            {
                // Captured in a local so the tween and its destroy callback keep targeting it
                // after _weatherVolume is reassigned.
                Volume oldVolume = _weatherVolume;
                DOTween.To(() => oldVolume.weight, x => oldVolume.weight = x, 0f, blendTime)
                    .OnComplete(() => { UnityEngine.Object.Destroy(oldVolume.gameObject); });
            }

            if (p_definition.PostProcessProfile != null)
            {
                _weatherVolume = CreateWeatherVolume(p_definition, blendTime);
            }

            float rainStrength = p_definition.UseRain ? p_definition.RainStrength : 0f;
            OnChangeRainStrength?.Invoke(rainStrength, blendTime);
        }

        private Volume CreateWeatherVolume(WeatherDefinitionSO p_definition, float p_blendTime)
        {
            GameObject go = new GameObject("Weather_Volume");
            Volume weatherVolume = go.AddComponent<Volume>();
            weatherVolume.weight = 0f;
            weatherVolume.isGlobal = true;
            weatherVolume.profile = p_definition.PostProcessProfile;
            weatherVolume.priority = 9999; //Otherwise, weather resources are missing

            DOTween.To(() => weatherVolume.weight, x => weatherVolume.weight = x, 1f, p_blendTime);

            return weatherVolume;
        }

        private void ChangeWeatherToDefault()
        {
            CreateIntervalChangeWeatherTimer();
            SetWeather(_config.DefaultWeather);
        }

        /// <summary>
        /// Reapplies the remembered weather. SetWeather skips a definition equal to the current one,
        /// so the previous one stands as current for the call.
        /// </summary>
        private void ZoneChangedHandler(EnviroZone p_zone)
        {
            if (EnviroSkyMgr.instance.IsDefaultZone(p_zone.gameObject))
            {
                // Setting current to the previous value lets the call go through and leaves both
                // fields as they were once it returns; when both already match, nothing is
                // reapplied.
                WeatherDefinitionSO remembered = _currentWeatherDefinition;
                _currentWeatherDefinition = _prevWeatherDefinition;
                SetWeather(remembered);
            }
        }

        private void ToggleForceClearWeather(bool p_toggle)
        {
            if (_forcedClearSky == p_toggle)
                return;

            _forcedClearSky = p_toggle;

            if (p_toggle)
            {
                // The running timer is dropped without completion so no random change interrupts
                // the clear sky; leaving the range calls SetRandomWeather, which sets up the next
                // timer.
                _changeWeatherTimer?.Dispose(false);
                _changeWeatherTimer = null;

                SetWeather(_config.ClearSkyWeather);
                return;
            }

            SetRandomWeather();
        }

        private void Save(ISaveRegisterController p_register)
        {
            int curWeatherID = Config.Weathers.IndexOf(_currentWeatherDefinition);
            p_register.SetValue(0u, curWeatherID);
        }

        private void Load(ILoadRegisterController p_register)
        {
            int weatherID = p_register.GetValue<int>(0u);

            // Applying the weather waits until the audio manager reports it is initialized; an
            // index outside Weathers falls back to the default weather and a new interval timer.
            _audioManager.OnAudioInitialized += () =>
            {
                if (weatherID < 0 || weatherID >= Config.Weathers.Length)
                {
                    ChangeWeatherToDefault();
                    return;
                }

                SetWeather(Config.Weathers[weatherID]);
            };
        }
    }
}
