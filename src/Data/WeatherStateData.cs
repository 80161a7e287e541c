/*
 * Pairs a weather preset with a Wwise state, both set in the inspector.
 */
using System;
using AK.Wwise;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
  [Serializable]
  public class WeatherStateData
  {
    [SerializeField] private EnviroWeatherPreset _preset;
    public EnviroWeatherPreset Preset => _preset;

    [SerializeField] private State _dayState;
    public State DayState => _dayState;
  }
}
