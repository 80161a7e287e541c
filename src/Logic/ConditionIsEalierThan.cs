/*
 * A Game Creator condition that is true while the current game clock, counted in minutes since
 * midnight, has not passed the configured minute. On each run it looks up the scene's date-time
 * manager through the target object's container. It returns false when no manager is found.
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
    [Title("Is Ealier Than")]
    [Category("EVVOVO/Is Ealier Than")]
    [Image(typeof(IconVector3), ColorTheme.Type.TextLight)]
    [Serializable]
    public class ConditionIsEalierThan : Condition
    {
        [SerializeField] protected PropertyGetGameObject m_Character = GetGameObjectSelf.Create();
        [SerializeField] protected PropertyGetInteger _minutes = new();

        private IDateTimeSceneManager _cacheDateTimeManager;

        protected override string Summary => "Is Ealier Than";

        protected override bool Run(Args p_args)
        {
            // The lookup runs on every evaluation, so the cached field follows the target's
            // current scene rather than the first one seen.
            CacheDateTimeManager(p_args);

            if (_cacheDateTimeManager == null)
            {
                return false;
            }

            // Minutes from midnight, for example 600 for 10:00. At 09:30 (570) the check gives 600
            // >= 570, which is true. At exactly 10:00 it is still true, and from 10:01 it is
            // false.
            var minuteFromCondition = (float)_minutes.Get(p_args);

            return _cacheDateTimeManager.IsEarlierThanNow(minuteFromCondition);
        }

        private void CacheDateTimeManager(Args p_args)
        {
            var objectContainer = m_Character.GetContainer(p_args);
            _cacheDateTimeManager = objectContainer.Scene.GetElement<IDateTimeSceneManager>(false);
        }
    }
}
