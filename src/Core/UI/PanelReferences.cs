/*
 * The parts of one panel, each one a PanelElement of named references.
 */
namespace ElleLia.Core.UI.Logic
{
    public class PanelReferences
    {
        public PanelElement[] PanelElements;
    }
}
