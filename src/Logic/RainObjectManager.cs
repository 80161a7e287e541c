/*
 * Drives one rain visual effect from the scene's weather: it listens to
 * WeatherSceneManager.OnChangeRainStrength and each tick fades the effect's Rain Power toward the
 * new strength over the given time. On construction it sizes a child camera to the effect's area
 * and depth; each tick it resets the object's world rotation.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;
using UnityEngine.VFX;

namespace ElleLia.VF.DateTime.Logic
{
    public class RainObjectManager : LogicManager<IObjectContainer>, ITickElement
    {
        private readonly float _cameraFarOffset;
        private readonly WeatherSceneManager _weatherSceneManager;
        private readonly VisualEffect _rainVfx;

        /// <summary>
        /// Fade state: the timer counts down from _rainChangingTime to zero while power moves from
        /// _prevRainPower to _destRainPower.
        /// </summary>
        private float _rainChangingTime;
        private float _rainChangingTimer;
        private float _prevRainPower;
        private float _currentRainPower;
        private float _destRainPower;

        public RainObjectManager(IObjectContainer p_container, float p_cameraFarOffset) : base(p_container)
        {
            _cameraFarOffset = p_cameraFarOffset;
            _weatherSceneManager = Container.Scene.GetElement<WeatherSceneManager>();
            _weatherSceneManager.OnChangeRainStrength += RainStrengthChangeHandler;
            _rainVfx = Container.GameObject.GetComponent<VisualEffect>();

            InitializeRainVFX();
        }

        public void TickElement()
        {
            if (_rainChangingTimer > 0f)
            {
                _rainChangingTimer = Mathf.Max(0f, _rainChangingTimer - Time.deltaTime);
                // The ratio runs from 1 to 0, so the lerp starts at the previous power; with prev
                // 0, dest 1 and a 2 second fade, 0.5 s in the timer is 1.5 and the power 0.25.
                _currentRainPower = Mathf.Lerp(_destRainPower, _prevRainPower, _rainChangingTimer / _rainChangingTime);
                _rainVfx.SetFloat("Rain Power", _currentRainPower);
            }

            Container.GameObject.transform.rotation = Quaternion.identity;
        }

        private void InitializeRainVFX()
        {
            // Camera settings
            float cameraSize = _rainVfx.GetFloat("XZ_Size");
            Camera cam = Container.GameObject.GetComponentInChildren<Camera>(true);
            cam.orthographicSize = cameraSize;
            cam.farClipPlane = _rainVfx.GetFloat("Camera_Far") + _cameraFarOffset;
        }

        private void RainStrengthChangeHandler(float p_strength, float p_time)
        {
            // Starting from the current power lets a change arriving mid-fade continue from the
            // partial value instead of jumping.
            _prevRainPower = _currentRainPower;
            _rainChangingTime = p_time;
            _rainChangingTimer = p_time;
            _destRainPower = Mathf.Clamp01(p_strength);

            // With no time to fade, the tick never runs, so the target is applied at once.
            if (p_time <= 0f)
            {
                _currentRainPower = _destRainPower;
                _rainVfx.SetFloat("Rain Power", _currentRainPower);
            }
        }
    }
}
