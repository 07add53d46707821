// Stand-in for the licence server the native licensing client talks to. It can't be had here,
// so a connection test is always refused.
namespace ValleNor
{
    public static class LicenseServer
    {
        public static bool TestConnection()
        {
            return false;
        }
    }
}
