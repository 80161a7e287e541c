/*
 * A Game Creator condition that is true once the current game clock has reached the configured
 * minute of the day. On each run it resolves the scene's date-time manager through the target
 * object's container. It returns false when there is no manager.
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
    [Title("Is Later Than")]
    [Category("EVVOVO/Is Later Than")]
    [Image(typeof(IconVector3), ColorTheme.Type.TextLight)]
    [Serializable]
    public class ConditionIsLaterThan : Condition
    {
        [SerializeField] protected PropertyGetGameObject m_Character = GetGameObjectSelf.Create();
        [SerializeField] protected PropertyGetInteger _minutes = new();

        private IDateTimeSceneManager _cacheDateTimeManager;

        protected override string Summary => "Is Later Than";

        protected override bool Run(Args p_args)
        {
            CacheDateTimeManager(p_args);

            if (_cacheDateTimeManager == null)
            {
                return false;
            }

            // With 600 (10:00), 09:59 gives 600 <= 599, which is false. The result turns true at
            // 10:00 and stays true until the clock wraps past midnight.
            var minuteFromCondition = (float)_minutes.Get(p_args);
            return _cacheDateTimeManager.IsLaterThanNow(minuteFromCondition);
        }

        private void CacheDateTimeManager(Args p_args)
        {
            var objectContainer = m_Character.GetContainer(p_args);
            _cacheDateTimeManager = objectContainer.Scene.GetElement<IDateTimeSceneManager>(false);
        }
    }
}
