// Stand-in for FFImageLoading.ImageService of the FFImageLoading package: the entry point of image loads.
using FFImageLoading.Work;

namespace FFImageLoading
{
    /// <summary>Starts image loads: <c>ImageService.Instance.LoadUrl(url).Transform(...).Into(imageView)</c>.</summary>
    public class ImageService
    {
        #region Singleton

        private ImageService()
        {
        }

        /// <summary>The shared service.</summary>
        public static ImageService Instance { get; } = new ImageService();

        #endregion

        #region Loads

        /// <summary>An image fetched over HTTP(S) from <paramref name="url"/> (query string included).</summary>
        public TaskParameter LoadUrl(string url)
        {
            return new TaskParameter(ImageSource.Url, url);
        }

        #endregion
    }
}
