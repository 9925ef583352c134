// Stand-in for FFImageLoading.Transformations (TransformationBase, CircleTransformation) of the
// Xamarin.FFImageLoading.Transformations package.
using System;
using Android.Graphics;
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Base of the transformations; a subclass names itself and its settings in <see cref="Key"/> and
    /// overrides <see cref="Transform(Bitmap, string, ImageSource, bool, string)"/> when it changes the
    /// image's size (a change of pixels only keeps the bitmap, whose pixels the stand-in does not hold).
    /// </summary>
    public abstract class TransformationBase : ITransformation
    {
        public abstract string Key { get; }

        Bitmap ITransformation.Transform(Bitmap bitmap, string path, ImageSource source, bool isPlaceholder, string key)
        {
            return Transform(bitmap, path, source, isPlaceholder, key);
        }

        protected virtual Bitmap Transform(Bitmap sourceBitmap, string path, ImageSource source, bool isPlaceholder, string key)
        {
            return sourceBitmap;
        }

        public override string ToString() => Key;
    }

    /// <summary>Crops the image to the largest centred circle, so a square of the smaller side.</summary>
    public class CircleTransformation : TransformationBase
    {
        public CircleTransformation()
        {
        }

        public override string Key => "CircleTransformation";

        protected override Bitmap Transform(Bitmap sourceBitmap, string path, ImageSource source, bool isPlaceholder, string key)
        {
            var size = Math.Min(sourceBitmap.Width, sourceBitmap.Height);
            return Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888);
        }
    }
}
