// Stand-in for Xamarin.Essentials.NetworkAccess (the served package throws on net10.0).
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }
}
