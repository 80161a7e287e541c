/*
 * A factory asset that builds a DateTimeUIController, passing the base panel data on by reference.
 */
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.DateTime.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/DayTime/DayTime Controller Scheme")]
    public class DateTimeUIControllerSchemeSO : PanelControllerSchemeSO
    {
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            return new DateTimeUIController(ref p_baseData);
        }
    }
}
