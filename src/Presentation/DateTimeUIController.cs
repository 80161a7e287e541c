/*
 * Drives the on-screen clock and date panel: it subscribes to the Day's hour and minute events,
 * the Calendar's day, month and year events, locale changes and post-load, and each time redraws
 * the texts from the current state rather than from the event values. OnDispose removes the same
 * handlers, so every subscription added in the constructor must be mirrored there.
 */
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Save.Logic;
using System;
using TMPro;
using UnityEngine;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.DateTime.Presentation
{
  public class DateTimeUIController : PanelController
  {
    private ILocalizationProjectManager _localizationProjectManager;
    private ISaveProjectManager _saveProjectManager;
    private IDateTimeSceneManager _sceneMng;
    private DateTimeSceneConfigSO _config;
    private Day _dayController;

    private TextMeshProUGUI _day;
    private TextMeshProUGUI _dayCounter;
    private TextMeshProUGUI _hour;
    private TextMeshProUGUI _timeOfDay;

    public DateTimeUIController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
    {
      _sceneMng = SceneContainer.GetElement<IDateTimeSceneManager>(true);
      _config = _sceneMng.Config;

      _localizationProjectManager = SceneContainer.Project.GetElement<ILocalizationProjectManager>(true);
      _localizationProjectManager.OnLocaleChanged += ReloadElements;

      _saveProjectManager = SceneContainer.Project.GetElement<ISaveProjectManager>(true);
      _saveProjectManager.OnPostGameplayLoad += ReloadElements;

      // All four texts come from the second panel element, looked up by child name.
      _dayCounter = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Counter_Text");
      _day = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Day_Text");
      _timeOfDay = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("TimeOfDay_Text");
      _hour = PanelReferences.PanelElements[1].GetReference<TextMeshProUGUI>("Hour_Text");

      // Hour and minute events both land in one handler, so the phase text is refreshed too after
      // AddHours runs UpdateTimeOfDay.
      _dayController = _sceneMng.Day;
      _dayController.OnHoursAdded += SetTimeTextsHandler;
      _dayController.OnMinutesAdded += SetTimeTextsHandler;

      _sceneMng.Calendar.OnNextDay += SetDateHandler;
      _sceneMng.Calendar.OnNextMonth += SetDateHandler;
      _sceneMng.Calendar.OnNextYear += SetDateHandler;

      // Fills the texts once, since no event has fired yet.
      ReloadElements();
    }

    public override void OnDispose()
    {
      base.OnDispose();
      _dayController.OnHoursAdded -= SetTimeTextsHandler;
      _dayController.OnMinutesAdded -= SetTimeTextsHandler;

      _sceneMng.Calendar.OnNextDay -= SetDateHandler;
      _sceneMng.Calendar.OnNextMonth -= SetDateHandler;
      _sceneMng.Calendar.OnNextYear -= SetDateHandler;

      _localizationProjectManager.OnLocaleChanged -= ReloadElements;
      _saveProjectManager.OnPostGameplayLoad -= ReloadElements;
    }

    /// <summary>
    /// Matches the OnLocaleChanged signature; the argument is unused and both overloads redraw the
    /// same way.
    /// </summary>
    private void ReloadElements(UnityEngine.Localization.Locale p_locale)
    {
      SetDateHandler();
      SetTimeTextsHandler(0);
    }
    private void ReloadElements()
    {
      SetDateHandler();
      SetTimeTextsHandler(0);
    }

    private void SetDateHandler()
    {
      Calendar calendar = _sceneMng.Calendar;

      _day.SetText(WeekDayNames.GetName(calendar.Date.WeekDay));
      // The counter shows DayPassed + 1, so 0 days passed shows 1, inserted into the localized
      // format string.
      _dayCounter.SetText(string.Format(_config.DayLocalized.GetLocalizedString(), calendar.DayPassed + 1));
    }

    /// <summary>
    /// The added amount is ignored; the texts always show the current phase and Time, e.g. 7:05 as
    /// "07 : 05".
    /// </summary>
    private void SetTimeTextsHandler(byte add)
    {
      SetTimeOfDayText();
      _hour.SetText($"{_dayController.Time.Hour:00} : {_dayController.Time.Minute:00}");
    }

    private void SetTimeOfDayText()
    {
      // A phase outside the four cases leaves the text as it was.
      switch (_dayController.TimeOfDayConfig.TimeOfDay)
      {
        case TimeOfDay.Morning:
          _timeOfDay.SetText(_config.MorningLocalized.GetLocalizedString());
          break;
        case TimeOfDay.Afternoon:
          _timeOfDay.SetText(_config.AfternoonLocalized.GetLocalizedString());
          break;
        case TimeOfDay.Evening:
          _timeOfDay.SetText(_config.EveningLocalized.GetLocalizedString());
          break;
        case TimeOfDay.Night:
          _timeOfDay.SetText(_config.NightLocalized.GetLocalizedString());
          break;
      }

    }
  }
}
