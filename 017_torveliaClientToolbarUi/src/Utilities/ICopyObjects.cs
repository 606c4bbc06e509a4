/*
 * Produces a T from an untyped container object passed to GetCopy.
 */
namespace torvelia.Client.ToolbarUi.Utilities
{
    public interface ICopyObjects<T>
    {
        T GetCopy(object comContainer);
    }
}
