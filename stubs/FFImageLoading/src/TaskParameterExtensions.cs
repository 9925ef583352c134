// Stand-in for FFImageLoading.TaskParameterExtensions of the FFImageLoading package (Android):
// Into / IntoAsync, which load the image and show it in an ImageView.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using FFImageLoading.Work;

namespace FFImageLoading
{
    /// <summary>Runs a load into an image view.</summary>
    public static class TaskParameterExtensions
    {
        #region Fields

        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>The last load started for each view; an older load that ends later is dropped.</summary>
        private static readonly ConditionalWeakTable<ImageView, object> currentLoads = new ConditionalWeakTable<ImageView, object>();

        #endregion

        #region Public API

        /// <summary>
        /// Loads the image in the background and shows it in <paramref name="imageView"/>; returns at once.
        /// Runs as an async void on the calling thread, so the main looper counts it as pending work.
        /// </summary>
        public static void Into(this TaskParameter parameters, ImageView imageView)
        {
            Run(parameters, imageView);
        }

        /// <summary>Loads the image and shows it in <paramref name="imageView"/>; the task ends when it is shown or failed.</summary>
        public static Task IntoAsync(this TaskParameter parameters, ImageView imageView)
        {
            return LoadAsync(parameters, imageView);
        }

        #endregion

        #region Loading

        private static async void Run(TaskParameter parameters, ImageView imageView)
        {
            await LoadAsync(parameters, imageView);
        }

        private static async Task LoadAsync(TaskParameter parameters, ImageView imageView)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            if (imageView == null)
            {
                throw new ArgumentNullException(nameof(imageView));
            }

            // A new load replaces what the view showed; a load still running for it no longer counts.
            var load = new object();
            currentLoads.AddOrUpdate(imageView, load);
            imageView.SetImageDrawable(null);

            try
            {
                if (string.IsNullOrWhiteSpace(parameters.Path))
                {
                    throw new ArgumentException("The image URL is empty.");
                }

                var bytes = await httpClient.GetByteArrayAsync(parameters.Path);
                if (!ImageFormats.IsImage(bytes))
                {
                    throw new InvalidDataException($"The content of {parameters.Path} is not an image.");
                }

                var bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                foreach (var transformation in parameters.Transformations)
                {
                    bitmap = transformation.Transform(bitmap, parameters.Path, parameters.Source, false, transformation.Key);
                }

                if (!IsCurrent(imageView, load))
                {
                    return;
                }

                imageView.SetImageDrawable(new LoadedImageDrawable(imageView.Resources, bitmap, parameters.Path, parameters.Transformations));
            }
            catch (Exception e)
            {
                if (IsCurrent(imageView, load))
                {
                    // Nothing is shown: the view stays empty.
                    parameters.OnError?.Invoke(e);
                }

                return;
            }

            parameters.OnSuccess?.Invoke();
        }

        private static bool IsCurrent(ImageView imageView, object load)
        {
            return currentLoads.TryGetValue(imageView, out var current) && ReferenceEquals(current, load);
        }

        #endregion
    }

    /// <summary>The drawable of a loaded image: it keeps where the image came from and how it was transformed.</summary>
    internal sealed class LoadedImageDrawable : BitmapDrawable
    {
        public LoadedImageDrawable(Resources resources, Bitmap bitmap, string url, IEnumerable<ITransformation> transformations)
            : base(resources, bitmap)
        {
            Url = url;
            TransformationKeys = transformations.Select(t => t.Key).ToArray();
        }

        public string Url { get; }

        public string[] TransformationKeys { get; }

        public override string ToString()
        {
            return TransformationKeys.Length == 0 ? Url : $"{Url} [{string.Join(", ", TransformationKeys)}]";
        }
    }

    /// <summary>Recognises the image formats a decoder would accept, by their signatures.</summary>
    internal static class ImageFormats
    {
        public static bool IsImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 4)
            {
                return false;
            }

            return StartsWith(bytes, 0x89, 0x50, 0x4E, 0x47)             // PNG
                || StartsWith(bytes, 0xFF, 0xD8, 0xFF)                   // JPEG
                || StartsWith(bytes, 0x47, 0x49, 0x46, 0x38)             // GIF
                || StartsWith(bytes, 0x42, 0x4D)                         // BMP
                || (bytes.Length >= 12 && StartsWith(bytes, 0x52, 0x49, 0x46, 0x46)
                    && bytes[8] == 0x57 && bytes[9] == 0x45 && bytes[10] == 0x42 && bytes[11] == 0x50); // WebP
        }

        private static bool StartsWith(byte[] bytes, params byte[] signature)
        {
            if (bytes.Length < signature.Length)
            {
                return false;
            }

            for (var i = 0; i < signature.Length; i++)
            {
                if (bytes[i] != signature[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
