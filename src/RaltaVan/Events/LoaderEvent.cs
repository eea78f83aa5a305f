/*
 * Declares an empty event class with no members or base type.
 */
namespace RaltaVan.Events
{
    public class LoaderEvent
    {
    }
}
