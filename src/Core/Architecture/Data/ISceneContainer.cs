/*
 * The container of one scene, with a link back to its project container.
 */
namespace ElleLia.Core.Architecture.Data
{
    public interface ISceneContainer : IContainer
    {
        public IProjectContainer Project { get; }
    }
}
