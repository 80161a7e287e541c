/*
 * A Game Creator instruction that suspends its sequence until the game clock reaches a given
 * minute of the day. If that minute has already come today, it first waits for the day of the
 * month to change. For example, with 600 at 11:00 (660), it waits past midnight and resumes at
 * 10:00 the next day.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace ElleLia.VF.DateTime.Logic
{
    [Version(1, 0, 2)]

    [Title("Wait Until Later")]
    [Category("EVVOVO/Wait Until Later")]

    [Image(typeof(IconVector3), ColorTheme.Type.TextLight)]
    [Serializable]
    public class InstructionWaitUntilLater : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();
        [SerializeField] protected PropertyGetInteger _minutes = new();

        private IDateTimeSceneManager _dateTimeManager;

        public override string Title => "Wait Until Later";

        protected override async Task Run(Args p_args)
        {
            CacheDateTimeManager(p_args);
            // Read once per run, so changing the property during the wait has no effect.
            float minutes = (float)_minutes.Get(p_args);
            bool waitToNextDay = false;
            byte day = _dateTimeManager.Calendar.Date.DayOfMonthNumber;

            // The comparison uses <=, so asking for the exact current minute also waits for the
            // next day.
            if (minutes <= _dateTimeManager.Day.Time.GetTotalMinutes())
            {
                waitToNextDay = true;
            }

            await Until(() => (!waitToNextDay || _dateTimeManager.Calendar.Date.DayOfMonthNumber != day) && _dateTimeManager.IsLaterThanNow(minutes));
        }

        private void CacheDateTimeManager(Args p_args)
        {
            // The manager is cached for the instruction's lifetime, so a later change of target or
            // scene is not picked up.
            if (_dateTimeManager != null)
            {
                return;
            }

            // The target must carry an ObjectInstaller component to supply its container.
            var container = _character.Get(p_args).gameObject.GetComponent<ObjectInstaller>().ObjectContainer;

            _dateTimeManager = container.Scene.GetElement<IDateTimeSceneManager>(true);
        }
    }
}
