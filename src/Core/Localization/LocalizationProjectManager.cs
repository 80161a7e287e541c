/*
 * A project manager that switches the active locale. SetLocale writes Unity Localization's
 * selected locale and only then raises OnLocaleChanged, so listeners already see the new setting.
 * The LogicManager base adds the manager to the project container when it is constructed.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

namespace ElleLia.Core.Localization.Logic
{
    public class LocalizationProjectManager : LogicManager<IProjectContainer>, ILocalizationProjectManager
    {
        public event Action<Locale> OnLocaleChanged;

        public LocalizationProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }

        public void SetLocale(Locale p_locale)
        {
            LocalizationSettings.SelectedLocale = p_locale;
            OnLocaleChanged?.Invoke(p_locale);
        }
    }
}
