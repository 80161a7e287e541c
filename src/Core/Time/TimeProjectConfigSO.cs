using UnityEngine;

namespace ElleLia.Core.Time.Data
{
    public class TimeProjectConfigSO : ScriptableObject
    {
        /// <summary>
        /// Seconds between two ticks.
        /// </summary>
        [SerializeField] private float _timeBetweenTicks;

        public float TimeBetweenTicks => _timeBetweenTicks;
    }
}
