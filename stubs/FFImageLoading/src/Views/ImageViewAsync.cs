// Stand-in for FFImageLoading.Views.ImageViewAsync of the FFImageLoading package: an ImageView that
// image loads go into.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace FFImageLoading.Views
{
    /// <summary>An ImageView meant as the target of <see cref="ImageService"/> loads.</summary>
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context) : base(context)
        {
        }

        public ImageViewAsync(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
