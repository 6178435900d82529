/*
 * Declares an internal class in the factory namespace that has no members.
 */
namespace SyveTor.Factory
{
    internal class TreeViewFactory
    {
    }
}
