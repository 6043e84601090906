/*
 * Declares an empty static class, Extensions, in this namespace.
 */
namespace ExtensionMethods
{
    public static class Extensions
    {
    }
}
