/*
 * Lets project code hear about locale changes and receive the new Locale.
 */
using System;
using UnityEngine.Localization;

namespace ElleLia.Core.Localization.Logic
{
    public interface ILocalizationProjectManager
    {
        public event Action<Locale> OnLocaleChanged;
    }
}
