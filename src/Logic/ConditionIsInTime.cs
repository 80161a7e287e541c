/*
 * A Game Creator condition that is true while the current clock time falls inside a minute-of-day
 * window. The window includes its start and excludes its end, and it wraps past midnight when the
 * start is greater than the end. The scene's date-time manager is looked up on every run, and the
 * condition returns false when none is found.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Logic
{
    [Version(1, 0, 2)]
    [Title("Is In Time")]
    [Category("EVVOVO/Is In Time")]
    [Image(typeof(IconVector3), ColorTheme.Type.TextLight)]
    [Serializable]
    public class ConditionIsInTime : Condition
    {
        /// <summary>
        /// The target defaults to the player here, while the sibling conditions default to self.
        /// </summary>
        [SerializeField] protected PropertyGetGameObject m_Character = GetGameObjectPlayer.Create();
        [SerializeField] protected PropertyGetInteger _minMinutes = new();
        [SerializeField] protected PropertyGetInteger _maxMinutes = new();

        private IDateTimeSceneManager _cacheDateTimeManager;

        protected override string Summary => $"Is {m_Character} in time";

        protected override bool Run(Args p_args)
        {
            CacheDateTimeManager(p_args);

            if (_cacheDateTimeManager == null)
            {
                return false;
            }

            var minMinutes = (float)_minMinutes.Get(p_args);
            var maxMinutes = (float)_maxMinutes.Get(p_args);
            // Example with a minimum of 1320 (22:00) and a maximum of 360 (06:00): 23:00 and 05:00
            // pass, and 12:00 fails. Equal bounds give an empty window, so the result is false.
            return _cacheDateTimeManager.CompareCurrentTime(minMinutes, maxMinutes);
        }

        private void CacheDateTimeManager(Args p_args)
        {
            var objectContainer = m_Character.GetContainer(p_args);
            _cacheDateTimeManager = objectContainer.Scene.GetElement<IDateTimeSceneManager>(false);
        }
    }
}
