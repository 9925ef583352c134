// Stand-in for Xamarin.Essentials.Connectivity (the served package throws on net10.0): the device
// of the Android host stand-in is online; its backend is reached through the configured URLs.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
