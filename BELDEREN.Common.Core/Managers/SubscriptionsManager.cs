namespace BELDEREN.Common.Core.Managers
{
    /// <summary>
    /// Shared by the view models and data services; it holds nothing they use yet.
    /// </summary>
    public class SubscriptionsManager
    {
    }
}
