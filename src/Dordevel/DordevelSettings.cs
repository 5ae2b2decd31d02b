/*
 * Holds one library-wide switch, Logging, which is on by default.
 */
namespace Dordevel
{
    public static class DordevelSettings
    {
        public static bool Logging = true;
    }
}
