using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Localization.Logic;
using ElleLia.VF.Save.Logic;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Lives for the whole run and holds the project managers.
    /// </summary>
    public class ProjectContainer : ElementContainer, IProjectContainer
    {
        public ProjectContainer()
        {
            new SaveProjectManager(this);
            new LocalizationProjectManager(this);
        }
    }
}
