/*
 * Contract for a view holder that resets itself through Clean.
 */
namespace BELDEREN.Common.Droid.Interfaces
{
    public interface IViewHolder
    {
        void Clean();
    }
}
