/*
 * What every panel controller receives: its scene and its panel references.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.UI.Logic
{
    public struct PanelControllerBaseData
    {
        public ISceneContainer SceneContainer;
        public PanelReferences PanelReferences;
    }
}
