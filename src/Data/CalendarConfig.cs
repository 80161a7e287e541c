using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [Serializable]
    public class CalendarConfig
    {
        [SerializeField, OnInspectorInit(nameof(SetupMonths))] private MonthConfig[] _months;
        [SerializeField, Range(1, 4)] private byte _monthWeeks = 1;

        public byte MonthWeeks => _monthWeeks;
        public MonthConfig[] Months => _months;


        /// <summary>
        /// Makes sure there is one entry per Month value, padding new slots and filling missing
        /// types into free ones.
        /// </summary>
        private void SetupMonths()
        {
            Month[] types = (Month[]) Enum.GetValues(typeof(Month));

            if (_months == null)
            {
                _months = Array.Empty<MonthConfig>();
            }

            if (_months.Length != types.Length)
            {
                Array.Resize(ref _months, types.Length);
            }

            for (int i = 0; i < types.Length; i++)
            {
                // Skips types already present anywhere in the array, so entries may not line up
                // with their enum index.
                if (_months.Any(x => x.Type == types[i]))
                {
                    continue;
                }

                // A slot is free when it holds no Month value or one an earlier slot holds, so no
                // entry is lost.
                int slot = Enumerable.Range(0, _months.Length).First(k => !types.Contains(_months[k].Type)
                                                                         || Array.FindIndex(_months, x => x.Type == _months[k].Type) < k);
                _months[slot] = new MonthConfig()
                {
                    Type = types[i],
                    Season = _months[slot].Season,
                };
            }
        }
    }
}
