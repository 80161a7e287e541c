/*
 * Game Creator visual-scripting instruction that suspends its action list until the scene's
 * date-time manager reports the current time within a minute range. Run resolves the manager,
 * reads both bounds once and then polls CompareCurrentTime through Until.
 */
using System;
using System.Threading.Tasks;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Data;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.DateTime.Logic
{
    [Title("Wait Until Time"),
     Category("EVVOVO/Wait Until Time"),
     Image(typeof(IconVector3), ColorTheme.Type.Teal)]
    [Version(1, 0, 2)]
    [Serializable]
    public class InstructionWaitUntilTime : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        [SerializeField] protected PropertyGetInteger _minMinutes = new PropertyGetInteger();
        [SerializeField] protected PropertyGetInteger _maxMinutes = new PropertyGetInteger();

        private IDateTimeSceneManager _dateTimeManager;

        public override string Title => "Wait Until Time";

        protected override async Task Run(Args p_args)
        {
            CacheDateTimeManager(p_args);
            // Bounds are read when the instruction starts, so later changes to the properties do
            // not affect a wait in progress.
            float minMinutes = (float) _minMinutes.Get(p_args);
            float maxMinutes = (float) _maxMinutes.Get(p_args);

            await Until(() => _dateTimeManager.CompareCurrentTime(minMinutes, maxMinutes));
        }

        private void CacheDateTimeManager(Args p_args)
        {
            // The first manager found is kept for the life of this instance; later runs skip the
            // lookup.
            if (_dateTimeManager != null)
            {
                return;
            }

            IObjectContainer container = _character.Get(p_args).gameObject.GetComponent<ObjectInstaller>().ObjectContainer;
            _dateTimeManager = container.Scene.GetElement<IDateTimeSceneManager>();
        }
    }
}
