/*
 * Marks the container that holds the managers for the whole run; it adds no members.
 */
namespace ElleLia.Core.Architecture.Data
{
    public interface IProjectContainer : IContainer
    {
    }
}
