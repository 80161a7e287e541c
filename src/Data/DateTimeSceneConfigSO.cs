/*
 * ScriptableObject asset holding the date-time scene's settings: calendar layout, day config,
 * starting date and time, sun movement limits, a grass brightness curve, day and weather state
 * lists, a save reference and localized strings for the day and its parts. Each field is
 * serialized and exposed only through a getter, so the shown code reads the asset but never
 * changes it.
 */
using AK.Wwise;
using ElleLia.Core.Save.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.DateTime.Data
{
    public class DateTimeSceneConfigSO : ScriptableObject
    {
        [SerializeField] private CalendarConfig _calendarConfig;
        [SerializeField] private DayConfig _dayConfig;

        [SerializeField] private Date _startingDate;
        [SerializeField] private Time _startingTime;

        [SerializeField] private AnimationCurve _grassBrightnessOverTime;

        /// <summary>
        /// Range limits apply in the inspector only; code reading these getters gets whatever value
        /// is stored.
        /// </summary>
        [SerializeField, Range(1, 60)]
        private int _sunTranslateMinutesThreshold;

        [SerializeField, Range(.5f, 60f)]
        private float _sunTranslateRealtime;

        [SerializeField] private DayStateData[] _dayStates;
        [SerializeField] private WeatherStateData[] _weatherStates;

        [SerializeField] private SaveContainerElementRefSO _saveRef;

        [SerializeField] private LocalizedString _dayLocalized;
        [SerializeField] private LocalizedString _morningLocalized;
        [SerializeField] private LocalizedString _afternoonLocalized;
        [SerializeField] private LocalizedString _eveningLocalized;
        [SerializeField] private LocalizedString _nightLocalized;

        public CalendarConfig CalendarConfig => _calendarConfig;
        public DayConfig DayConfig => _dayConfig;
        /// <summary>
        /// Date is a struct, so this getter hands out a copy; Calendar advancing its own Date
        /// leaves the asset's starting date unchanged.
        /// </summary>
        public Date StartingDate => _startingDate;
        public Time StartingTime => _startingTime;
        public int SunTranslateMinutesThreshold => _sunTranslateMinutesThreshold;
        public float SunTranslateRealtime => _sunTranslateRealtime;
        public DayStateData[] DayStates => _dayStates;
        public WeatherStateData[] WeatherStates => _weatherStates;
        public SaveContainerElementRefSO SaveRef => _saveRef;

        public LocalizedString DayLocalized => _dayLocalized;
        public LocalizedString MorningLocalized => _morningLocalized;
        public LocalizedString AfternoonLocalized => _afternoonLocalized;
        public LocalizedString EveningLocalized => _eveningLocalized;
        public LocalizedString NightLocalized => _nightLocalized;
        public AnimationCurve GrassBrightnessOverTime => _grassBrightnessOverTime;
    }
}
