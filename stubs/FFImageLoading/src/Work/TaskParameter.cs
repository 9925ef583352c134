// Stand-in for FFImageLoading.Work (TaskParameter, ImageSource, ITransformation) of the FFImageLoading package.
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace FFImageLoading.Work
{
    /// <summary>Where an image is loaded from.</summary>
    public enum ImageSource
    {
        Url
    }

    /// <summary>
    /// A change applied to a loaded image (cropping to a circle, rounding corners...). The key names the
    /// transformation and its settings.
    /// </summary>
    public interface ITransformation
    {
        string Key { get; }

        /// <summary>Returns the transformed image (or <paramref name="bitmap"/> itself when only its pixels change).</summary>
        Bitmap Transform(Bitmap bitmap, string path, ImageSource source, bool isPlaceholder, string key);
    }

    /// <summary>
    /// What to load and how: made by <see cref="ImageService"/>, completed by the fluent calls and started
    /// by Into / IntoAsync.
    /// </summary>
    public class TaskParameter
    {
        #region Constructor

        internal TaskParameter(ImageSource source, string path)
        {
            Source = source;
            Path = path;
        }

        #endregion

        #region Properties

        /// <summary>Where the image comes from.</summary>
        public ImageSource Source { get; }

        /// <summary>The URL.</summary>
        public string Path { get; }

        /// <summary>Transformations applied to the loaded image, in order.</summary>
        public List<ITransformation> Transformations { get; } = new List<ITransformation>();

        internal Action OnSuccess { get; private set; }

        internal Action<Exception> OnError { get; private set; }

        #endregion

        #region Fluent API

        /// <summary>Adds a transformation applied to the loaded image.</summary>
        public TaskParameter Transform(ITransformation transformation)
        {
            if (transformation == null)
            {
                throw new ArgumentNullException(nameof(transformation));
            }

            Transformations.Add(transformation);
            return this;
        }

        /// <summary>Called on the calling thread once the image is shown.</summary>
        public TaskParameter Success(Action action)
        {
            OnSuccess = action;
            return this;
        }

        /// <summary>Called on the calling thread when the image could not be loaded; the view then shows nothing.</summary>
        public TaskParameter Error(Action<Exception> action)
        {
            OnError = action;
            return this;
        }

        #endregion
    }
}
