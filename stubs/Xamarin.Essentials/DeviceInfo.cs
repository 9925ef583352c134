// Stand-in for Xamarin.Essentials.DeviceInfo (the served package throws on net10.0): the apps run
// on the Android host stand-in, so the platform is Android.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}
