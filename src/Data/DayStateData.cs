/*
 * Serializable pair linking a TimeOfDay value to a Wwise State, listed in the scene config's
 * DayStates.
 */
using System;
using AK.Wwise;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [Serializable]
    public class DayStateData
    {
        [SerializeField] private TimeOfDay _timeOfDay;
        [SerializeField] private State _dayState;

        public TimeOfDay TimeOfDay => _timeOfDay;
        public State DayState => _dayState;
    }
}
