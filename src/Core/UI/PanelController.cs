using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// Logic of one open panel; OnDispose is called when the panel closes.
    /// </summary>
    public abstract class PanelController
    {
        protected ISceneContainer SceneContainer { get; }
        protected PanelReferences PanelReferences { get; }

        protected PanelController(ref PanelControllerBaseData p_baseData)
        {
            SceneContainer = p_baseData.SceneContainer;
            PanelReferences = p_baseData.PanelReferences;
        }

        public virtual void OnDispose()
        {
        }
    }
}
